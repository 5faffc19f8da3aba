/*
 * Copies table rows between an ODBC database and text dump files named after each table with a
 * ".dmp" extension inside a given folder. Export reads a whole table and writes one line per row:
 * fields joined by a column separator, string and DateTime values wrapped in a quote string with
 * inner quotes doubled, and nulls written as the bare word NULL. Import empties the table inside
 * the caller's transaction, then parses the file one character at a time and sends one
 * parameterized INSERT per line. Both return the row count, or -1 on any failure. GetTableList
 * chooses a catalog query from the driver's file name.
 */
using System;
using System.Text;
using System.Collections;
using System.Data.Odbc;
using System.Data;
using System.Data.Sql;
using System.IO;
namespace TaldeTec.Db
{
	/// <summary>
	/// 数据库导出/导入类
	/// </summary>
	public class DBDump
	{
		/// <summary>
		/// Every command built here is attached to this connection; its Driver name also selects
		/// the catalog query in GetTableList.
		/// </summary>
		private OdbcConnection conn = null; //数据库连接
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="conn">数据库连接</param>
		public DBDump(OdbcConnection conn)
		{
			this.conn = conn;
		}
		//取数据库所有表名
		/// <summary>
		/// 取数据库所有用户表的表名集
		/// </summary>
		/// <returns>表名集</returns>
		public string[] GetTableList()
		{
			try
			{
				string strQuery = "";
				// Lowercasing lets the driver file-name checks below match whatever case the
				// driver reports.
				string strDriver = conn.Driver.ToLower();

				if (strDriver.IndexOf("odbcjt32.dll") >= 0)//access
				{
					strQuery = "SELECT NAME FROM msysobjects WHERE TYPE = 1 AND NAME NOT LIKE 'msys%' ORDER BY NAME";
				}
				else if (strDriver.IndexOf("sqlsrv32.dll") >= 0)//sqlserver
				{
					strQuery = "SELECT NAME FROM sysobjects WHERE type = 'U' AND NAME <> 'dtproperties' ORDER BY NAME";
				}
				else if (strDriver.IndexOf("sqora32.dll") >= 0)//Oracle
				{
					strQuery = "SELECT TABLE_NAME FROM USER_TABLES ORDER BY TABLE_NAME;";
				}
				else if (strDriver.IndexOf("myodbc") >= 0)//mysql
				{
					strQuery = "SHOW TABLES;";
				}
				else if (strDriver.IndexOf("db2cli.dll") >= 0)//db2
				{
					strQuery = "SELECT TABNAME FROM SYSCAT.TABLES ORDER BY TABSCHEMA";
				}
				else
					return null;

				// Only the first column of each result row is read, so every query above must
				// return the table name first.
				DataTable dt = GetList(strQuery);
				if (dt == null || dt.Rows.Count <= 0)
					return null;
				ArrayList tblNames = new ArrayList();
				foreach (DataRow r in dt.Rows)
					tblNames.Add(r[0].ToString());

				return (string[])tblNames.ToArray(typeof(string));
			}
			catch
			{
				// Failures, an unknown driver and an empty result all come back as null, never as
				// an exception.
				return null;
			}
		}
		/// <summary>
		/// 从纯文本文件中取数据导入数据库
		/// </summary>
		/// <param name="tran">事务</param>
		/// <param name="tbl">表名</param>
		/// <param name="path">文件所在文件夹路径</param>
		/// <param name="colseparator">列分隔符</param>
		/// <param name="lineseparator">行分隔符</param>
		/// <param name="quot">引用符号</param>
		/// <returns></returns>
		public int Import(OdbcTransaction tran, string tbl, string path, string colseparator, string lineseparator, string quot)
		{
			StreamReader sr = null;
			int nResult = 0;
			try
			{
				// The delete runs in the same transaction as the inserts, so a caller who rolls
				// back after a -1 also gets the old rows back.
				if (Execute(tran, "DELETE FROM " + tbl) < 0)
					return -1;
				sr = new StreamReader(new FileStream(path + "\\" + tbl + ".dmp", FileMode.Open), Encoding.Default);
				int read;
				int status = 0; //0:需解析；1：不解析（代表在引用符号中——quot）
				// sc collects the "?" placeholders, sb the current field text, and cm the
				// characters that so far match only the start of the quote or a separator.
				StringBuilder sc = new StringBuilder();
				StringBuilder sb = new StringBuilder();
				StringBuilder cm = new StringBuilder();
				ArrayList values = new ArrayList();
				bool quoted = false;
				while ((read = sr.Read()) != -1)
				{
					// sbT is the pending partial match plus the new character. With colseparator
					// "||", the input "a|b" holds '|' in cm, then "|b" matches nothing, so "|b" is
					// added to the field.
					StringBuilder sbT = new StringBuilder();
					sbT.Append(cm.ToString());
					sbT.Append((char)read);
					// Inside quotes only the quote string is recognized, so separators there stay
					// part of the text.
					if (status == 1)
					{
						if (sbT.ToString() == quot)
						{
							cm = new StringBuilder();
							status = 0;
						}
						else if (quot.StartsWith(sbT.ToString()))
						{
							cm.Append((char)read);
						}
						else
						{
							sb.Append(cm.ToString());
							sb.Append((char)read);
							cm = new StringBuilder();
						}
					}
					else
					{
						if (sbT.ToString() == quot)
						{
							// quoted stays true until the field is stored, so a quoted value is
							// neither trimmed nor read as NULL; a quote that reopens a quoted field
							// is a doubled quote and stands for one quote in the text.
							if (quoted)
								sb.Append(quot);
							quoted = true;
							cm = new StringBuilder();
							status = 1;
						}
						else if (sbT.ToString() == colseparator)
						{
							// A column separator ends the field and starts a new one in the same
							// row.
							AppendValue(sc, values, sb, quoted);
							sb = new StringBuilder();
							cm = new StringBuilder();
							quoted = false;
						}
						else if (sbT.ToString() == lineseparator)
						{
							AppendValue(sc, values, sb, quoted);
							// One "?" per field is bound in order; an insert that affects no rows
							// stops the import with -1.
							if (Execute(tran, "INSERT INTO " + tbl + " VALUES(" + sc.ToString() + ")", values) <= 0)
								return -1;
							sc = new StringBuilder();
							sb = new StringBuilder();
							cm = new StringBuilder();
							values = new ArrayList();
							quoted = false;
							nResult++;
						}
						else if (quot.StartsWith(sbT.ToString()) || colseparator.StartsWith(sbT.ToString()) || lineseparator.StartsWith(sbT.ToString()))
						{
							cm.Append((char)read);
						}
						else
						{
							sb.Append(cm.ToString());
							sb.Append((char)read);
							cm = new StringBuilder();
						}
					}
				}
			}
			catch (Exception)
			{
				return -1;
			}
			finally
			{
				try
				{
					sr.Close();
				}
				catch { }
			}
			// Counts only lines that ended with the line separator.
			return nResult;
		}
		/// <summary>
		/// 导出数据库表数据到纯文本文件
		/// </summary>
		/// <param name="tbl">表名</param>
		/// <param name="path">文件所在文件夹路径</param>
		/// <param name="colseparator">列分隔符</param>
		/// <param name="lineseparator">行分隔符</param>
		/// <param name="quot">引用符号</param>
		/// <returns></returns>
		public int Export(string tbl, string path, string colseparator, string lineseparator, string quot)
		{
			StreamWriter sw = null;
			int nResult = 0;
			try
			{
				// The whole table is loaded into memory before anything is written.
				DataTable dt = GetList("SELECT * FROM " + tbl);
				if (dt == null || dt.Columns.Count <= 0 || dt.Rows.Count < 0)
					return -1;

				sw = new StreamWriter(new FileStream(path + "\\" + tbl + ".dmp", FileMode.Create), Encoding.Default);

				int ir, ic;
				string value;
				for (ir = 0; ir < dt.Rows.Count; ir++)
				{
					bool first = true;
					for (ic = 0; ic < dt.Columns.Count; ic++)
					{
						// Auto-increment columns are left out of the file.
						if (!dt.Columns[ic].AutoIncrement)
						{
							// A null in a nullable column is written as the bare word NULL, which
							// Import turns back into DBNull when it is not quoted.
							if (dt.Columns[ic].AllowDBNull && dt.Rows[ir][ic] is DBNull)
								value = "NULL";
							else if (dt.Columns[ic].DataType.Equals(typeof(string)) || dt.Columns[ic].DataType.Equals(typeof(DateTime)))
								// A quote inside the text is doubled, so Import keeps it as text.
								value = quot + dt.Rows[ir][ic].ToString().Replace(quot, quot + quot) + quot;
							else
								value = dt.Rows[ir][ic].ToString();
							// The first written field has no leading separator, so fields match
							// separators one to one.
							if (first)
								sw.Write(value);
							else
								sw.Write(colseparator + value);
							first = false;
						}
					}
					// Every row, the last one included, ends with the line separator, which is
					// what makes Import insert it.
					sw.Write(lineseparator);
					nResult++;
				}
			}
			catch (Exception)
			{
				return -1;
			}
			finally
			{
				try
				{
					sw.Close();
				}
				catch { }
			}
			return nResult;
		}
		#region 内部辅助函数
		private void AppendSQL(StringBuilder sql, StringBuilder fld)
		{
			if (sql.Length > 0)
				sql.Append(",");
			sql.Append(fld.ToString());
		}
		/// <summary>
		/// Unquoted fields are trimmed, and an unquoted "null" in any case becomes DBNull. Each
		/// call adds one value and one "?" so the two stay aligned.
		/// </summary>
		private void AppendValue(StringBuilder sql, ArrayList values, StringBuilder fld, bool quoted)
		{
			string value = fld.ToString();
			if (!quoted)
				value = value.Trim();
			if (!quoted && string.Compare(value, "NULL", true) == 0)
				values.Add(DBNull.Value);
			else
				values.Add(value);
			AppendSQL(sql, new StringBuilder("?"));
		}
		/// <summary>
		/// Parameters are added in list order under the name "?"; ODBC binds them by position. A
		/// CommandTimeout of 0 means no time limit.
		/// </summary>
		private int Execute(OdbcTransaction tran, string query, ArrayList values)
		{
			using (OdbcCommand cmd = new OdbcCommand())
			{
				cmd.Connection = conn;
				cmd.Transaction = tran;
				cmd.CommandType = CommandType.Text;
				cmd.CommandText = query;
				cmd.CommandTimeout = 0;
				foreach (object v in values)
					cmd.Parameters.AddWithValue("?", v);
				return cmd.ExecuteNonQuery();
			}
		}
		/// <summary>
		/// Exceptions pass to the caller, where Import turns them into -1.
		/// </summary>
		private int Execute(OdbcTransaction tran, string query)
		{
			OdbcCommand cmd = new OdbcCommand();
			try
			{
				cmd.Connection = conn;
				cmd.Transaction = tran;
				cmd.CommandType = CommandType.Text;
				cmd.CommandText = query;
				cmd.CommandTimeout = 0;
				return cmd.ExecuteNonQuery();
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// This query runs outside any transaction. The adapter fills a new DataTable, and an error
		/// passes to the caller.
		/// </summary>
		private DataTable GetList(string query)
		{
			OdbcCommand cmd = new OdbcCommand();
			DataTable dt = new DataTable("table");
			try
			{
				cmd.CommandType = CommandType.Text;
				cmd.CommandText = query;
				cmd.CommandTimeout = 0;
				cmd.Connection = conn;
				OdbcDataAdapter da = new OdbcDataAdapter(cmd);
				da.Fill(dt);
			}
			catch (Exception e)
			{
				throw e;
			}
			return dt;
		}
		#endregion
	}
}
