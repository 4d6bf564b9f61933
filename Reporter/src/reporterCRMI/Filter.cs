using System.Xml;

namespace reporterCRMI
{
	/// <summary>
	/// One report filter of the data file: its own properties, its tabs (tabGeneral, tabPeriod)
	/// and the condition rows of tabGeneral. A missing property reads as "".
	/// </summary>
	public class Filter
	{
		private XmlDocument _Document;
		private XmlElement _Node;
		private string _Tab = "";
		private XmlElement _Query;

		public Filter(XmlDocument document, XmlElement node)
		{
			_Document = document;
			_Node = node;
		}

		public void SelectTab(string name)
		{
			_Tab = name;
		}

		public string GetProperty(string name)
		{
			return GetProperty(name, false);
		}

		public string GetProperty(string name, bool inTab)
		{
			XmlElement node = inTab ? GetTab(_Tab, false) : _Node;
			return node == null ? "" : node.GetAttribute(name);
		}

		public void SetProperty(string name, bool inTab, string value)
		{
			(inTab ? GetTab(_Tab, true) : _Node).SetAttribute(name, value ?? "");
		}

		public string GetParentProperty(string name)
		{
			XmlElement parent = _Node == null ? null : _Node.ParentNode as XmlElement;
			return parent == null ? "" : parent.GetAttribute(name);
		}

		public bool MoveFirstQuery()
		{
			_Query = XmlCursor.First(GetTab("tabGeneral", false), "query");
			return _Query != null;
		}

		public bool MoveNextQuery()
		{
			_Query = _Query == null ? null : XmlCursor.Next(_Query.NextSibling, "query");
			return _Query != null;
		}

		/// <summary>
		/// A null name gives the row's value.
		/// </summary>
		public string GetQueryProperty(string name)
		{
			if (_Query == null)
				return "";
			return name == null ? _Query.InnerText : _Query.GetAttribute(name);
		}

		public void SetQueryProperty(string name, string value)
		{
			_Query.SetAttribute(name, value ?? "");
		}

		/// <summary>
		/// Appends a condition row holding value to tabGeneral and moves onto it.
		/// </summary>
		public void AddQuery(string value)
		{
			_Query = _Document.CreateElement("query");
			_Query.InnerText = value ?? "";
			GetTab("tabGeneral", true).AppendChild(_Query);
		}

		public void ClearQueries()
		{
			while (MoveFirstQuery())
				_Query.ParentNode.RemoveChild(_Query);
		}

		public void SaveFilters(string fileName)
		{
			_Document.Save(fileName);
		}

		private XmlElement GetTab(string name, bool create)
		{
			XmlElement tab = XmlCursor.Find(_Node, "tab", "id", name);
			if (tab == null && create)
			{
				tab = _Document.CreateElement("tab");
				tab.SetAttribute("id", name);
				_Node.AppendChild(tab);
			}
			return tab;
		}
	}
}
