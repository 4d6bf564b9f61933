using System.Xml;

namespace reporterCRMI
{
	/// <summary>
	/// The user-interface strings of one strings file, grouped in modules. A missing string
	/// reads as "".
	/// </summary>
	public class ResStrings
	{
		private XmlDocument _Document = new XmlDocument();
		private XmlElement _Module;

		public ResStrings(string fileName)
		{
			_Document.Load(fileName);
		}

		public void SetModule(string id)
		{
			_Module = XmlCursor.Find(_Document.DocumentElement, "module", "id", id);
		}

		public string GetString(string id)
		{
			XmlElement text = XmlCursor.Find(_Module, "string", "id", id);
			return text == null ? "" : text.InnerText;
		}
	}
}
