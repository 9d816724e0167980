using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Linq;
using System.IO;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
	public class FactServiceAgent : IFactServiceAgent
	{
		Dictionary<string, IFact> _Facts;
		Dictionary<string, EventCategory> _Categories;
		static public readonly string _historicalFactsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), System.Windows.Forms.Application.CompanyName, System.Windows.Forms.Application.ProductName, "HistoricalFacts.xml");
		string _historicalFactsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), System.Windows.Forms.Application.CompanyName);

		System.Xml.Linq.XNamespace _ftmNS = "urn:schemas-fenbera-com/FTM";

		public FactServiceAgent()
		{
			GetHistoricalFacts();
			GetCategories();
		}

		public IEnumerable<IFact> GetHistoricalFacts()
		{
			if (_Facts == null)
			{
				if (!File.Exists(_historicalFactsPath))
				{
					var files = Directory.Exists(_historicalFactsFolder)
						? from f in Directory.EnumerateFiles(_historicalFactsFolder, "HistoricalFacts.xml", SearchOption.AllDirectories) select new FileInfo(f)
						: Enumerable.Empty<FileInfo>();
					FileInfo mostRecent = null;
					foreach (var file in files)
					{
						if (mostRecent == null)
						{
							mostRecent = file;
							continue;
						}
						if (mostRecent.LastWriteTime < file.LastWriteTime)
							mostRecent = file;
					}
					try
					{
						var dirName = Path.GetDirectoryName(_historicalFactsPath);
						if (!Directory.Exists(dirName))
							Directory.CreateDirectory(dirName);
						if (mostRecent != null)
						{
							File.Copy(mostRecent.FullName, _historicalFactsPath);
						}
						else
						{
							var writer = File.CreateText(_historicalFactsPath);
							writer.Write(Data.Properties.Resources.HistoricalFacts);
							writer.Close();
						}
					}
					catch (Exception)
					{
					}
				}
				if (!File.Exists(_historicalFactsPath)) return null;
				var xmlDoc = System.Xml.Linq.XElement.Load(_historicalFactsPath);

				XmlAttributes attrs = new XmlAttributes();
				attrs.XmlRoot = new XmlRootAttribute("fact");
				attrs.XmlRoot.Namespace = _ftmNS.NamespaceName;

				XmlAttributeOverrides xOver = new XmlAttributeOverrides();
				xOver.Add(typeof(tFact), attrs);

				XmlSerializer serializer = new XmlSerializer(typeof(tFact), xOver);
				var allFacts = from n in xmlDoc.Elements(_ftmNS + "facts").Elements(_ftmNS + "fact")
							   select SvcHistoricalFactToClientFact((tHistoricalFact)serializer.Deserialize(n.CreateReader()));

				_Facts = new Dictionary<string, IFact>();
				foreach (var f in allFacts)
					_Facts.Add(((HistoricalFact)f).Title, f);
			}
			return _Facts.Values;
		}

		public IEnumerable<EventCategory> GetCategories()
		{
			if (_Categories == null)
			{
				if (!File.Exists(_historicalFactsPath))
				{
					var writer = File.CreateText(_historicalFactsPath);
					writer.Write(Data.Properties.Resources.HistoricalFacts);
					writer.Close();
				}

				XmlAttributes attrs = new XmlAttributes();
				attrs.XmlRoot = new XmlRootAttribute("category");
				attrs.XmlRoot.Namespace = _ftmNS.NamespaceName;

				XmlAttributeOverrides xOver = new XmlAttributeOverrides();
				xOver.Add(typeof(EventCategory), attrs);

				XmlSerializer serializer = new XmlSerializer(typeof(EventCategory), xOver);
				var allCategories = from c in System.Xml.Linq.XElement.Load(_historicalFactsPath).Element(_ftmNS + "categories").Elements(_ftmNS + "category")
									select (EventCategory)serializer.Deserialize(c.CreateReader());

				_Categories = new Dictionary<string, EventCategory>();
				foreach (var c in allCategories)
					_Categories.Add(c.title, c);
			}
			return _Categories.Values;
		}

		public void RevertToDefaultEventsAndCategories()
		{
			if (File.Exists(_historicalFactsPath))
				File.Delete(_historicalFactsPath);
		}

		public void AddCategory(EventCategory category)
		{
			category.userEdited = true;
			_Categories.Add(category.title, category);
		}
		public void DeleteCategory(string title)
		{
			_Categories.Remove(title);
		}
		public void EditCategory(string title, EventCategory category)
		{
			_Categories.Remove(title);
			category.userEdited = true;
			_Categories.Add(category.title, category);
		}

		public void AddEvent(HistoricalFact historicalEvent)
		{
			historicalEvent.UserEdited = true;
			_Facts.Add(historicalEvent.Title, historicalEvent);
		}
		public void DeleteEvent(string title)
		{
			_Facts.Remove(title);
		}
		public void EditEvent(string title, HistoricalFact updatedFact)
		{
			_Facts.Remove(title);
			updatedFact.UserEdited = true;
			_Facts.Add(updatedFact.Title, updatedFact);
		}

		public void SaveDocument()
		{
			XmlAttributes attrs = new XmlAttributes();
			attrs.XmlRoot = new XmlRootAttribute("fact");
			attrs.XmlRoot.Namespace = _ftmNS.NamespaceName;

			var eventAttr = new XmlAttributeOverrides();
			eventAttr.Add(typeof(tFact), attrs);

			XmlSerializer serializer = new XmlSerializer(typeof(tFact), eventAttr);
			var xmlDoc = System.Xml.Linq.XElement.Load(_historicalFactsPath);
			var factsElement = xmlDoc.Element(_ftmNS + "facts");
			factsElement.RemoveNodes();
			var builder = new System.Text.StringBuilder();
			XmlWriter writer = XmlWriter.Create(builder);

			foreach (var hf in _Facts.Values)
			{
				builder = new System.Text.StringBuilder();
				writer = XmlWriter.Create(builder);
				serializer.Serialize(writer, SvcClientFactToSvcHistoricalFact(hf as HistoricalFact));

				XmlDocument doc = new XmlDocument();
				doc.LoadXml(builder.ToString());
				XmlNodeList factNodeList = doc.GetElementsByTagName("fact");
				factsElement.Add(System.Xml.Linq.XElement.Parse(factNodeList[0].OuterXml));
			}

			attrs = new XmlAttributes();
			attrs.XmlRoot = new XmlRootAttribute("category");
			attrs.XmlRoot.Namespace = _ftmNS.NamespaceName;

			XmlAttributeOverrides catAttrs = new XmlAttributeOverrides();
			catAttrs.Add(typeof(EventCategory), attrs);

			serializer = new XmlSerializer(typeof(EventCategory), catAttrs);
			var categoriesElement = xmlDoc.Element(_ftmNS + "categories");
			categoriesElement.RemoveNodes();
			builder = new System.Text.StringBuilder();
			writer = XmlWriter.Create(builder);
			foreach (var cat in _Categories.Values)
			{
				builder = new System.Text.StringBuilder();
				writer = XmlWriter.Create(builder);
				serializer.Serialize(writer, cat);

				XmlDocument doc = new XmlDocument();
				doc.LoadXml(builder.ToString());
				XmlNodeList catNodeList = doc.GetElementsByTagName("category");
				categoriesElement.Add(System.Xml.Linq.XElement.Parse(catNodeList[0].OuterXml));
			}

			xmlDoc.Save(_historicalFactsPath);
		}

		#region Translations

		public IFact SvcHistoricalFactToClientFact(tHistoricalFact fact)
		{
			StringBuilder builder = new StringBuilder();
			foreach (string cat in fact.category)
				builder.AppendFormat("{0}, ", cat.Trim());
			return new HistoricalFact(builder.ToString().Trim(' ', ','), fact.title, SvcAnyToClientText(fact.text), SvcDateToClientDate(fact.date), SvcPlaceToClientPlace(fact.place)) { UserEdited = fact.userEdited };
		}
		private tHistoricalFact SvcClientFactToSvcHistoricalFact(HistoricalFact hf)
		{
			var newFact = new tHistoricalFact();
			newFact.userEdited = hf.UserEdited;
			var newDate = new tDate();
			var fDate = hf.Date;
			if (fDate is IRange<Date>)
			{
				IRange<Date> range = (IRange<Date>)fDate;
				newDate.enc1 = Date.Encode(range.Begin).Value;
				newDate.enc1Specified = true;
				newDate.enc2 = Date.Encode(range.End).Value;
				newDate.enc2Specified = true;
			}
			else
			{
				var encoded = Date.Encode((Date)fDate);
				newDate.enc1 = encoded.GetValueOrDefault();
				newDate.enc1Specified = encoded.HasValue;
				var dt = new tDateText();
				dt.Value = fDate?.ToString();
				newDate.text = encoded.HasValue || fDate == null ? null : dt;
			}
			newFact.date = newDate;
			if (hf.Place != null)
			{
				var pn = new tPlaceName();
				pn.text = hf.Place.Name.EncodePlaceName();
				var p = new tPlace();
				p.name = pn;
				newFact.place = p;
			}
			newFact.date = newDate;
			newFact.text = hf.Text;
			newFact.category = hf.Category.Split(',');
			newFact.title = hf.Title;
			return newFact;
		}

		IText SvcAnyToClientText(object any)
		{
			if (any is System.Xml.XmlNode[])
			{
				StringBuilder builder = new StringBuilder();
				foreach (var node in (System.Xml.XmlNode[])any)
					builder.Append(node.OuterXml);
				return new Text(builder.ToString());
			}
			else
				return new Text((string)any);
		}

		IDate SvcDateToClientDate(tDate date)
		{
			if (date == null) return null;
			IDate fDate = null;
			if (date.enc1Specified)
			{
				fDate = Date.CreateInstance((uint?)date.enc1, date.enc2Specified ? (uint?)date.enc2 : null);
			}
			else
			{
				if (date.text != null && date.text.Value != null)
				{
					try
					{
						fDate = new DateAuthority().ParseDate(date.text.Value);
					}
					catch (DateParseException)
					{
						fDate = Date.CreateInstance(date.text.Value); // encoding us unknown but we want to catch the string value.
					}
				}
			}
			return fDate;
		}

		IPlace SvcPlaceToClientPlace(tPlace place)
		{
			if (place == null || string.IsNullOrEmpty(place.name.text)) return null;
			return new Place { Name = place.name.text.DecodePlaceName() };
		}

		#endregion

		static int GetGeoLevel(IPlaceName placeName)
		{
			int level = -1;
			if (!string.IsNullOrEmpty(placeName.Country))
				level = 0;
			if (!string.IsNullOrEmpty(placeName.Geo1))
				level = 1;
			if (!string.IsNullOrEmpty(placeName.Geo2))
				level = 2;
			if (!string.IsNullOrEmpty(placeName.Geo3))
				level = 3;
			return level;
		}
		public static bool IsEventRelevant(List<IPlaceName> places, EventCategory category)
		{
			#region Place Names in Living People
			List<IPlaceName> lookupPlaces = places.Distinct().Select(pn => pn.RemoveModifiers()).ToList();
			#endregion
			#region Places for Historical Events
			List<IPlaceName> matchPlaces = new List<IPlaceName>();
			if (category.placeNameStrings != null)
				matchPlaces.AddRange(category.placeNameStrings.Select(pn => pn.DecodePlaceName()));

			#endregion
			foreach (var hfPlace in matchPlaces)
			{
				switch (GetGeoLevel(hfPlace))
				{
					case 0:
						foreach (var indPlace in lookupPlaces)
						{
							if (indPlace.Country == hfPlace.Country)
							{
								return true;
							}
						}
						break;
					case 1:
						foreach (var indPlace in lookupPlaces)
						{
							var geo1 = indPlace.Geo1;
							if (string.IsNullOrEmpty(geo1) || geo1 == hfPlace.Geo1)
							{
								if (indPlace.Country == hfPlace.Country)
								{
									return true;
								}
							}
						}
						break;
					case 2:
						foreach (var indPlace in lookupPlaces)
						{
							var geo1 = indPlace.Geo1;
							var geo2 = indPlace.Geo2;
							if (string.IsNullOrEmpty(geo2) || geo2 == hfPlace.Geo2)
							{
								if (geo1 == null || geo1 == hfPlace.Geo1)
								{
									if (indPlace.Country == hfPlace.Country)
									{
										return true;
									}
								}
							}
						}
						break;
					case 3:
						foreach (var indPlace in lookupPlaces)
						{
							var geo1 = indPlace.Geo1;
							var geo2 = indPlace.Geo2;
							var geo3 = indPlace.Geo3;
							if (geo3 == null || geo3 == hfPlace.Geo3)
							{
								if (geo2 == null || geo2 == hfPlace.Geo2)
								{
									if (geo1 == null || geo1 == hfPlace.Geo1)
									{
										if (indPlace.Country == hfPlace.Country)
										{
											return true;
										}
									}
								}
							}
						}
						break;
				}
			}
			return false;
		}
	}

	#region Data Definition Classes
	[System.Xml.Serialization.XmlInclude(typeof(tHistoricalFact))]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:schemas-fenbera-com/FTM")]
	public class tFact
	{
		private tFactType typeField;
		private object textField;
		private tDate dateField;
		private tPlace placeField;
		private string idField;

		public tFactType type
		{
			get { return this.typeField; }
			set { this.typeField = value; }
		}

		public object text
		{
			get { return this.textField; }
			set { this.textField = value; }
		}

		public tDate date
		{
			get { return this.dateField; }
			set { this.dateField = value; }
		}

		public tPlace place
		{
			get { return this.placeField; }
			set { this.placeField = value; }
		}

		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "ID")]
		public string id
		{
			get { return this.idField; }
			set { this.idField = value; }
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:schemas-fenbera-com/FTM")]
	public class tFactType
	{
		private string titleField;
		private string shortField;
		private string abbrevField;
		private int idField;
		private bool idFieldSpecified;
		private tFactTypeName nameField;
		private bool nameFieldSpecified;
		public string title
		{
			get { return this.titleField; }
			set { this.titleField = value; }
		}

		public string @short
		{
			get { return this.shortField; }
			set { this.shortField = value; }
		}

		public string abbrev
		{
			get { return this.abbrevField; }
			set { this.abbrevField = value; }
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public int id
		{
			get { return this.idField; }
			set { this.idField = value; }
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool idSpecified
		{
			get { return this.idFieldSpecified; }
			set { this.idFieldSpecified = value; }
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public tFactTypeName name
		{
			get { return this.nameField; }
			set { this.nameField = value; }
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool nameSpecified
		{
			get { return this.nameFieldSpecified; }
			set { this.nameFieldSpecified = value; }
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:schemas-fenbera-com/FTM")]
	public class tPlaceName
	{
		private string textField;
		private string countryField;
		private string geo1Field;
		private string geo2Field;
		private string geo3Field;
		private string geo4Field;
		private string codeField;
		private string latitudeField;
		private string longitudeField;
		public string text
		{
			get { return this.textField; }
			set { this.textField = value; }
		}

		public string country
		{
			get { return this.countryField; }
			set { this.countryField = value; }
		}

		public string geo1
		{
			get { return this.geo1Field; }
			set { this.geo1Field = value; }
		}

		public string geo2
		{
			get { return this.geo2Field; }
			set { this.geo2Field = value; }
		}

		public string geo3
		{
			get { return this.geo3Field; }
			set { this.geo3Field = value; }
		}

		public string geo4
		{
			get { return this.geo4Field; }
			set { this.geo4Field = value; }
		}

		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "token")]
		public string code
		{
			get { return this.codeField; }
			set { this.codeField = value; }
		}

		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
		public string latitude
		{
			get { return this.latitudeField; }
			set { this.latitudeField = value; }
		}

		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
		public string longitude
		{
			get { return this.longitudeField; }
			set { this.longitudeField = value; }
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:schemas-fenbera-com/FTM")]
	public class tPlace
	{
		private tPlaceName nameField;
		private tFact[] factField;

		private string idField;

		private string xrefField;

		public tPlaceName name
		{
			get { return this.nameField; }
			set { this.nameField = value; }
		}

		[System.Xml.Serialization.XmlElementAttribute("fact")]
		public tFact[] fact
		{
			get { return this.factField; }
			set { this.factField = value; }
		}

		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "ID")]
		public string id
		{
			get { return this.idField; }
			set { this.idField = value; }
		}

		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "IDREF")]
		public string xref
		{
			get { return this.xrefField; }
			set { this.xrefField = value; }
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:schemas-fenbera-com/FTM")]
	public class tDate
	{
		private tDateText textField;
		private uint enc1Field;
		private bool enc1FieldSpecified;
		private uint enc2Field;
		private bool enc2FieldSpecified;

		public tDateText text
		{
			get { return this.textField; }
			set { this.textField = value; }
		}

		public uint enc1
		{
			get { return this.enc1Field; }
			set { this.enc1Field = value; }
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool enc1Specified
		{
			get { return this.enc1FieldSpecified; }
			set { this.enc1FieldSpecified = value; }
		}

		public uint enc2
		{
			get { return this.enc2Field; }
			set { this.enc2Field = value; }
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool enc2Specified
		{
			get { return this.enc2FieldSpecified; }
			set { this.enc2FieldSpecified = value; }
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
	public class tDateText
	{

		private tDateTextCalendar calendarField;

		private string valueField;

		public tDateText()
		{
			this.calendarField = tDateTextCalendar.Gregorian;
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(tDateTextCalendar.Gregorian)]
		public tDateTextCalendar calendar
		{
			get { return this.calendarField; }
			set { this.calendarField = value; }
		}

		[System.Xml.Serialization.XmlTextAttribute()]
		public string Value
		{
			get { return this.valueField; }
			set { this.valueField = value; }
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:schemas-fenbera-com/FTM")]
	public class tHistoricalFact : tFact
	{

		private string[] categoryField;

		private string titleField;
		[System.Xml.Serialization.XmlElementAttribute("category")]
		public string[] category
		{
			get { return this.categoryField; }
			set { this.categoryField = value; }
		}

		public string title
		{
			get { return this.titleField; }
			set { this.titleField = value; }
		}

		public bool userEdited { get; set; }
	}
	#endregion

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:schemas-fenbera-com/FTM")]
	public class EventCategory : IComparable
	{

		private string[] _placeNameStrings;

		private string _title;

		public string title
		{
			get { return this._title; }
			set { this._title = value; }
		}


		public bool userEdited { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("placeName")]
		public string[] placeNameStrings
		{
			get { return this._placeNameStrings; }
			set { this._placeNameStrings = value; }
		}
		public override string ToString()
		{
			return title;
		}
		public int CompareTo(Object obj)
		{
			return string.Compare(ToString(), obj.ToString());
		}
	}

	#region Sorters
	public class FactTextComparer : IComparer<IFact>
	{
		TextComparer _textComparer;

		public FactTextComparer() : this(false)
		{

		}

		public FactTextComparer(bool reverse)
		{
			_textComparer = new TextComparer(reverse);
		}

		public int Compare(IFact x, IFact y)
		{
			return _textComparer.Compare(x == null ? null : x.Text, y == null ? null : y.Text);
		}
	}
	public class FactTypeComparer : IComparer<IFact>
	{
		TextComparer _textComparer;

		public FactTypeComparer() : this(false)
		{

		}

		public FactTypeComparer(bool reverse)
		{
			_textComparer = new TextComparer(reverse);
		}

		public int Compare(IFact x, IFact y)
		{
			string typeX = (string)(x == null ? null : x.Type?.ToString());
			string typeY = (string)(y == null ? null : y.Type?.ToString());
			return _textComparer.Compare(typeX, typeY);
		}
	} 
	#endregion
}
