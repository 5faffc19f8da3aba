/*
 * Runs DBBackup.exe as its own process with an export or import switch, after Save has put the
 * settings beside it. The exit code, dump files, table rows and log are then checked. Settings and
 * log are removed before each fact, and the temp folder and settings after it.
 */
using System;
using System.IO;
using TaldeTec.Db.DBBackup;
using Xunit;
using static Helpers;

public class UnattendedTests : IDisposable
{
	readonly string folder = NewFolder();

	public UnattendedTests()
	{
		ResetTables();
		File.Delete(BinSettings);
		File.Delete(Log);
	}

	public void Dispose()
	{
		Directory.Delete(folder, true);
		File.Delete(BinSettings);
	}

	[Fact]
	public void ExportWritesEachCheckedTableAndFailsOnAMissingOneOrARefusedLogin()
	{
		Save(Param(folder, "\"", "\t", "bk_a", "bk_b"));
		// Exit code 0 means every checked table was exported.
		Assert.Equal(0, Run("/e"));
		Assert.Equal("1\t\"x\"\n", File.ReadAllText(Path.Combine(folder, "bk_b.dmp")));
		Assert.True(File.Exists(Path.Combine(folder, "bk_a.dmp")));
		Assert.Contains("bk_b は正常にエクスポートされました（1件）", File.ReadAllText(Log));

		Save(Param(folder, "\"", "\t", "bk_none"));
		// The upper-case dash form of the switch is accepted too; a table that does not exist
		// gives 255 and a failure line naming it.
		Assert.Equal(255, Run("-E"));
		Assert.Contains("bk_none はエクスポートに失敗しました", File.ReadAllText(Log));

		MainParam refused = Param(folder, "\"", "\t", "bk_a");
		refused.Password = "wrong";
		Save(refused);
		// A refused login also gives 255, and the driver's own message reaches the log.
		Assert.Equal(255, Run("/e"));
		Assert.Contains("Access denied", File.ReadAllText(Log));
	}

	[Fact]
	public void ImportReplacesTheRowsAndRollsAllBackOnARejectedRow()
	{
		Save(Param(folder, "'", ",", "bk_a", "bk_b"));
		File.WriteAllText(Path.Combine(folder, "bk_a.dmp"), "7,'seven',NULL,NULL\n");
		File.WriteAllText(Path.Combine(folder, "bk_b.dmp"), "8,'eight'\n");
		// The tables end up holding only the dump rows, so the import replaces rows instead of
		// adding to them.
		Assert.Equal(0, Run("/i"));
		Assert.Equal("7|seven|<null>|<null>", Rows("bk_a"));
		Assert.Equal("8|eight", Rows("bk_b"));

		File.WriteAllText(Path.Combine(folder, "bk_a.dmp"), "1,'one',NULL,NULL\n");
		// The repeated id 2 breaks bk_b's primary key.
		File.WriteAllText(Path.Combine(folder, "bk_b.dmp"), "2,'two'\n2,'again'\n");
		Assert.Equal(255, Run("-i"));
		// bk_a is also unchanged although its own file was valid, so all tables share one
		// rollback.
		Assert.Equal("7|seven|<null>|<null>", Rows("bk_a"));
		Assert.Equal("8|eight", Rows("bk_b"));
	}

	[Fact]
	public void WithoutUsableSettingsItLogsAWarningAndFails()
	{
		Assert.Equal(255, Run("/e"));
		Save(Param(folder, "'", ","));
		Assert.Equal(255, Run("/i"));
		// Both runs fail, with no settings file and with settings naming no tables; two warnings
		// split the log into three parts, hence the minus 1.
		Assert.Equal(2, File.ReadAllText(Log).Split(new[] { "初期パラメータが正しくセットされていません" }, StringSplitOptions.None).Length - 1);
	}
}
