using System.Xml;

namespace reporterCRMI
{
	/// <summary>
	/// The plug-in data file (tools, each with a default filter of empty id and the custom
	/// filters made from it) or the SQL queries file (query templates per database type).
	/// </summary>
	public class FilterFramework
	{
		private XmlDocument _Document;
		private XmlElement _Tool;

		public FilterFramework(XmlDocument document)
		{
			_Document = document;
		}

		/// <summary>
		/// Takes a tool id, or a custom filter id: then the tool that holds that filter.
		/// </summary>
		public bool MoveToTool(string id)
		{
			_Tool = XmlCursor.Find(_Document.DocumentElement, "tool", "toolId", id);
			if (_Tool == null)
			{
				XmlElement filter = FindFilterNode(id);
				if (filter != null)
					_Tool = (XmlElement)filter.ParentNode;
			}
			return _Tool != null;
		}

		public string GetParentID()
		{
			return _Tool == null ? "" : _Tool.GetAttribute("toolId");
		}

		public Filter GetDefaultFilter()
		{
			XmlElement filter = XmlCursor.Find(_Tool, "filter", "id", "");
			return filter == null ? null : new Filter(_Document, filter);
		}

		public Filter FindFilter(string id)
		{
			XmlElement filter = FindFilterNode(id);
			return filter == null ? null : new Filter(_Document, filter);
		}

		/// <summary>
		/// Adds to the current tool a copy of its default filter under a fresh id "filterN".
		/// </summary>
		public Filter AddFilter()
		{
			XmlElement filter = (XmlElement)XmlCursor.Find(_Tool, "filter", "id", "").CloneNode(true);
			int n = 1;
			while (FindFilterNode("filter" + n) != null)
				n++;
			filter.SetAttribute("id", "filter" + n);
			_Tool.AppendChild(filter);
			return new Filter(_Document, filter);
		}

		public void RemoveFilter(string id)
		{
			XmlElement filter = FindFilterNode(id);
			if (filter != null)
				filter.ParentNode.RemoveChild(filter);
		}

		public void SaveFilters(string fileName)
		{
			_Document.Save(fileName);
		}

		/// <summary>
		/// The query template for the database type, or null when there is none.
		/// </summary>
		public string GetSqlQuery(string queryId, string databaseType)
		{
			XmlElement query = XmlCursor.Find(_Document.DocumentElement, "query", "id", queryId);
			XmlElement sql = XmlCursor.Find(query, "sql", "type", databaseType);
			return sql == null ? null : sql.InnerText;
		}

		private XmlElement FindFilterNode(string id)
		{
			if (id == null || id.Length == 0)
				return null;
			foreach (XmlElement tool in _Document.DocumentElement.SelectNodes("tool"))
			{
				XmlElement filter = XmlCursor.Find(tool, "filter", "id", id);
				if (filter != null)
					return filter;
			}
			return null;
		}
	}
}
