using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TaldeTec.Db.DBBackup;
using TaldeTec.Forms;

// The tests share the database, DBBackup.xml and the log.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Helpers
{
	public const string Dsn = "DSN=DBBackup;UID=dbbackup;PWD=dbbackup";
	// DBBackup.exe, its config and libraries are copied beside the tests; run as a process it keeps its settings there.
	public static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
	public static readonly string Log = Path.Combine(Bin, "DBBackup.log");
	public static readonly string BinSettings = Path.Combine(Bin, "DBBackup.xml");
	// In the test process MainClass keeps its settings beside the test host instead.
	public static readonly string Settings = Path.Combine(Application.StartupPath, "DBBackup.xml");
	const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

	public static object Call(object target, string name, params object[] args)
	{
		Type type = target as Type ?? target.GetType();
		return type.GetMethod(name, Any).Invoke(target is Type ? null : target, args);
	}

	public static T Field<T>(object target, string name)
	{
		return (T)target.GetType().GetField(name, Any).GetValue(target);
	}

	// Clicks a link or button through the event its form wired to it.
	public static void Click(Control control)
	{
		LinkLabel link = control as LinkLabel;
		if (link != null)
			Call(link, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(link.Links[0]));
		else
			Call(control, "OnClick", EventArgs.Empty);
	}

	public static string NewFolder()
	{
		return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "dbbackup-" + Guid.NewGuid())).FullName;
	}

	public static void Sql(params string[] statements)
	{
		using (OdbcConnection conn = new OdbcConnection(Dsn))
		{
			conn.Open();
			foreach (string statement in statements)
				new OdbcCommand(statement, conn).ExecuteNonQuery();
		}
	}

	// A table's rows by id, a line each, values joined by |.
	public static string Rows(string table)
	{
		List<string> rows = new List<string>();
		using (OdbcConnection conn = new OdbcConnection(Dsn))
		{
			conn.Open();
			OdbcDataReader reader = new OdbcCommand("SELECT * FROM " + table + " ORDER BY id", conn).ExecuteReader();
			while (reader.Read())
				rows.Add(string.Join("|", Enumerable.Range(0, reader.FieldCount).Select(i => reader.IsDBNull(i) ? "<null>" : reader[i].ToString())));
		}
		return string.Join("\n", rows);
	}

	public static void ResetTables()
	{
		Sql("DROP TABLE IF EXISTS bk_a, bk_b",
			"CREATE TABLE bk_a (id INT PRIMARY KEY, name VARCHAR(40) NULL, at DATETIME NULL, price DECIMAL(8,2) NULL)",
			"CREATE TABLE bk_b (id INT PRIMARY KEY, name VARCHAR(40) NULL)",
			"INSERT INTO bk_a VALUES (1, 'a,b;c<>d''e', '2026-01-02 03:04:05', 1.5), (2, 'NULL', NULL, NULL)",
			"INSERT INTO bk_b VALUES (1, 'x')");
	}

	public static MainParam Param(string folder, string quotation, string separator, params string[] tables)
	{
		MainParam param = new MainParam();
		param.Folder = folder;
		param.Quotation = quotation;
		param.ColSeparator = separator;
		param.DataSource = "DBBackup";
		param.UserID = "dbbackup";
		param.Password = "dbbackup";
		param.TableName = param.CheckedTable = tables;
		return param;
	}

	// Saves the settings with MainClass's own writer, beside DBBackup.exe.
	public static void Save(MainParam param)
	{
		Call(typeof(MainClass), "SetXmlParam", param);
		File.Copy(Settings, BinSettings, true);
	}

	// Runs DBBackup.exe; -1 from Main comes out as 255.
	public static int Run(string arg)
	{
		ProcessStartInfo start = new ProcessStartInfo("mono", "DBBackup.exe " + arg);
		start.WorkingDirectory = Bin;
		start.UseShellExecute = false;
		using (Process process = Process.Start(start))
		{
			process.WaitForExit();
			return process.ExitCode;
		}
	}

	public static int RunMain()
	{
		return (int)Call(typeof(MainClass), "Main", (object)new string[0]);
	}

	// Runs start, which shows the main window modally; once it is up, act runs on it. Every other window that
	// opens meanwhile (a message box, the folder dialog) is answered with the next of answers, or Cancel past them.
	// Returns their texts. A failure in act closes the window and is thrown here.
	public static List<string> Drive(Action start, Action<MainForm> act, params DialogResult[] answers)
	{
		List<string> seen = new List<string>();
		Queue<DialogResult> queue = new Queue<DialogResult>(answers);
		HashSet<Form> answered = new HashSet<Form>();
		bool acted = false;
		Exception failure = null;
		Timer timer = new Timer();
		timer.Interval = 100;
		timer.Tick += delegate
		{
			Form[] forms = Application.OpenForms.Cast<Form>().ToArray();
			Form dialog = forms.FirstOrDefault(f => !(f is MainForm) && !(f is ProcessForm) && !answered.Contains(f));
			MainForm main = forms.OfType<MainForm>().FirstOrDefault();
			if (dialog != null)
			{
				FieldInfo text = dialog.GetType().GetField("msgbox_text", Any);
				seen.Add(text != null ? (string)text.GetValue(dialog) : dialog.Text);
				answered.Add(dialog);
				dialog.DialogResult = queue.Count > 0 ? queue.Dequeue() : DialogResult.Cancel;
			}
			else if (main != null && !acted)
			{
				acted = true;
				main.BeginInvoke((Action)delegate
				{
					try
					{
						act(main);
					}
					catch (Exception e)
					{
						failure = e;
						main.Close();
					}
				});
			}
		};
		timer.Start();
		try
		{
			start();
		}
		finally
		{
			timer.Dispose();
		}
		if (failure != null)
			throw failure;
		return seen;
	}

	public static List<string> Show(MainForm form, Action<MainForm> act, params DialogResult[] answers)
	{
		return Drive(() => form.ShowDialog(), f => { act(f); f.Close(); }, answers);
	}
}
