/*
 * Exercises the library parts inside the test process: DBDump export and import over one ODBC
 * connection, MainLogic's table listing, MainClass's private settings writer and reader called
 * through reflection, and the progress dialog. Each fact starts from the same two freshly built
 * tables.
 */
using System;
using System.Data.Odbc;
using System.IO;
using System.Windows.Forms;
using TaldeTec.Db;
using TaldeTec.Db.DBBackup;
using TaldeTec.Forms;
using Xunit;
using static Helpers;

public class LibraryTests
{
	/// <summary>
	/// xUnit makes a new instance for every fact, so the tables are rebuilt before each one.
	/// </summary>
	public LibraryTests()
	{
		ResetTables();
	}

	[Fact]
	public void DumpQuotesStringsAndDatesWritesNullsAndReadsItAllBack()
	{
		// The reset contents are kept so the import can be compared with them exactly.
		string folder = NewFolder(), before = Rows("bk_a");
		using (OdbcConnection conn = new OdbcConnection(Dsn))
		{
			conn.Open();
			DBDump dump = new DBDump(conn);
			// Export returns the row count, 2 here. Strings are quoted with their inner quote
			// doubled, and the "<>" inside row 1's name stays within the quotes. The date comes
			// out as DateTime.ToString gives it, the price as 1.50, and real nulls as bare NULL.
			Assert.Equal(2, dump.Export("bk_a", folder, "<>", "\n", "'"));
			Assert.Equal("1<>'a,b;c<>d''e'<>'" + new DateTime(2026, 1, 2, 3, 4, 5) + "'<>1.50\n2<>'NULL'<>NULL<>NULL\n",
				File.ReadAllText(Path.Combine(folder, "bk_a.dmp")));

			// This runs on a connection of its own and changes both rows, so only a real import
			// brings them back.
			Sql("UPDATE bk_a SET name = 'changed', price = 9");
			OdbcTransaction tran = conn.BeginTransaction();
			// Commit is needed before Rows, which reads over another connection, can see the
			// imported rows.
			Assert.Equal(2, dump.Import(tran, "bk_a", folder, "<>", "\n", "'"));
			tran.Commit();
		}
		Assert.Equal(before, Rows("bk_a"));
		// Row 2 holds the text NULL in name and real nulls elsewhere, so the round trip shows the
		// two kinds kept apart.
		Assert.Contains("2|NULL|<null>|<null>", before);
		Directory.Delete(folder, true);
	}

	[Fact]
	public void TableListComesOnlyThroughAKnownDriver()
	{
		string[] tables = new MainLogic(null, Param("", "'", ",")).GetTableList();
		Assert.Contains("bk_a", tables);
		Assert.Contains("bk_b", tables);

		MainParam plain = Param("", "'", ",");
		plain.DataSource = "DBBackupMariaDB";
		// With the other DSN the list comes back null, not empty.
		Assert.Null(new MainLogic(null, plain).GetTableList());
	}

	[Fact]
	public void SettingsKeepATabSeparatorAndBothTableLists()
	{
		MainParam param = Param("/tmp", "\"", "\t", "bk_a", "bk_b");
		param.CheckedTable = new[] { "bk_b" };
		// SetXmlParam reports true and writes beside the test host, storing the tab as the two
		// characters \t.
		Assert.Equal(true, Call(typeof(MainClass), "SetXmlParam", param));
		Assert.Contains("<ColSeparator>\\t</ColSeparator>", File.ReadAllText(Settings));

		MainParam read = (MainParam)Call(typeof(MainClass), "GetXmlParam");
		// The file is removed at once so later facts find no settings.
		File.Delete(Settings);
		Assert.Equal("\t", read.ColSeparator);
		Assert.Equal(new[] { "bk_a", "bk_b" }, read.TableName);
		Assert.Equal(new[] { "bk_b" }, read.CheckedTable);
	}

	[Fact]
	public void ProgressDialogTakesTitleMessageAndValuesInItsRange()
	{
		using (ProcessForm form = new ProcessForm(null, "DBエクスポート中", 0, 2))
		{
			form.Show();
			form.Message = "bk_b をエクスポート中 ...";
			form.ProcessValue = 2;
			Assert.Equal("DBエクスポート中", form.Text);
			Assert.Equal("bk_b をエクスポート中 ...", form.Message);
			// The range given to the constructor is 0 to 2, so 3 is refused with the exception
			// that ProgressBar.Value itself throws.
			Assert.Throws<ArgumentOutOfRangeException>(() => form.ProcessValue = 3);
		}
	}
}
