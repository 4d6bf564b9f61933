using System.Xml;

namespace reporterCRMI
{
	/// <summary>
	/// The plug-in config file: one tool element per default report, with its name,
	/// description, imageIndex, parentId, queryId, reportFile, reportFileSQL and favorite flag.
	/// </summary>
	public class FxTool
	{
		private XmlDocument _Document;
		private XmlElement _Tool;

		public FxTool(XmlDocument document, XmlElement tool)
		{
			_Document = document;
			_Tool = tool;
		}

		public FxTool FindTool(string id)
		{
			XmlElement tool = XmlCursor.Find(_Document.DocumentElement, "tool", "id", id);
			return tool == null ? null : new FxTool(_Document, tool);
		}

		public string GetProperty(string name)
		{
			return _Tool == null ? "" : _Tool.GetAttribute(name);
		}

		public void SetProperty(string name, string value)
		{
			_Tool.SetAttribute(name, value ?? "");
		}

		public void SaveConfig(string fileName)
		{
			_Document.Save(fileName);
		}
	}
}
