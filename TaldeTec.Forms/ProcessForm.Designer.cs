namespace TaldeTec.Forms
{
	partial class ProcessForm
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Panel pnlMain;
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.ProgressBar prgProcess;
	}
}
