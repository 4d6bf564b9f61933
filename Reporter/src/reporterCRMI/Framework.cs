using System.Xml;

namespace reporterCRMI
{
	/// <summary>
	/// Opens one XML file of the report centre and hands out the view that fits it: the plug-in
	/// data file, the SQL queries file, the filter-queries file, the plug-in config file or the
	/// scheduled-reports file.
	/// </summary>
	public class Framework
	{
		private XmlDocument _Document;

		public void SetXMLFileName(string fileName)
		{
			_Document = new XmlDocument();
			_Document.Load(fileName);
		}

		public FilterFramework LNSSData
		{
			get { return new FilterFramework(_Document); }
		}

		public FilterFramework SqlQueries
		{
			get { return new FilterFramework(_Document); }
		}

		public FilterQuery LNSSFilterQuery
		{
			get { return new FilterQuery(_Document); }
		}

		public FxTool MainTool
		{
			get { return new FxTool(_Document, null); }
		}

		public ScheduleSettings ScheduleReports
		{
			get { return new ScheduleSettings(_Document); }
		}

		public ScheduleSettings ScheduleSettings
		{
			get { return new ScheduleSettings(_Document); }
		}
	}

	/// <summary>
	/// Walks the child elements of one name, the cursor the XML views share.
	/// </summary>
	internal static class XmlCursor
	{
		public static XmlElement First(XmlNode parent, string name)
		{
			return parent == null ? null : Next(parent.FirstChild, name);
		}

		/// <summary>
		/// The first element called name at or after node.
		/// </summary>
		public static XmlElement Next(XmlNode node, string name)
		{
			while (node != null && !(node is XmlElement && node.Name == name))
				node = node.NextSibling;
			return (XmlElement)node;
		}

		public static XmlElement Find(XmlNode parent, string name, string attribute, string value)
		{
			for (XmlElement e = First(parent, name); e != null; e = Next(e.NextSibling, name))
			{
				if (e.GetAttribute(attribute) == value)
					return e;
			}
			return null;
		}
	}
}
