using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using AppPlugin;
using CommInterface;
using Xunit;

// The plug-in shares static paths and one named mutex, and drives modal windows: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// A fresh copy of the shipped data files and the schedule file, which the host's paths then
	/// point at.
	/// </summary>
	public sealed class Workspace : IDisposable
	{
		public readonly string Folder = Path.Combine(Path.GetTempPath(), "reporter-tests-" + Guid.NewGuid().ToString("N"));

		public Workspace()
		{
			string source = AppDomain.CurrentDomain.BaseDirectory;
			Directory.CreateDirectory(Path.Combine(Folder, "Data", "Images"));
			foreach (string file in Directory.GetFiles(Path.Combine(source, "Data"), "*", SearchOption.AllDirectories))
				File.Copy(file, Path.Combine(Folder, file.Substring(source.Length).TrimStart(Path.DirectorySeparatorChar)));
			File.Copy(Path.Combine(source, "ScheduledReports.xml"), Path.Combine(Folder, "ScheduledReports.xml"));
			Config.Folder = Folder;
		}

		public string DataFile { get { return Path.Combine(Folder, "Data", "Data.xml"); } }
		public string ConfigFile { get { return Path.Combine(Folder, "Data", "Config.xml"); } }
		public string ScheduleFile { get { return Path.Combine(Folder, "ScheduledReports.xml"); } }

		public XmlDocument Load(string file)
		{
			XmlDocument document = new XmlDocument();
			document.Load(file);
			return document;
		}

		/// <summary>
		/// Adds a fragment of XML under the first node that path selects.
		/// </summary>
		public void Append(string file, string path, string xml)
		{
			XmlDocument document = Load(file);
			XmlDocumentFragment fragment = document.CreateDocumentFragment();
			fragment.InnerXml = xml;
			document.SelectSingleNode(path).AppendChild(fragment);
			document.Save(file);
		}

		public void Dispose()
		{
			Config.Folder = AppDomain.CurrentDomain.BaseDirectory;
			Directory.Delete(Folder, true);
		}
	}

	/// <summary>
	/// The host side of IFramework, writing down each request as "Request arg, arg".
	/// </summary>
	public sealed class RecordingHost : IFramework
	{
		public readonly List<string> Requests = new List<string>();

		public void AddSubnodes(IPlugin plugin, string sParentId, string sPluginId, string sName, string sId, string sIcon, string sSelectedIcon, bool bExpand, bool bSelect)
		{
			Requests.Add("AddSubnodes " + sParentId + ", " + sName + ", " + sId);
		}

		public int SendRequest(IPlugin ipFrom, string sTarget, string sRequest, bool bWait, params object[] oParams)
		{
			string[] values = Array.ConvertAll(oParams, delegate (object o) { return o is IPlugin ? "plugin" : Convert.ToString(o); });
			Requests.Add((sRequest + " " + string.Join(", ", values)).Trim());
			return 0;
		}

		public void DeleteNode(string sId)
		{
			Requests.Add("DeleteNode " + sId);
		}
	}

	/// <summary>
	/// Answers the modal windows a job opens, in order, from a timer on the test's own thread.
	/// </summary>
	public sealed class ModalDriver : IDisposable
	{
		private readonly Queue<Action<Form>> _Steps;
		private readonly HashSet<Form> _Seen = new HashSet<Form>();
		private readonly System.Windows.Forms.Timer _Timer = new System.Windows.Forms.Timer();
		public readonly List<string> Texts = new List<string>();

		public ModalDriver(params Action<Form>[] steps)
		{
			_Steps = new Queue<Action<Form>>(steps);
			_Timer.Interval = 100;
			_Timer.Tick += new EventHandler(Tick);
			_Timer.Start();
		}

		public bool Done
		{
			get { return _Steps.Count == 0 && OpenModal() == null; }
		}

		private Form OpenModal()
		{
			foreach (Form form in new List<Form>(OpenForms()))
			{
				if (IsAnswerable(form))
					return form;
			}
			return null;
		}

		/// <summary>
		/// A modal window the test answers; the progress dialog closes by itself.
		/// </summary>
		private static bool IsAnswerable(Form form)
		{
			return form.Visible && form.Modal && !(form is ProgressDialog.LoadReportDialog);
		}

		private static IEnumerable<Form> OpenForms()
		{
			foreach (Form form in Application.OpenForms)
				yield return form;
		}

		private void Tick(object sender, EventArgs e)
		{
			List<Form> forms = new List<Form>(OpenForms());
			forms.Reverse();
			foreach (Form form in forms)
			{
				if (!IsAnswerable(form) || _Seen.Contains(form))
					continue;
				_Seen.Add(form);
				Texts.Add(Ui.AllText(form));
				// Posted, not run here: a step that opens a nested dialog would hold up the timer.
				Action<Form> step = _Steps.Count > 0 ? _Steps.Dequeue() : delegate (Form f) { f.Close(); };
				form.BeginInvoke(new MethodInvoker(delegate { step(form); }));
				return;
			}
		}

		public void Dispose()
		{
			_Timer.Dispose();
		}
	}

	public static class Ui
	{
		/// <summary>
		/// Runs the job with its modal windows answered by the steps, then pumps messages until
		/// every step has run and no modal window is left.
		/// </summary>
		public static ModalDriver Run(Action job, params Action<Form>[] steps)
		{
			ModalDriver driver = new ModalDriver(steps);
			job();
			PumpUntil(delegate { return driver.Done; }, 30000);
			driver.Dispose();
			return driver;
		}

		public static void PumpUntil(Func<bool> condition, int milliseconds)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			while (!condition())
			{
				Assert.True(DateTime.Now < end, "timed out waiting for the job");
				Application.DoEvents();
				Thread.Sleep(20);
			}
			for (int i = 0; i < 10; i++)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		/// <summary>
		/// Clicks the button of a message box or dialog by its text.
		/// </summary>
		public static Action<Form> Press(string text)
		{
			return delegate (Form form) { Click(form, text); };
		}

		public static void Click(Control root, string text)
		{
			Control control = Find(root, text);
			Assert.True(control != null, "no button " + text + " in " + AllText(root));
			if (control is Button)
				((Button)control).PerformClick();
		}

		public static Control Find(Control root, string text)
		{
			foreach (Control child in root.Controls)
			{
				if (child.Text == text && child.Visible)
					return child;
				Control found = Find(child, text);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>
		/// The texts a window shows; a message box draws its message itself.
		/// </summary>
		public static string AllText(Control root)
		{
			FieldInfo message = root.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
			string text = message != null ? root.Text + "|" + message.GetValue(root) : root.Text;
			foreach (Control child in root.Controls)
				text += "|" + AllText(child);
			return text;
		}

		public static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
		}

		public static object Call(object owner, string name, params object[] args)
		{
			return owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, args);
		}
	}
}
