using System;
using System.Text;
using System.Xml;

namespace reporterCRMI
{
	/// <summary>
	/// The scheduled-reports file: the report centre's default e-mail and folder settings, and
	/// one report element per schedule with its tabGeneral, tabPeriod, email and folder nodes.
	/// Properties are read and written on the working node; a missing one reads as "".
	/// </summary>
	public class ScheduleSettings
	{
		private XmlDocument _Document;
		private XmlElement _Report;
		private XmlElement _WorkingNode;

		public ScheduleSettings(XmlDocument document)
		{
			_Document = document;
		}

		public bool MoveToReport(string id)
		{
			return SetReport(XmlCursor.Find(_Document.DocumentElement, "report", "id", id));
		}

		public bool MoveFirstReport()
		{
			return SetReport(XmlCursor.First(_Document.DocumentElement, "report"));
		}

		public bool MoveNextReport()
		{
			return SetReport(_Report == null ? null : XmlCursor.Next(_Report.NextSibling, "report"));
		}

		public bool GetCurrentReport()
		{
			return _Report != null;
		}

		/// <summary>
		/// Removing the current report moves the cursor onto the one after it.
		/// </summary>
		public void RemoveReport(string id)
		{
			XmlElement report = XmlCursor.Find(_Document.DocumentElement, "report", "id", id);
			if (report == null)
				return;
			if (report == _Report)
				SetReport(XmlCursor.Next(report.NextSibling, "report"));
			report.ParentNode.RemoveChild(report);
		}

		/// <summary>
		/// Appends a new schedule with a fresh id "scheduleN", moves onto it and returns the id.
		/// </summary>
		public string AddReport()
		{
			int n = 1;
			while (XmlCursor.Find(_Document.DocumentElement, "report", "id", "schedule" + n) != null)
				n++;
			XmlElement report = _Document.CreateElement("report");
			report.SetAttribute("id", "schedule" + n);
			_Document.DocumentElement.AppendChild(report);
			SetReport(report);
			return "schedule" + n;
		}

		/// <summary>
		/// Works on a child node (tabGeneral, tabPeriod, email, folder) of the current report.
		/// </summary>
		public void SetScheduledWorkingNode(string name)
		{
			_WorkingNode = Child(_Report, name);
		}

		/// <summary>
		/// Works on a child node (email, folder) of the file's defaults.
		/// </summary>
		public void SetWorkingNode(string name)
		{
			_WorkingNode = Child(XmlCursor.First(_Document.DocumentElement, "defaults"), name);
		}

		/// <summary>
		/// A child node also reads the attributes of its report, such as parentID.
		/// </summary>
		public string GetProperty(string name)
		{
			if (_WorkingNode != null && _WorkingNode.ParentNode == _Report && !_WorkingNode.HasAttribute(name))
				return _Report.GetAttribute(name);
			return _WorkingNode == null ? "" : _WorkingNode.GetAttribute(name);
		}

		public void SetProperty(string name, string value)
		{
			_WorkingNode.SetAttribute(name, value ?? "");
		}

		/// <summary>
		/// The value is kept in the file as base64, so any text survives as an attribute.
		/// </summary>
		public string GetEncryptProperty(string name)
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(GetProperty(name)));
		}

		public void SetEncryptProperty(string name, string value)
		{
			SetProperty(name, Convert.ToBase64String(Encoding.UTF8.GetBytes(value ?? "")));
		}

		public void SaveConfigFile(string fileName)
		{
			_Document.Save(fileName);
		}

		private bool SetReport(XmlElement report)
		{
			_Report = report;
			_WorkingNode = report;
			return report != null;
		}

		private XmlElement Child(XmlElement parent, string name)
		{
			if (parent == null)
				return null;
			XmlElement child = XmlCursor.First(parent, name);
			if (child == null)
				child = (XmlElement)parent.AppendChild(_Document.CreateElement(name));
			return child;
		}
	}
}
