/*
 * Runs a database backup tool either through a settings dialog or unattended from the command
 * line, driven by settings kept in DBBackup.xml beside the executable. Main reads the settings
 * into a MainParam. With no switch it shows MainForm and, unless cancelled, writes the edited
 * settings back. With an import or export switch it runs MainLogic directly and returns 0 on
 * success or -1 on failure. GetXmlParam and SetXmlParam mirror each other: one "main" row plus
 * optional "tablename" and "checkedtable" lists.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Data;
using System.Reflection ;
using log4net;
using TaldeTec.Forms;

namespace TaldeTec.Db.DBBackup
{
	/// <summary>
	/// Summary description for MainClass.
	/// </summary>
	public class MainClass
	{
		public MainClass()
		{
			
		}
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static int Main(string[] args)
		{
			// Mode 0 shows the dialog, 1 imports (/i or -i) and 2 exports (/e or -e), compared
			// case-insensitively. The loop breaks on the first switch it recognises, so "-E /i"
			// gives 2.
			int flg = 0;
			foreach( string arg in args )
			{
				if( arg.ToLower().Equals( "/i" ) || arg.ToLower().Equals( "-i" ) )
				{
					flg = 1;
					break;
				}
				else if( arg.ToLower().Equals( "/e" ) || arg.ToLower().Equals( "-e" ) )
				{
					flg = 2;
					break;
				}
			}

			// LoggerClass取得設定
			ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

			// Null when the file is missing, unreadable or has no "main" row; in dialog mode this
			// null is handed to the form as it is.
			MainParam param = GetXmlParam();
			// The form is created even in unattended mode because its Icon is passed to Import and
			// Export.
			MainForm form = new MainForm();
			MainLogic logic;
			DialogResult dgres = DialogResult.Cancel;

			if( flg == 0 )
			{
				form.Logger = logger;

				form.MainParam = param;
				dgres = form.ShowDialog();
				// Cancel exits with 0 and leaves the file untouched; any other result saves the
				// form's settings.
				if( dgres == DialogResult.Cancel )
				{
					return 0;
				}

				SetXmlParam( form.MainParam );
			}
			else
			{
				// Unattended runs need at least one table name, so an empty or absent list is
				// logged and exits with -1.
				if( param == null || param.TableName == null || param.TableName.Length <= 0 )
				{
					logger.Warn("初期パラメータが正しくセットされていません");
					return -1;
				}

				try
				{
					logic = new MainLogic(logger, param);
				}
				catch(Exception ex)
				{
					// A connection that cannot be opened is logged, and the run fails.
					logger.Warn(ex.Message);
					return -1;
				}
				// Here flg is only 1 or 2, and logic was assigned above, since the catch returns.
				switch( flg )
				{
					case 1: if( logic.Import(form.Icon) == false ) return -1;
						break;
					case 2: if( logic.Export(form.Icon) == false ) return -1;
						break;
				}
			}
			return 0;
		}

		/// <summary>
		/// Xmlファイルから設定値を取得
		/// </summary>
		private static MainParam GetXmlParam()
		{
			MainParam param = new MainParam();
			try
			{
				DataSet ds = new DataSet();
				DataTable dt;
				// Read with the system default ANSI encoding, which matches the encoding
				// SetXmlParam writes with.
				using( StreamReader sr = new StreamReader(Application.StartupPath + @"\DBBackup.xml" , System.Text.Encoding.Default) )
				{
					ds.ReadXml( sr );
				}

				// Only the first "main" row is used; further rows are ignored.
				if( ds.Tables.Contains("main") == false || ds.Tables["main"].Rows.Count <= 0 ) return null;
				dt = ds.Tables["main"];
				param.Folder			= dt.Rows[0]["Folder"].ToString();
				param.Quotation			= dt.Rows[0]["Quotation"].ToString();
				// The file stores a tab as the two characters backslash and t, which become a real
				// tab here. SetMain reverses this, so the value survives a save and reload.
				if( dt.Rows[0]["ColSeparator"].ToString() == @"\t" )
				{
					param.ColSeparator	= "\t";
				}
				else
				{
					param.ColSeparator		= dt.Rows[0]["ColSeparator"].ToString();
				}
				param.DataSource		= dt.Rows[0]["DataSource"].ToString();
				param.UserID			= dt.Rows[0]["UserID"].ToString();
				param.Password			= dt.Rows[0]["Password"].ToString();

				// When a list table is absent, that array keeps MainParam's default.
				if( ds.Tables.Contains("tablename") == true && ds.Tables["tablename"].Rows.Count > 0 )
				{
					dt = ds.Tables["tablename"];
					param.TableName = new string[dt.Rows.Count];
					for( int i = 0; i < dt.Rows.Count; i++ )
						param.TableName[i] = dt.Rows[i]["table"].ToString();
				}

				if( ds.Tables.Contains("checkedtable") == true && ds.Tables["checkedtable"].Rows.Count > 0 )
				{
					dt = ds.Tables["checkedtable"];
					param.CheckedTable = new string[dt.Rows.Count];
					for( int i = 0; i < dt.Rows.Count; i++ )
						param.CheckedTable[i] = dt.Rows[i]["table"].ToString();
				}
			}
			catch(Exception)
			{
				// Any failure, such as a missing file, malformed XML or a missing column, gives
				// null rather than a partial result.
				return null;
			}

			return param;
		}

		/// <summary>
		/// Xmlファイルへの設定値の書き込み
		/// </summary>
		/// <param name="param">内容</param>
		private static bool SetXmlParam(MainParam param)
		{
			try
			{
				DataSet ds = new DataSet();

				ds.Tables.Add( SetMain( param ) );
				// Empty arrays write no table, so after reloading they come back as MainParam's
				// default, not as empty arrays.
				if( param.TableName != null && param.TableName.Length > 0 )
				{
					ds.Tables.Add( SetTableName( param ) );
				}
				if( param.CheckedTable != null && param.CheckedTable.Length > 0 )
				{
					ds.Tables.Add( SetCheckedTable( param ) );
				}

				// append is false, so the whole file is replaced on each save.
				using( StreamWriter sw = new StreamWriter(Application.StartupPath + @"\DBBackup.xml" , false, System.Text.Encoding.Default ) )
				{
					ds.WriteXml( sw );
				}
			}
			catch(Exception)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Builds the single-row "main" table with the column names that GetXmlParam reads back.
		/// </summary>
		private static DataTable SetMain(MainParam param)
		{
			DataTable dt = new DataTable("main");
			try
			{
				dt.Columns.Add("Folder"			, typeof(string) );
				dt.Columns.Add("Quotation"		, typeof(string) );
				dt.Columns.Add("ColSeparator"	, typeof(string) );
				dt.Columns.Add("DataSource"		, typeof(string) );
				dt.Columns.Add("UserID"			, typeof(string) );
				dt.Columns.Add("Password"		, typeof(string) );
				dt.Columns.Add("TableName"		, typeof(DataTable) );

				DataRow dr = dt.NewRow();
				dr["Folder"] = param.Folder;
				dr["Quotation"] = param.Quotation;
				if( param.ColSeparator == "\t" )
				{
					dr["ColSeparator"] =  @"\t";
				}
				else
				{
					dr["ColSeparator"] = param.ColSeparator;
				}
				dr["DataSource"] = param.DataSource;
				dr["UserID"] = param.UserID;
				dr["Password"] = param.Password;
				dt.Rows.Add( dr );
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return dt;
		}

		/// <summary>
		/// One "table" row per name, in array order, so GetXmlParam restores the same order.
		/// </summary>
		private static DataTable SetTableName(MainParam param)
		{
			DataTable dt = new DataTable("tablename");
			try
			{
				dt.Columns.Add("table", typeof(string));

				for( int i = 0; i < param.TableName.Length; i++ )
				{
					DataRow dr = dt.NewRow();
					dr["table"] = param.TableName[i];
					dt.Rows.Add( dr );
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return dt;
		}

		/// <summary>
		/// Same layout as SetTableName, under the "checkedtable" name that GetXmlParam looks for.
		/// </summary>
		private static DataTable SetCheckedTable(MainParam param)
		{
			DataTable dt = new DataTable("checkedtable");
			try
			{
				dt.Columns.Add("table", typeof(string));

				for( int i = 0; i < param.CheckedTable.Length; i++ )
				{
					DataRow dr = dt.NewRow();
					dr["table"] = param.CheckedTable[i];
					dt.Rows.Add( dr );
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return dt;
		}

	}
}
