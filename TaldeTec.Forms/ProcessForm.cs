/*
 * Shows a borderless, screen-centred box with a message and a progress bar whose range is set at
 * construction; setting Message or ProcessValue repaints it at once.
 */
using System.Drawing;
using System.Windows.Forms;
namespace TaldeTec.Forms
{
	public partial class ProcessForm : Form
	{
		public ProcessForm(Icon icon, string title, int minimum, int maximum)
		{
			InitializeComponent();
			Icon = icon;
			Text = title;
			prgProcess.Minimum = minimum;
			prgProcess.Maximum = maximum;
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			pnlMain = new Panel();
			lblMessage = new Label();
			prgProcess = new ProgressBar();
			pnlMain.SuspendLayout();
			SuspendLayout();
			pnlMain.BorderStyle = BorderStyle.FixedSingle;
			pnlMain.Controls.Add(lblMessage);
			pnlMain.Controls.Add(prgProcess);
			pnlMain.Location = new Point(0, 0);
			pnlMain.Name = "pnlMain";
			pnlMain.Size = new System.Drawing.Size(400, 100);
			pnlMain.TabIndex = 3;
			lblMessage.Location = new System.Drawing.Point(20, 20);
			lblMessage.Name = "lblMessage";
			lblMessage.Size = new System.Drawing.Size(360, 40);
			lblMessage.TabIndex = 3;
			lblMessage.TextAlign = ContentAlignment.MiddleLeft;
			prgProcess.Location = new Point(16, 60);
			prgProcess.Name = "prgProcess";
			prgProcess.Size = new System.Drawing.Size(364, 23);
			prgProcess.TabIndex = 2;
			AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			BackColor = Color.Gainsboro;
			ClientSize = new System.Drawing.Size(400, 100);
			Controls.Add(pnlMain);
			FormBorderStyle = FormBorderStyle.None;
			Name = "ProgressForm";
			StartPosition = FormStartPosition.CenterScreen;
			Text = "ProgressForm";
			pnlMain.ResumeLayout(false);
			ResumeLayout(false);
		}
		public string Message
		{
			get { return lblMessage.Text; }
			set
			{
				lblMessage.Text = value;
				Refresh();
			}
		}
		public int ProcessValue
		{
			get { return prgProcess.Value; }
			set
			{
				// Must stay within the constructor's minimum and maximum, or ProgressBar throws
				// ArgumentOutOfRangeException.
				prgProcess.Value = value;
				Refresh();
			}
		}
	}
}
