using System.Drawing;
using System.Windows.Forms;

namespace ProgressDialog
{
	/// <summary>
	/// What a worker thread reports while the progress dialog is shown.
	/// </summary>
	public interface IProgressCallback
	{
		void SetText(string text);
		void Increment(int val);
		void StepTo(int val);
		void End();
	}

	/// <summary>
	/// A small modal dialog with a text and a progress bar, driven from a worker thread: every
	/// call, Close included, is carried over to the dialog's own thread.
	/// </summary>
	public class LoadReportDialog : Form, IProgressCallback
	{
		private Label lblText;
		private ProgressBar progressBar;
		private readonly object _Lock = new object();
		private bool _CloseRequested;

		public LoadReportDialog(bool bShowProgressBar)
		{
			lblText = new Label();
			progressBar = new ProgressBar();
			lblText.Location = new Point(12, 12);
			lblText.Size = new Size(296, 20);
			progressBar.Location = new Point(12, 40);
			progressBar.Size = new Size(296, 18);
			progressBar.Visible = bShowProgressBar;
			Controls.Add(lblText);
			Controls.Add(progressBar);
			ClientSize = new Size(320, 72);
			ControlBox = false;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
		}

		public void SetText(string text)
		{
			OnOwnThread(delegate { lblText.Text = text; Text = text; });
		}

		public void Increment(int val)
		{
			OnOwnThread(delegate { progressBar.Value = System.Math.Min(progressBar.Maximum, progressBar.Value + val); });
		}

		public void StepTo(int val)
		{
			OnOwnThread(delegate { progressBar.Value = System.Math.Min(progressBar.Maximum, val); });
		}

		public void End()
		{
			StepTo(progressBar.Maximum);
		}

		/// <summary>
		/// A close asked for before the dialog is shown is carried out as soon as it is.
		/// </summary>
		public new void Close()
		{
			lock (_Lock)
			{
				_CloseRequested = true;
				if (!IsHandleCreated)
					return;
			}
			BeginInvoke(new MethodInvoker(base.Close));
		}

		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
			lock (_Lock)
			{
				if (_CloseRequested)
					BeginInvoke(new MethodInvoker(base.Close));
			}
		}

		private void OnOwnThread(MethodInvoker action)
		{
			if (InvokeRequired)
				BeginInvoke(action);
			else
				action();
		}
	}
}
