using System;
using System.Drawing;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Data.Common;
using System.Windows.Forms;
using log4net;
using TaldeTec.Forms;

namespace TaldeTec.Db.DBBackup {
	/// <summary>
	/// メインロジック
	/// </summary>
	public class MainLogic {
		private ILog logger = null;				// ロガー
		private MainParam param = null;			// コマンドパラメータ
		private OdbcConnection conn = null;		// コネクション
	
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="logger">ロガー</param>
		/// <param name="param">コマンドパラメータ</param>
		public MainLogic(ILog logger, MainParam param) {
			this.logger = logger;
			this.param = param;
			// アクセスを開く
			conn = new OdbcConnection();
			try {
				// The data source name serves as both DSN and DBALIAS; the builder quotes a value
				// that holds a semicolon.
				OdbcConnectionStringBuilder builder = new OdbcConnectionStringBuilder();
				builder["DSN"] = param.DataSource;
				builder["UID"] = param.UserID;
				builder["DBALIAS"] = param.DataSource;
				builder["PWD"] = param.Password;
				conn.ConnectionString = builder.ConnectionString;
				conn.Open();
			} catch {
				// A connection that cannot be opened goes to the caller.
				throw;
			}
		}
		/// <summary>
		/// デストラクタ
		/// </summary>
		~MainLogic() {
			// アクセスを閉じる
			try { conn.Close(); } catch {}
		}
		/// <summary>
		/// テーブル一覧を取得する
		/// </summary>
		/// <returns>テーブル一覧</returns>
		internal string[] GetTableList() {
			DBDump dbdump = new DBDump(conn);
			return dbdump.GetTableList();
		}
		/// <summary>
		/// インポートする
		/// </summary>
		/// <param name="icon">アイコン</param>
		/// <returns>インポートの成否</returns>
		internal bool Import(Icon icon) {
			// Stays null if BeginTransaction throws, which is why the rollback below checks for
			// null.
			OdbcTransaction trans = null;
			// プロセスフォームを開いておく
			ProcessForm pf = new ProcessForm(icon, "DBインポート中", 0, param.CheckedTable.Length);
			bool Success = false;
			try {
				// トランザクションの開始
				trans = conn.BeginTransaction();
				// DBダンプのセットアップ
				DBDump dbdump = new DBDump(conn);
				// プログレス表示
				pf.Show();
				// テーブル毎に繰り返し
				for (int i=0; i<param.CheckedTable.Length; i++) {
					// プログレス表示
					pf.Message = param.CheckedTable[i] + " をインポート中 ...";
					// Progress runs from 1 to the table count, matching the 0..Length range given
					// to the form.
					pf.ProcessValue = i+1;
					// インポートする（列名は、データcsvの1行目にあるものとする）
					int rows = dbdump.Import(trans, param.CheckedTable[i], param.Folder, param.ColSeparator, Environment.NewLine, param.Quotation);
					if (rows < 0) {
						logger.Warn(param.CheckedTable[i] + " はインポートに失敗しました");
						// Returning here still runs the finally block, so one failed table undoes
						// the whole import.
						return false;
					}
					// The format groups thousands and drops no zero digit, e.g. 1234 gives
					// "1,234件" and 0 gives "0件".
					logger.Info(param.CheckedTable[i] + " は正常にインポートされました（" + rows.ToString("###,##0件") + "）");
				}
				Success = true;
			} catch {
				throw;
			} finally {
				// Commit only when every table succeeded; an early return or an exception leaves
				// Success false and rolls back all tables, including those already imported.
				if (Success) trans.Commit();
				else if (trans != null) trans.Rollback();
				// プロセスフォームを閉じる
				try { pf.Close(); } catch {}
			}
			
			return true;
		}
		/// <summary>
		/// エクスポートする
		/// </summary>
		/// <param name="icon">アイコン</param>
		/// <returns>エクスポートの成否</returns>
		internal bool Export(Icon icon) {
			// プロセスフォームを開いておく
			ProcessForm pf = new ProcessForm(icon, "DBエクスポート中", 0, param.CheckedTable.Length);
			try {
				// DBダンプのセットアップ
				DBDump dbdump = new DBDump(conn);
				// プログレス表示
				pf.Show();
				// テーブル毎に繰り返し
				for (int i=0; i<param.CheckedTable.Length; i++) {
					// プログレス表示
					pf.Message = param.CheckedTable[i] + " をエクスポート中 ...";
					pf.ProcessValue = i+1;
					// エクスポートする（列名は、バックアップcsvの1行目に出すものとする）
					int rows = dbdump.Export(param.CheckedTable[i], param.Folder, param.ColSeparator, Environment.NewLine, param.Quotation);
					if (rows < 0) {
						logger.Warn(param.CheckedTable[i] + " はエクスポートに失敗しました");
						// Export has no transaction, so files already written for earlier tables
						// remain when a later table fails.
						return false;
					}
					logger.Info(param.CheckedTable[i] + " は正常にエクスポートされました（" + rows.ToString("###,##0件") + "）");
				}
			} catch {
				throw;
			} finally {
				// プロセスフォームを閉じる
				try { pf.Close(); } catch {}
			}
			
			return true;
		}
	}
	/// <summary>
	/// メインコマンドパラメータ
	/// </summary>
	public class MainParam {
		private string		folder		= "";		// フォルダ
		private string		quotation	= "";		// 引用符
		private string		colseparator= "";		// 列区切り
		private string		datasource	= "";		// データソース名（DSN）
		private string		userid		= "";		// ユーザーID
		private string		password	= "";		// パスワード
		private string[]	tablename	= null;		// テーブル名一覧
		/// <summary>
		/// Must be set before Import or Export, which read its Length; an empty array writes
		/// nothing, and Import then commits an empty transaction.
		/// </summary>
		private string[]	checkedtable= null;		// チェックテーブル名一覧
	
		public MainParam() {}
	
		/// <summary>
		/// バックアップ格納フォルダ
		/// </summary>
		internal string Folder {
			get { return folder; }
			set { folder = value; }
		}
		/// <summary>
		/// 引用符
		/// </summary>
		internal string Quotation {
			get { return quotation; }
			set { quotation = value; }
		}
		/// <summary>
		/// 列区切り
		/// </summary>
		internal string ColSeparator {
			get { return colseparator; }
			set { colseparator = value; }
		}
		/// <summary>
		/// データソース名
		/// </summary>
		internal string DataSource {
			get { return datasource; }
			set { datasource = value; }
		}
		/// <summary>
		/// ユーザーID
		/// </summary>
		internal string UserID {
			get { return userid; }
			set { userid = value; }
		}
		/// <summary>
		/// パスワード
		/// </summary>
		internal string Password {
			get { return password; }
			set { password = value; }
		}
		/// <summary>
		/// テーブル一覧
		/// </summary>
		internal string[] TableName {
			get { return tablename; }
			set { tablename = value; }
		}
		/// <summary>
		/// チェックされたテーブル一覧
		/// </summary>
		internal string[] CheckedTable {
			get { return checkedtable; }
			set { checkedtable = value; }
		}
	}
}
