using System.Xml;

namespace reporterCRMI
{
	/// <summary>
	/// The filter-queries file: the fields a condition row can test, each with its conditions
	/// (TestSQL with $value, ValidationMethod) and, for fixed choices, STATIC_VALUE entries.
	/// </summary>
	public class FilterQuery
	{
		private XmlDocument _Document;
		private XmlElement _Query;
		private XmlElement _Condition;

		public FilterQuery(XmlDocument document)
		{
			_Document = document;
		}

		public string GetFirstQuery()
		{
			_Query = XmlCursor.First(_Document.DocumentElement, "query");
			return NameOf(_Query);
		}

		public string GetNextQuery()
		{
			_Query = _Query == null ? null : XmlCursor.Next(_Query.NextSibling, "query");
			return NameOf(_Query);
		}

		public bool MoveToQuery(string name)
		{
			_Query = XmlCursor.Find(_Document.DocumentElement, "query", "name", name);
			_Condition = null;
			return _Query != null;
		}

		/// <summary>
		/// null when the field has no such property.
		/// </summary>
		public string GetQueryProperty(string name)
		{
			return _Query != null && _Query.HasAttribute(name) ? _Query.GetAttribute(name) : null;
		}

		public string GetFirstCondition()
		{
			_Condition = XmlCursor.First(_Query, "condition");
			return NameOf(_Condition);
		}

		public string GetNextCondition()
		{
			_Condition = _Condition == null ? null : XmlCursor.Next(_Condition.NextSibling, "condition");
			return NameOf(_Condition);
		}

		public bool MoveToCondition(string name)
		{
			_Condition = XmlCursor.Find(_Query, "condition", "name", name);
			return _Condition != null;
		}

		public string GetConditionProperty(string name)
		{
			return _Condition == null ? "" : _Condition.GetAttribute(name);
		}

		private static string NameOf(XmlElement element)
		{
			return element == null ? null : element.GetAttribute("name");
		}
	}
}
