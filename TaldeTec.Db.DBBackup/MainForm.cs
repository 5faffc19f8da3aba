/*
 * A settings dialog for importing and exporting database tables. It collects a folder, a quote
 * character, a column separator, connection details and a list of checked table names. On load, a
 * MainParam supplied by the caller fills the controls through GetInput. For an import or export,
 * CheckInput validates the fields, SetInput builds a fresh MainParam from them, and a new
 * MainLogic built with that MainParam and the shared logger runs the operation. After a success
 * the MainParam is stored back and the form closes with OK. Label images mark fields: image 0 is
 * normal and image 1 flags the field CheckInput rejected.
 */
namespace TaldeTec.Db.DBBackup
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;
    using System.Resources;
    using System.Windows.Forms;
    /// <summary>
    /// DialogResult and MainParam are the form's outputs: OK together with the settings of the run
    /// that just succeeded, or Cancel with MainParam as the caller left it.
    /// </summary>
    public class MainForm : System.Windows.Forms.Form
    {
		private System.Windows.Forms.Label lblFolder;
		private System.Windows.Forms.TextBox txtFolder;
        private System.Windows.Forms.ImageList imlButton;
        private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnFolder;
		private System.Windows.Forms.Label lblDataSource;
		private System.Windows.Forms.TextBox txtDataSource;
		private System.Windows.Forms.TextBox txtUserID;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.Panel pnlFooter;
		private System.Windows.Forms.LinkLabel lnkExit;
		private System.Windows.Forms.LinkLabel lnkExport;
		private System.Windows.Forms.LinkLabel lnkImport;
		private System.Windows.Forms.Label lblTableName;
		private System.Windows.Forms.TextBox txtTableName;
		private System.Windows.Forms.Button btnAddTable;
		private System.Windows.Forms.Button btnDeleteTable;
        private System.Windows.Forms.ImageList imlLabel;
		private System.Windows.Forms.Label lblUserID;
		private System.Windows.Forms.Label lblPassword;
		private System.Windows.Forms.Label lblColSeparator;
		private System.Windows.Forms.ComboBox cmbColSeparator;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Panel pnlTitle;
		private System.Windows.Forms.ComboBox cmbQuotation;
		private System.Windows.Forms.Label lblQuotation;
		private System.Windows.Forms.CheckedListBox clsTableName;
		private System.Windows.Forms.LinkLabel lnkAllSelect;
		private System.Windows.Forms.LinkLabel lnkGetTableList;
		private System.Windows.Forms.Label lblVersion;
		/// <summary>
		/// Null until the caller sets Logger; the form never assigns it itself and passes it
		/// unchanged to each MainLogic it creates.
		/// </summary>
		private log4net.ILog logger = null;
		public MainForm()
		{
			//
			// この呼び出しはデザイナで必要です。
			//
			this.InitializeComponent();

			// Starts as Cancel so that closing the form any way other than a successful import or
			// export reports Cancel to the caller.
			this.DialogResult = DialogResult.Cancel;
		}
		/// <summary>
		/// Disposing the components container also releases the two image lists that
		/// InitializeComponent created inside it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// The TabIndex values set here are the order control_KeyDown walks: folder, browse,
		/// quotation, separator, data source, user, password, the two list links, the list, table
		/// name, add. The delete button has TabStop off, so Enter navigation skips it.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
	        System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.lblFolder = new System.Windows.Forms.Label();
            this.imlLabel = new System.Windows.Forms.ImageList(this.components);
			this.txtFolder = new System.Windows.Forms.TextBox();
            this.imlButton = new System.Windows.Forms.ImageList(this.components);
			this.btnFolder = new System.Windows.Forms.Button();
			this.lblDataSource = new System.Windows.Forms.Label();
			this.txtDataSource = new System.Windows.Forms.TextBox();
			this.lblUserID = new System.Windows.Forms.Label();
			this.txtUserID = new System.Windows.Forms.TextBox();
			this.lblPassword = new System.Windows.Forms.Label();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.pnlFooter = new System.Windows.Forms.Panel();
			this.lnkExit = new System.Windows.Forms.LinkLabel();
			this.lnkExport = new System.Windows.Forms.LinkLabel();
			this.lnkImport = new System.Windows.Forms.LinkLabel();
			this.lblTableName = new System.Windows.Forms.Label();
			this.txtTableName = new System.Windows.Forms.TextBox();
			this.btnAddTable = new System.Windows.Forms.Button();
			this.btnDeleteTable = new System.Windows.Forms.Button();
			this.lblColSeparator = new System.Windows.Forms.Label();
			this.cmbColSeparator = new System.Windows.Forms.ComboBox();
			this.pnlTitle = new System.Windows.Forms.Panel();
			this.lblVersion = new System.Windows.Forms.Label();
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblQuotation = new System.Windows.Forms.Label();
			this.cmbQuotation = new System.Windows.Forms.ComboBox();
			this.clsTableName = new System.Windows.Forms.CheckedListBox();
			this.lnkAllSelect = new System.Windows.Forms.LinkLabel();
			this.lnkGetTableList = new System.Windows.Forms.LinkLabel();
			this.pnlFooter.SuspendLayout();
			this.pnlTitle.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblFolder
			// 
			this.lblFolder.BackColor = System.Drawing.Color.Transparent;
			this.lblFolder.Font = new System.Drawing.Font("MS UI Gothic", 9, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.lblFolder.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblFolder.ImageIndex = 0;
			this.lblFolder.ImageList = this.imlLabel;
			this.lblFolder.Location = new System.Drawing.Point(16, 64);
			this.lblFolder.Name = "lblFolder";
			this.lblFolder.Size = new System.Drawing.Size(92, 20);
			this.lblFolder.TabIndex = 0;
			this.lblFolder.Text = "ファイル保存先";
			this.lblFolder.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// imlLabel
			// 
			this.imlLabel.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
			this.imlLabel.ImageSize = new System.Drawing.Size(92, 20);
			this.imlLabel.ImageStream = (System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlLabel.ImageStream"));
			this.imlLabel.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// txtFolder
			// 
			this.txtFolder.Font = new System.Drawing.Font("ＭＳ ゴシック", 9, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.txtFolder.Location = new System.Drawing.Point(108, 64);
			this.txtFolder.Name = "txtFolder";
			this.txtFolder.Size = new System.Drawing.Size(388, 19);
			this.txtFolder.TabIndex = 0;
			this.txtFolder.Text = "";
			this.txtFolder.KeyDown += new System.Windows.Forms.KeyEventHandler(this.control_KeyDown);
			this.txtFolder.Enter += new System.EventHandler(this.textBox_Enter);
			// 
			// imlButton
			// 
			this.imlButton.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.imlButton.ImageSize = new System.Drawing.Size(100, 26);
			this.imlButton.ImageStream = (System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlButton.ImageStream"));
			this.imlButton.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// btnFolder
			// 
			this.btnFolder.Location = new System.Drawing.Point(496, 64);
			this.btnFolder.Name = "btnFolder";
			this.btnFolder.Size = new System.Drawing.Size(40, 20);
			this.btnFolder.TabIndex = 1;
			this.btnFolder.Text = "参照";
			this.btnFolder.Click += new System.EventHandler(this.btnFolder_Click);
			// 
			// lblDataSource
			// 
			this.lblDataSource.BackColor = System.Drawing.Color.Transparent;
			this.lblDataSource.Font = new System.Drawing.Font("MS UI Gothic", 9, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.lblDataSource.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblDataSource.ImageIndex = 0;
			this.lblDataSource.ImageList = this.imlLabel;
			this.lblDataSource.Location = new System.Drawing.Point(16, 136);
			this.lblDataSource.Name = "lblDataSource";
			this.lblDataSource.Size = new System.Drawing.Size(92, 20);
			this.lblDataSource.TabIndex = 6;
			this.lblDataSource.Text = "データソース名";
			this.lblDataSource.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txtDataSource
			// 
			this.txtDataSource.Font = new System.Drawing.Font("ＭＳ ゴシック", 9, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.txtDataSource.Location = new System.Drawing.Point(108, 136);
			this.txtDataSource.Name = "txtDataSource";
			this.txtDataSource.Size = new System.Drawing.Size(200, 19);
			this.txtDataSource.TabIndex = 4;
			this.txtDataSource.Text = "";
			this.txtDataSource.KeyDown += new System.Windows.Forms.KeyEventHandler(this.control_KeyDown);
			this.txtDataSource.Enter += new System.EventHandler(this.textBox_Enter);
			// 
			// lblUserID
			// 
			this.lblUserID.BackColor = System.Drawing.Color.Transparent;
			this.lblUserID.Font = new System.Drawing.Font("MS UI Gothic", 9, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.lblUserID.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblUserID.ImageIndex = 0;
			this.lblUserID.ImageList = this.imlLabel;
			this.lblUserID.Location = new System.Drawing.Point(16, 156);
			this.lblUserID.Name = "lblUserID";
			this.lblUserID.Size = new System.Drawing.Size(92, 20);
			this.lblUserID.TabIndex = 8;
			this.lblUserID.Text = "ユーザー";
			this.lblUserID.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txtUserID
			// 
			this.txtUserID.Font = new System.Drawing.Font("ＭＳ ゴシック", 9, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.txtUserID.Location = new System.Drawing.Point(108, 156);
			this.txtUserID.Name = "txtUserID";
			this.txtUserID.Size = new System.Drawing.Size(200, 19);
			this.txtUserID.TabIndex = 5;
			this.txtUserID.Text = "";
			this.txtUserID.KeyDown += new System.Windows.Forms.KeyEventHandler(this.control_KeyDown);
			this.txtUserID.Enter += new System.EventHandler(this.textBox_Enter);
			// 
			// lblPassword
			// 
			this.lblPassword.BackColor = System.Drawing.Color.Transparent;
			this.lblPassword.Font = new System.Drawing.Font("MS UI Gothic", 9, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.lblPassword.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblPassword.ImageIndex = 0;
			this.lblPassword.ImageList = this.imlLabel;
			this.lblPassword.Location = new System.Drawing.Point(16, 176);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(92, 20);
			this.lblPassword.TabIndex = 10;
			this.lblPassword.Text = "パスワード";
			this.lblPassword.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txtPassword
			// 
			this.txtPassword.Font = new System.Drawing.Font("ＭＳ ゴシック", 9, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.txtPassword.Location = new System.Drawing.Point(108, 176);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(200, 19);
			this.txtPassword.TabIndex = 6;
			this.txtPassword.Text = "";
			this.txtPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.control_KeyDown);
			this.txtPassword.Enter += new System.EventHandler(this.textBox_Enter);
			// 
			// pnlFooter
			// 
			this.pnlFooter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlFooter.BackColor = System.Drawing.SystemColors.InactiveCaption;
			this.pnlFooter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlFooter.BackgroundImage")));
			this.pnlFooter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlFooter.Controls.Add(this.lnkExit);
			this.pnlFooter.Controls.Add(this.lnkExport);
			this.pnlFooter.Controls.Add(this.lnkImport);
			this.pnlFooter.Font = new System.Drawing.Font("MS UI Gothic", 9, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.pnlFooter.ForeColor = System.Drawing.Color.DimGray;
			this.pnlFooter.Location = new System.Drawing.Point(0, 356);
			this.pnlFooter.Name = "pnlFooter";
			this.pnlFooter.Size = new System.Drawing.Size(552, 48);
			this.pnlFooter.TabIndex = 13;
			// 
			// lnkExit
			// 
			this.lnkExit.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.lnkExit.BackColor = System.Drawing.Color.Transparent;
			this.lnkExit.ForeColor = System.Drawing.Color.DimGray;
			this.lnkExit.ImageIndex = 1;
			this.lnkExit.ImageList = this.imlButton;
			this.lnkExit.LinkColor = System.Drawing.Color.DimGray;
			this.lnkExit.Location = new System.Drawing.Point(435, 9);
			this.lnkExit.Name = "lnkExit";
			this.lnkExit.Size = new System.Drawing.Size(100, 28);
			this.lnkExit.TabIndex = 2;
			this.lnkExit.TabStop = true;
			this.lnkExit.Text = "終了";
			this.lnkExit.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lnkExit.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkExit_LinkClicked);
			// 
			// lnkExport
			// 
			this.lnkExport.BackColor = System.Drawing.Color.Transparent;
			this.lnkExport.ImageIndex = 0;
			this.lnkExport.ImageList = this.imlButton;
			this.lnkExport.LinkColor = System.Drawing.Color.DimGray;
			this.lnkExport.Location = new System.Drawing.Point(120, 9);
			this.lnkExport.Name = "lnkExport";
			this.lnkExport.Size = new System.Drawing.Size(100, 28);
			this.lnkExport.TabIndex = 1;
			this.lnkExport.TabStop = true;
			this.lnkExport.Text = "エクスポート";
			this.lnkExport.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lnkExport.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkExport_LinkClicked);
			// 
			// lnkImport
			// 
			this.lnkImport.BackColor = System.Drawing.Color.Transparent;
			this.lnkImport.ImageIndex = 0;
			this.lnkImport.ImageList = this.imlButton;
			this.lnkImport.LinkColor = System.Drawing.Color.DimGray;
			this.lnkImport.Location = new System.Drawing.Point(15, 9);
			this.lnkImport.Name = "lnkImport";
			this.lnkImport.Size = new System.Drawing.Size(100, 28);
			this.lnkImport.TabIndex = 0;
			this.lnkImport.TabStop = true;
			this.lnkImport.Text = "インポート";
			this.lnkImport.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lnkImport.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkImport_LinkClicked);
			// 
			// lblTableName
			// 
			this.lblTableName.BackColor = System.Drawing.Color.Transparent;
			this.lblTableName.Font = new System.Drawing.Font("MS UI Gothic", 9, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.lblTableName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblTableName.ImageIndex = 0;
			this.lblTableName.ImageList = this.imlLabel;
			this.lblTableName.Location = new System.Drawing.Point(16, 228);
			this.lblTableName.Name = "lblTableName";
			this.lblTableName.Size = new System.Drawing.Size(92, 20);
			this.lblTableName.TabIndex = 16;
			this.lblTableName.Text = "テーブル";
			this.lblTableName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txtTableName
			// 
			this.txtTableName.Font = new System.Drawing.Font("ＭＳ ゴシック", 9, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.txtTableName.Location = new System.Drawing.Point(108, 316);
			this.txtTableName.Name = "txtTableName";
			this.txtTableName.Size = new System.Drawing.Size(348, 19);
			this.txtTableName.TabIndex = 10;
			this.txtTableName.Text = "";
			this.txtTableName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.control_KeyDown);
			this.txtTableName.Enter += new System.EventHandler(this.textBox_Enter);
			// 
			// btnAddTable
			// 
			this.btnAddTable.Location = new System.Drawing.Point(456, 316);
			this.btnAddTable.Name = "btnAddTable";
			this.btnAddTable.Size = new System.Drawing.Size(40, 20);
			this.btnAddTable.TabIndex = 11;
			this.btnAddTable.Text = "追加";
			this.btnAddTable.Click += new System.EventHandler(this.btnAddTable_Click);
			// 
			// btnDeleteTable
			// 
			this.btnDeleteTable.Location = new System.Drawing.Point(496, 316);
			this.btnDeleteTable.Name = "btnDeleteTable";
			this.btnDeleteTable.Size = new System.Drawing.Size(40, 20);
			this.btnDeleteTable.TabIndex = 12;
			this.btnDeleteTable.TabStop = false;
			this.btnDeleteTable.Text = "削除";
			this.btnDeleteTable.Click += new System.EventHandler(this.btnDeleteTable_Click);
			// 
			// lblColSeparator
			// 
			this.lblColSeparator.BackColor = System.Drawing.Color.Transparent;
			this.lblColSeparator.Font = new System.Drawing.Font("MS UI Gothic", 9, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.lblColSeparator.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblColSeparator.ImageIndex = 0;
			this.lblColSeparator.ImageList = this.imlLabel;
			this.lblColSeparator.Location = new System.Drawing.Point(16, 104);
			this.lblColSeparator.Name = "lblColSeparator";
			this.lblColSeparator.Size = new System.Drawing.Size(92, 20);
			this.lblColSeparator.TabIndex = 19;
			this.lblColSeparator.Text = "区切り文字";
			this.lblColSeparator.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// cmbColSeparator
			// 
			this.cmbColSeparator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbColSeparator.Font = new System.Drawing.Font("ＭＳ ゴシック", 9, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.cmbColSeparator.Items.AddRange(new object[] {
															  "タブ（\\t）",
															  "セミコロン（;）",
															  "カンマ（,）"});
			this.cmbColSeparator.Location = new System.Drawing.Point(108, 104);
			this.cmbColSeparator.Name = "cmbColSeparator";
			this.cmbColSeparator.Size = new System.Drawing.Size(200, 20);
			this.cmbColSeparator.TabIndex = 3;
			this.cmbColSeparator.KeyDown += new System.Windows.Forms.KeyEventHandler(this.control_KeyDown);
			// 
			// pnlTitle
			// 
			this.pnlTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlTitle.BackColor = System.Drawing.SystemColors.InactiveCaption;
			this.pnlTitle.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlTitle.BackgroundImage")));
			this.pnlTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlTitle.Controls.Add(this.lblVersion);
			this.pnlTitle.Controls.Add(this.lblTitle);
			this.pnlTitle.Font = new System.Drawing.Font("MS UI Gothic", 9, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.pnlTitle.ForeColor = System.Drawing.Color.DimGray;
			this.pnlTitle.Location = new System.Drawing.Point(0, 0);
			this.pnlTitle.Name = "pnlTitle";
			this.pnlTitle.Size = new System.Drawing.Size(552, 48);
			this.pnlTitle.TabIndex = 20;
			// 
			// lblVersion
			// 
			this.lblVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblVersion.BackColor = System.Drawing.Color.Transparent;
			this.lblVersion.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.lblVersion.ForeColor = System.Drawing.Color.DimGray;
			this.lblVersion.Location = new System.Drawing.Point(440, 12);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(100, 24);
			this.lblVersion.TabIndex = 20;
			this.lblVersion.Text = "version. *.*";
			this.lblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblTitle
			// 
			this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblTitle.BackColor = System.Drawing.Color.Transparent;
			this.lblTitle.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 15.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.lblTitle.ForeColor = System.Drawing.Color.DimGray;
			this.lblTitle.Location = new System.Drawing.Point(11, 11);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(528, 24);
			this.lblTitle.TabIndex = 19;
			this.lblTitle.Text = "バックアップ管理";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblQuotation
			// 
			this.lblQuotation.BackColor = System.Drawing.Color.Transparent;
			this.lblQuotation.Font = new System.Drawing.Font("MS UI Gothic", 9, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.lblQuotation.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblQuotation.ImageIndex = 0;
			this.lblQuotation.ImageList = this.imlLabel;
			this.lblQuotation.Location = new System.Drawing.Point(16, 84);
			this.lblQuotation.Name = "lblQuotation";
			this.lblQuotation.Size = new System.Drawing.Size(92, 20);
			this.lblQuotation.TabIndex = 21;
			this.lblQuotation.Text = "文字列引用符";
			this.lblQuotation.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// cmbQuotation
			// 
			this.cmbQuotation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbQuotation.Font = new System.Drawing.Font("ＭＳ ゴシック", 9, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.cmbQuotation.Items.AddRange(new object[] {
															   "シングルクォーテーション（'）",
															   "ダブルクォーテーション（\"）"});
			this.cmbQuotation.Location = new System.Drawing.Point(108, 84);
			this.cmbQuotation.Name = "cmbQuotation";
			this.cmbQuotation.Size = new System.Drawing.Size(200, 20);
			this.cmbQuotation.TabIndex = 2;
			this.cmbQuotation.KeyDown += new System.Windows.Forms.KeyEventHandler(this.control_KeyDown);
			// 
			// clsTableName
			// 
			this.clsTableName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.clsTableName.CheckOnClick = true;
			this.clsTableName.Font = new System.Drawing.Font("ＭＳ ゴシック", 9, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.clsTableName.Location = new System.Drawing.Point(108, 228);
			this.clsTableName.Name = "clsTableName";
			this.clsTableName.Size = new System.Drawing.Size(428, 88);
			this.clsTableName.TabIndex = 9;
			this.clsTableName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.control_KeyDown);
			// 
			// lnkAllSelect
			// 
			this.lnkAllSelect.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.lnkAllSelect.Location = new System.Drawing.Point(484, 212);
			this.lnkAllSelect.Name = "lnkAllSelect";
			this.lnkAllSelect.Size = new System.Drawing.Size(52, 16);
			this.lnkAllSelect.TabIndex = 8;
			this.lnkAllSelect.TabStop = true;
			this.lnkAllSelect.Text = "全て選択";
			this.lnkAllSelect.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lnkAllSelect.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkAllSelect_LinkClicked);
			// 
			// lnkGetTableList
			// 
			this.lnkGetTableList.Location = new System.Drawing.Point(108, 212);
			this.lnkGetTableList.Name = "lnkGetTableList";
			this.lnkGetTableList.Size = new System.Drawing.Size(132, 16);
			this.lnkGetTableList.TabIndex = 7;
			this.lnkGetTableList.TabStop = true;
			this.lnkGetTableList.Text = "データベースより一覧取得";
			this.lnkGetTableList.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lnkGetTableList.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkGetTableList_LinkClicked);
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.BackColor = System.Drawing.Color.Gainsboro;
			this.CancelButton = this.lnkExit;
			this.ClientSize = new System.Drawing.Size(552, 404);
			this.Controls.Add(this.lnkGetTableList);
			this.Controls.Add(this.lnkAllSelect);
			this.Controls.Add(this.clsTableName);
			this.Controls.Add(this.cmbQuotation);
			this.Controls.Add(this.lblQuotation);
			this.Controls.Add(this.pnlTitle);
			this.Controls.Add(this.cmbColSeparator);
			this.Controls.Add(this.lblColSeparator);
			this.Controls.Add(this.btnDeleteTable);
			this.Controls.Add(this.btnAddTable);
			this.Controls.Add(this.txtTableName);
			this.Controls.Add(this.txtPassword);
			this.Controls.Add(this.txtUserID);
			this.Controls.Add(this.txtDataSource);
			this.Controls.Add(this.txtFolder);
			this.Controls.Add(this.lblTableName);
			this.Controls.Add(this.pnlFooter);
			this.Controls.Add(this.lblPassword);
			this.Controls.Add(this.lblUserID);
			this.Controls.Add(this.lblDataSource);
			this.Controls.Add(this.btnFolder);
			this.Controls.Add(this.lblFolder);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Database Backup Manager";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.pnlFooter.ResumeLayout(false);
			this.pnlTitle.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// The caller sets this before the form loads, so that every MainLogic created later
		/// receives the same logger.
		/// </summary>
		internal log4net.ILog Logger
		{
			get
			{
				return this.logger;
			}
			set
			{
				this.logger = value;
			}
		}
		/// <summary>
		/// Holds the caller's settings until Load uses them; a successful import or export replaces
		/// it with the parameters that run used.
		/// </summary>
		private MainParam mainparam = null;
		/// <summary>
		/// Setting this before the form is shown pre-fills the controls; reading it after the form
		/// closes gives the last successful settings.
		/// </summary>
		internal MainParam MainParam
		{
			get
			{
				return this.mainparam;
			}
			set
			{
				this.mainparam = value;
			}
		}
		/// <summary>
		/// Resets all seven field labels to image 0 so that a highlight left by an earlier failed
		/// CheckInput does not linger.
		/// </summary>
		private void InitImageIndex()
		{
			this.lblFolder.ImageIndex = 0;
			this.lblQuotation.ImageIndex = 0;
			this.lblColSeparator.ImageIndex = 0;
			this.lblDataSource.ImageIndex = 0;
			this.lblUserID.ImageIndex = 0;
			this.lblPassword.ImageIndex = 0;
			this.lblTableName.ImageIndex = 0;
		}
		#region コントロールイベント 
		#region Form
		/// <summary>
		/// Prefilling happens here rather than in the constructor because the caller can only set
		/// MainParam after the form has been constructed.
		/// </summary>
		private void MainForm_Load(object sender, System.EventArgs e)
		{
			// Only major and minor are shown, so builds that differ only in build or revision
			// numbers look the same.
			this.lblVersion.Text = "version. " + Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() + "." + Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString();
			// The settings passed in by the caller fill the controls only when one was given;
			// otherwise the form opens empty.
			if (this.mainparam != null)
			{
				GetInput(this.mainparam);
			}
		}
		#endregion
		#region textbox
		/// <summary>
		/// The cast requires the sender to be a TextBox, so this handler must only be attached to
		/// text boxes; it is not wired to the combos or the list.
		/// </summary>
		private void textBox_Enter(object sender, System.EventArgs e)
		{
			((TextBox)sender).SelectAll();
		}
		#endregion
		#region control
		/// <summary>
		/// SelectNextControl here skips controls with TabStop off and wraps at the ends. Enter on
		/// the last control in tab order therefore jumps back to the first.
		/// </summary>
		private void control_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				if (e.Modifiers == Keys.None)
				{
					// Enter moves focus forward and Shift+Enter moves it back, so the fields can
					// be filled in without the mouse; other modifiers are ignored.
					this.SelectNextControl((Control)sender, true, true, true, true);
				} else if (e.Modifiers == Keys.Shift)
				{
					this.SelectNextControl((Control)sender, false, true, true, true);
				}
			}
		}
		#endregion
		/// <summary>
		/// Browsing starts from the folder already typed; cancelling the dialog leaves the text and
		/// focus unchanged.
		/// </summary>
		private void btnFolder_Click(object sender, System.EventArgs e)
		{
			using (FolderBrowserDialog dialog = new FolderBrowserDialog())
			{
				dialog.Description = this.lblFolder.Text + "を選択して下さい";
				dialog.RootFolder = Environment.SpecialFolder.MyComputer;
				dialog.SelectedPath = this.txtFolder.Text;
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					this.txtFolder.Text = dialog.SelectedPath;
					// After a folder is chosen, focus moves on to the next field in the form order.
					this.ActiveControl = this.cmbQuotation;
				}
			}
		}
		/// <summary>
		/// Parameters come straight from the fields without CheckInput, so this runs even with an
		/// empty data source; the form is disabled for the call and re-enabled in finally even
		/// after the early return.
		/// </summary>
		private void lnkGetTableList_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			MainParam param = SetInput();
			try
			{
				this.Enabled = false;
				this.clsTableName.Items.Clear();
				MainLogic logic = new MainLogic(this.logger, param);
				// GetTableList runs a second time when filling the list, so the database is
				// queried twice; the early return leaves the list empty because it was cleared
				// just before.
				string[] tablelist = logic.GetTableList();
				if ((tablelist == null) || (tablelist.Length <= 0))
				{
					MessageBox.Show("テーブル一覧の取得は失敗しました", "警告メッセージ", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
				this.clsTableName.Items.AddRange(logic.GetTableList());
				// The list was just cleared and refilled with unchecked items, so CheckAll sees
				// fewer checked than total and checks every table.
				CheckAll(clsTableName);
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message, "警告メッセージ", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			finally
			{
				this.Enabled = true;
			}
		}
		/// <summary>
		/// Example: with 3 items and 1 checked, 1 &lt; 3, so all become checked; with 3 of 3
		/// checked, all are cleared. On an empty list the condition is false and the loop does
		/// nothing.
		/// </summary>
		private void CheckAll(CheckedListBox list)
		{
			bool ischecked = false;
			// If any item is unchecked, every item is checked; only when all are already checked
			// are they all cleared, so repeated clicks toggle the whole list.
			if (list.CheckedItems.Count < list.Items.Count)
			{
				ischecked = true;
			}
			for (int i = 0; i < list.Items.Count; i++)
			{
				list.SetItemChecked(i, ischecked);
			}
		}
		private void lnkAllSelect_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			CheckAll(this.clsTableName);
		}
		/// <summary>
		/// Input made only of spaces is ignored. A new entry is added unchecked, so it is not
		/// included in an import or export until the user checks it.
		/// </summary>
		private void btnAddTable_Click(object sender, System.EventArgs e)
		{
			if ((this.txtTableName.Text != null) && (this.txtTableName.Text.Trim().Length > 0))
			{
				// Duplicates are not rejected, so the same name can be added more than once.
				this.clsTableName.Items.Add(this.txtTableName.Text.Trim());
				this.clsTableName.SelectedIndex = this.clsTableName.Items.Count - 1;
				this.txtTableName.Text = "";
				this.ActiveControl = this.txtTableName;
			}
		}
		/// <summary>
		/// Example: deleting index 2 of 3 items leaves 2, so the index becomes 1; deleting index 0
		/// keeps index 0, which now selects the following item.
		/// </summary>
		private void btnDeleteTable_Click(object sender, System.EventArgs e)
		{
			if (this.clsTableName.SelectedItem != null)
			{
				int index = clsTableName.SelectedIndex;
				this.clsTableName.Items.Remove(this.clsTableName.SelectedItem);
				// After removing the last entry the index is pulled back to the new last one; on
				// an empty list it becomes -1, which clears the selection.
				if (index > this.clsTableName.Items.Count - 1)
				{
					index = this.clsTableName.Items.Count - 1;
				}
				this.clsTableName.SelectedIndex = index;
				this.txtTableName.Text = "";
				this.ActiveControl = this.clsTableName;
			}
		}
		#region footer
		/// <summary>
		/// SetInput runs only after CheckInput and the confirmation, so the parameters reflect the
		/// fields exactly as they were validated.
		/// </summary>
		private void lnkImport_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// All labels go back to the normal image first, so only the field that CheckInput
			// finds wrong is highlighted with image 1.
			InitImageIndex();
			if (this.CheckInput() == false)
			{
				return;
			}
			// Import clears the current database contents, so it asks for confirmation before
			// anything is changed.
			if (MessageBox.Show("現在データベースに保存されている内容は一旦クリアされます。" + Environment.NewLine + Environment.NewLine + this.lnkImport.Text + "を開始してもよろしいですか？", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
			{
				return;
			}
			try
			{
				this.Cursor = Cursors.WaitCursor;
				this.Enabled = false;
				MainParam param = SetInput();
				MainLogic logic = new MainLogic(this.logger, param);
				if (logic.Import(this.Icon) == false)
				{
					MessageBox.Show(this.lnkImport.Text + "は失敗しました", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
				MessageBox.Show(this.lnkImport.Text + "は正常に終了しました", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
				// The settings are kept only after a successful run, and the form then closes with
				// OK; on a failure or an exception the form stays open.
				this.mainparam = param;
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			finally
			{
				this.Cursor = Cursors.Default;
				this.Enabled = true;
			}
			// This is reached only when no return ran inside the try, which means the import
			// succeeded.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
		/// <summary>
		/// Follows the same validate, confirm, run and close sequence as the import handler, but
		/// the confirmation does not warn about clearing the database.
		/// </summary>
		private void lnkExport_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			InitImageIndex();
			if (this.CheckInput() == false)
			{
				return;
			}
			if (MessageBox.Show(this.lnkExport.Text + "を開始してもよろしいですか？", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
			{
				return;
			}
			try
			{
				this.Cursor = Cursors.WaitCursor;
				this.Enabled = false;
				MainParam param = SetInput();
				MainLogic logic = new MainLogic(this.logger, param);
				if (logic.Export(this.Icon) == false)
				{
					MessageBox.Show(this.lnkExport.Text + "は失敗しました", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
				MessageBox.Show(this.lnkExport.Text + "は正常に終了しました", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
				this.mainparam = param;
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			finally
			{
				this.Cursor = Cursors.Default;
				this.Enabled = true;
			}
			// Reached only when the export succeeded, because every failure path inside the try
			// returns first.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
		/// <summary>
		/// Closing here leaves DialogResult at the Cancel set in the constructor. Because any
		/// success closes the form at once, MainParam still holds what the caller passed in.
		/// </summary>
		private void lnkExit_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			this.Close();
		}
		#endregion
		#endregion
		/// <summary>
		/// Fields are checked from top to bottom and the first failure stops the check, so only one
		/// message appears at a time. User ID and password are not required.
		/// </summary>
		private bool CheckInput()
		{
			if ((this.txtFolder.Text == null) || (this.txtFolder.Text.Trim().Length <= 0))
			{
				this.lblFolder.ImageIndex = 1;
				MessageBox.Show(this.lblFolder.Text + "が正しく入力されていません", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				this.ActiveControl = this.txtFolder;
				return false;
			}
			else if (System.IO.Directory.Exists(this.txtFolder.Text.Trim()) == false)
			{
				this.lblFolder.ImageIndex = 1;
				MessageBox.Show(this.lblFolder.Text + "は存在しないか、媒体がセットされていません", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				this.ActiveControl = this.txtFolder;
				return false;
			}
			if (this.cmbQuotation.SelectedIndex < 0)
			{
				this.lblQuotation.ImageIndex = 1;
				MessageBox.Show(this.lblQuotation.Text + "は正しく選択されていません", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				this.ActiveControl = this.cmbQuotation;
				return false;
			}
			if (this.cmbColSeparator.SelectedIndex < 0)
			{
				this.lblColSeparator.ImageIndex = 1;
				MessageBox.Show(this.lblColSeparator.Text + "は正しく選択されていません", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				this.ActiveControl = this.cmbColSeparator;
				return false;
			}
			if ((this.txtDataSource.Text == null) || (this.txtDataSource.Text.Trim().Length <= 0))
			{
				this.lblDataSource.ImageIndex = 1;
				MessageBox.Show(this.lblDataSource.Text + "が正しく入力されていません", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				this.ActiveControl = this.txtDataSource;
				return false;
			}
			// Only checked entries count; unchecked names may stay in the list without blocking
			// the run.
			if (this.clsTableName.CheckedItems.Count <= 0)
			{
				this.lblTableName.ImageIndex = 1;
				MessageBox.Show(this.lblTableName.Text + "が設定されていません", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				this.ActiveControl = this.clsTableName;
				return false;
			}
			return true;
		}
		/// <summary>
		/// Replaces the table list with param.TableName and then checks the entries named in
		/// param.CheckedTable. A checked name that is missing from TableName is simply dropped.
		/// Example: TableName {"Users","Orders"} and CheckedTable {"users"} leave only Users
		/// checked. Any exception stops filling at that point with no message, leaving the
		/// remaining controls as they were.
		/// </summary>
		private void GetInput(MainParam param)
		{
			try
			{
				this.txtFolder.Text = param.Folder;
				switch (param.Quotation)
				{
					case "'":
						this.cmbQuotation.SelectedIndex = 0;
						break;
					case "\"":
						this.cmbQuotation.SelectedIndex = 1;
						break;
				}
				switch (param.ColSeparator)
				{
					case "\t":
						this.cmbColSeparator.SelectedIndex = 0;
						break;
					case ";":
						this.cmbColSeparator.SelectedIndex = 1;
						break;
					case ",":
						// Any quotation or separator value other than these leaves the combo
						// unselected, so CheckInput will stop the next import or export until the
						// user picks one.
						this.cmbColSeparator.SelectedIndex = 2;
						break;
				}
				this.txtDataSource.Text = param.DataSource;
				this.txtUserID.Text = param.UserID;
				this.txtPassword.Text = param.Password;
				this.txtTableName.Text = "";
                this.clsTableName.Items.Clear();
                if (param.TableName != null)
				{
					this.clsTableName.Items.AddRange(param.TableName);
				}
				// チェック済みテーブルのチェック処理を行う
				if (param.CheckedTable != null)
				{
					foreach (string tablename in param.CheckedTable)
					{
						// The inner loop does not stop at the first match, so when a name appears
						// more than once in the list, every copy is checked.
						for (int i = 0; i < this.clsTableName.Items.Count; i++)
						{
							// Matching ignores case, so a checked name restored from the saved
							// settings still checks the list entry even if its case differs.
							if (this.clsTableName.Items[i].ToString().ToLower() == tablename.ToLower())
							{
								this.clsTableName.SetItemChecked(i, true);
							}
						}
					}
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Builds a new MainParam from the controls each time it is called. Folder, data source and
		/// user ID are trimmed. TableName receives the whole list and CheckedTable only the checked
		/// subset.
		/// </summary>
		private MainParam SetInput()
		{
			MainParam param = null;
			try
			{
				param = new MainParam();
				param.Folder = this.txtFolder.Text.Trim();
				int index = this.cmbQuotation.SelectedIndex;
				// Any index other than 1, including -1 when nothing is selected, falls back to the
				// single quote, so this mapping must stay in step with the order of the
				// cmbQuotation items.
				if (index == 1)
				{
					param.Quotation = "\"";
				}
				else
				{
					param.Quotation = "'";
				}
				index = this.cmbColSeparator.SelectedIndex;
				// Index 0 and an unselected combo (-1) both give a tab; the cases follow the item
				// order of cmbColSeparator, so reordering those items changes the separator
				// written.
				switch (index)
				{
					case 1:
						param.ColSeparator = ";";
						break;
					case 2:
						param.ColSeparator = ",";
						break;
					default:
						param.ColSeparator = "\t";
						break;
				}
				param.DataSource = this.txtDataSource.Text.Trim();
				param.UserID = this.txtUserID.Text.Trim();
				// The password is stored as typed, without trimming, so leading and trailing
				// spaces are kept.
				param.Password = this.txtPassword.Text;
				// Both arrays are sized from the current counts before CopyTo, so the whole list
				// and the checked subset are copied as they stand at this moment.
				param.TableName = new string[this.clsTableName.Items.Count];
				param.CheckedTable = new string[this.clsTableName.CheckedItems.Count];
				// CopyTo into string arrays works because every item in the list is a string:
				// items come from trimmed text, from param.TableName or from GetTableList.
				this.clsTableName.Items.CopyTo(param.TableName, 0);
				this.clsTableName.CheckedItems.CopyTo(param.CheckedTable, 0);
			}
			catch
			{
				// A failure returns null, and callers pass it straight to MainLogic without
				// checking.
				return null;
			}
			return param;
		}
	}
}
