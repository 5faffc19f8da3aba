/*
 * Drives MainForm through Helpers, either by starting MainClass.Main in this process or by showing
 * a form modally. Controls are reached by their private field names and clicked through their
 * handlers, while message boxes and the folder dialog are answered from a queue and their texts
 * are collected. The settings file beside the test host is deleted before and after each fact.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TaldeTec.Db.DBBackup;
using Xunit;
using static Helpers;

public class WindowTests : IDisposable
{
	readonly string folder = NewFolder();

	public WindowTests()
	{
		ResetTables();
		File.Delete(Settings);
	}

	public void Dispose()
	{
		Directory.Delete(folder, true);
		File.Delete(Settings);
	}

	[Fact]
	public void StartFillsTheWindowFromTheSettingsAndExitSavesNothing()
	{
		MainParam param = Param(folder, "\"", ";", "bk_a", "bk_b");
		// The checked name is given in upper case, yet bk_b comes out checked, so matching ignores
		// case.
		param.CheckedTable = new[] { "BK_B" };
		Call(typeof(MainClass), "SetXmlParam", param);
		string saved = File.ReadAllText(Settings), shown = null;
		// -2 is neither 0 nor -1, so the assertion shows which value Main really returned.
		int result = -2;
		Drive(() => result = RunMain(), f =>
		{
			CheckedListBox list = Field<CheckedListBox>(f, "clsTableName");
			// Everything is joined into one string so one assertion compares it all; the double
			// quote and ';' both map to index 1.
			shown = string.Join("|", Field<Label>(f, "lblVersion").Text, Field<TextBox>(f, "txtFolder").Text,
				Field<ComboBox>(f, "cmbQuotation").SelectedIndex, Field<ComboBox>(f, "cmbColSeparator").SelectedIndex,
				Field<TextBox>(f, "txtDataSource").Text, list.Items.Count, string.Join(",", list.CheckedItems.Cast<string>()));
			Field<TextBox>(f, "txtFolder").Text = "changed";
			// The folder is edited just before leaving, and the file must stay byte for byte the
			// same.
			Click(Field<Control>(f, "lnkExit"));
		});
		Assert.Equal(0, result);
		Assert.Equal("version. 1.0|" + folder + "|1|1|DBBackup|2|bk_b", shown);
		Assert.Equal(saved, File.ReadAllText(Settings));
	}

	[Fact]
	public void BrowseTakesTheFolderAndMovesOn()
	{
		string text = null, active = null;
		// The folder dialog is the only window to open and is answered OK; the folder is kept and
		// focus moves on to cmbQuotation.
		List<string> seen = Show(new MainForm(), f =>
		{
			Field<TextBox>(f, "txtFolder").Text = folder;
			Click(Field<Control>(f, "btnFolder"));
			text = Field<TextBox>(f, "txtFolder").Text;
			active = f.ActiveControl.Name;
		}, DialogResult.OK);
		Assert.Single(seen);
		Assert.Equal(folder, text);
		Assert.Equal("cmbQuotation", active);
	}

	[Fact]
	public void TableListFillsAndChecksTheListOrWarns()
	{
		string[] items = null;
		int checkedCount = 0;
		List<string> seen = Show(new MainForm(), f =>
		{
			CheckedListBox list = Field<CheckedListBox>(f, "clsTableName");
			Field<TextBox>(f, "txtDataSource").Text = "DBBackup";
			Field<TextBox>(f, "txtUserID").Text = "dbbackup";
			Field<TextBox>(f, "txtPassword").Text = "dbbackup";
			Click(Field<Control>(f, "lnkGetTableList"));
			items = list.Items.Cast<string>().ToArray();
			checkedCount = list.CheckedItems.Count;
			Field<TextBox>(f, "txtDataSource").Text = "DBBackupMariaDB";
			// The second click, with the other DSN, must raise exactly one warning, answered OK.
			Click(Field<Control>(f, "lnkGetTableList"));
		}, DialogResult.OK);
		Assert.Contains("bk_a", items);
		Assert.Contains("bk_b", items);
		// After a good listing every table is checked.
		Assert.Equal(items.Length, checkedCount);
		Assert.Equal(new[] { "テーブル一覧の取得は失敗しました" }, seen);
	}

	[Fact]
	public void SelectAllTogglesAndTablesAreAddedAndDeleted()
	{
		MainForm form = new MainForm();
		CheckedListBox list = Field<CheckedListBox>(form, "clsTableName");
		list.Items.AddRange(new object[] { "bk_a", "bk_b" });
		list.SetItemChecked(0, true);
		// With one of two items checked, the first click checks both and the second clears both.
		Click(Field<Control>(form, "lnkAllSelect"));
		Assert.Equal(2, list.CheckedItems.Count);
		Click(Field<Control>(form, "lnkAllSelect"));
		Assert.Empty(list.CheckedItems);

		// The name is trimmed before it is added, and the new item becomes selected at index 2;
		// deleting it selects index 1.
		Field<TextBox>(form, "txtTableName").Text = " bk_c ";
		Click(Field<Control>(form, "btnAddTable"));
		Assert.Equal(new[] { "bk_a", "bk_b", "bk_c" }, list.Items.Cast<string>());
		Assert.Equal(2, list.SelectedIndex);
		Click(Field<Control>(form, "btnDeleteTable"));
		Assert.Equal(new[] { "bk_a", "bk_b" }, list.Items.Cast<string>());
		Assert.Equal(1, list.SelectedIndex);
	}

	[Fact]
	public void EnterAndShiftEnterMoveBetweenFields()
	{
		string forward = null, back = null;
		Show(new MainForm(), f =>
		{
			// OnKeyDown is called directly: Enter moves focus to the next field, Shift+Enter back.
			Call(Field<TextBox>(f, "txtDataSource"), "OnKeyDown", new KeyEventArgs(Keys.Return));
			forward = f.ActiveControl.Name;
			Call(f.ActiveControl, "OnKeyDown", new KeyEventArgs(Keys.Return | Keys.Shift));
			back = f.ActiveControl.Name;
		});
		Assert.Equal("txtUserID", forward);
		Assert.Equal("txtDataSource", back);
	}

	[Fact]
	public void InputCheckMarksTheFirstWrongFieldAndWarns()
	{
		List<string> marked = new List<string>();
		List<string> seen = Show(new MainForm(), f =>
		{
			Action check = () =>
			{
				// The marks are cleared before every CheckInput, so only the current pass's mark
				// is counted; a marked label has ImageIndex 1.
				Call(f, "InitImageIndex");
				bool ok = (bool)Call(f, "CheckInput");
				marked.Add(ok + ":" + string.Join(",", f.Controls.OfType<Label>().Where(l => l.Name.StartsWith("lbl") && l.ImageIndex == 1).Select(l => l.Name)));
			};
			// Each step fixes one more field, and exactly one label is marked each time, so the
			// check stops at the first wrong field. The first six checks fail, and each failure is
			// answered OK.
			check();
			Field<TextBox>(f, "txtFolder").Text = Path.Combine(folder, "none");
			check();
			Field<TextBox>(f, "txtFolder").Text = folder;
			check();
			Field<ComboBox>(f, "cmbQuotation").SelectedIndex = 0;
			check();
			Field<ComboBox>(f, "cmbColSeparator").SelectedIndex = 0;
			check();
			Field<TextBox>(f, "txtDataSource").Text = "DBBackup";
			check();
			Field<CheckedListBox>(f, "clsTableName").Items.Add("bk_a", true);
			check();
		}, Enumerable.Repeat(DialogResult.OK, 6).ToArray());
		Assert.Equal(new[] { "False:lblFolder", "False:lblFolder", "False:lblQuotation", "False:lblColSeparator",
			"False:lblDataSource", "False:lblTableName", "True:" }, marked);
		Assert.Equal("ファイル保存先は存在しないか、媒体がセットされていません", seen[1]);
		Assert.Equal("テーブルが設定されていません", seen[5]);
	}

	[Fact]
	public void ExportFromTheWindowWritesTheFilesAndSavesTheSettings()
	{
		Call(typeof(MainClass), "SetXmlParam", Param(folder, "'", ",", "bk_a", "bk_b"));
		int result = -2;
		List<string> seen = Drive(() => result = RunMain(), f =>
		{
			Field<ComboBox>(f, "cmbColSeparator").SelectedIndex = 1;
			Click(Field<Control>(f, "lnkExport"));
		}, DialogResult.Yes, DialogResult.OK);
		Assert.Equal(0, result);
		Assert.Equal(new[] { "エクスポートを開始してもよろしいですか？", "エクスポートは正常に終了しました" }, seen);
		Assert.Equal("1;'x'\n", File.ReadAllText(Path.Combine(folder, "bk_b.dmp")));
		// The separator picked in the window is the one saved, so export stores the window's
		// settings.
		Assert.Equal(";", ((MainParam)Call(typeof(MainClass), "GetXmlParam")).ColSeparator);
	}

	[Fact]
	public void FailedImportFromTheWindowRollsBackWarnsAndStaysOpen()
	{
		string before = Rows("bk_a") + Rows("bk_b");
		File.WriteAllText(Path.Combine(folder, "bk_a.dmp"), "5,'five',NULL,NULL\n");
		// Id 1 twice breaks the key, so the import fails after bk_a was valid.
		File.WriteAllText(Path.Combine(folder, "bk_b.dmp"), "1,'x'\n1,'again'\n");
		MainForm form = new MainForm();
		form.MainParam = Param(folder, "'", ",", "bk_a", "bk_b");
		// The form gets its settings and log4net logger directly instead of through Main.
		form.Logger = log4net.LogManager.GetLogger(typeof(MainClass));
		bool open = false;
		List<string> seen = Show(form, f =>
		{
			Click(Field<Control>(f, "lnkImport"));
			// After the failure the form is still shown, with DialogResult Cancel.
			open = f.Visible && f.DialogResult == DialogResult.Cancel;
		}, DialogResult.Yes, DialogResult.OK);
		Assert.StartsWith("現在データベースに保存されている内容は一旦クリアされます。", seen[0]);
		Assert.Equal("インポートは失敗しました", seen[1]);
		Assert.True(open);
		Assert.Equal(before, Rows("bk_a") + Rows("bk_b"));
	}

	[Fact]
	public void QuotationAndSeparatorMapToTheComboBoxesAndBack()
	{
		// Each entry is quotation, separator and the expected index of each box: ' is 0 and the
		// double quote 1; tab is 0, ';' is 1 and ',' is 2.
		foreach (string[] pair in new[] { new[] { "'", "\t", "0", "0" }, new[] { "\"", ";", "1", "1" }, new[] { "'", ",", "0", "2" } })
		{
			MainForm form = new MainForm();
			Call(form, "GetInput", Param(folder, pair[0], pair[1]));
			Assert.Equal(pair[2] + pair[3], Field<ComboBox>(form, "cmbQuotation").SelectedIndex + "" + Field<ComboBox>(form, "cmbColSeparator").SelectedIndex);
			MainParam read = (MainParam)Call(form, "SetInput");
			Assert.Equal(pair[0] + pair[1], read.Quotation + read.ColSeparator);
		}
		MainForm other = new MainForm();
		Call(other, "GetInput", Param(folder, "`", "|"));
		MainParam fallback = (MainParam)Call(other, "SetInput");
		// Unknown characters come back as ' and tab, the values at index 0 of each box.
		Assert.Equal("'\t", fallback.Quotation + fallback.ColSeparator);
	}
}
