// Stand-in for the GEDCOM X model library's conclusion classes (Gx.Conclusion): persons, names,
// genders, facts with their dates and places, and couple relationships.
using System.Collections.Generic;
using System.Linq;
using Gedcomx.Model.Util;
using Gx.Types;

namespace Gx.Conclusion
{
    /// <summary>Base of the model's conclusions (facts, names, genders, persons, relationships).</summary>
    public class Conclusion
    {
        public string Id { get; set; }
        public Common.Attribution Attribution { get; set; }
        public List<Common.Link> Links { get; set; }
        public List<Common.Note> Notes { get; set; }
        public List<Source.SourceReference> Sources { get; set; }
    }

    public class DateInfo
    {
        public string Original { get; set; }
        public List<Common.TextValue> NormalizedExtensions { get; set; }
    }

    public class PlaceReference
    {
        public string Original { get; set; }
    }

    public class Fact : Conclusion
    {
        public string Type { get; set; }
        public FactType KnownType
        {
            get { return XmlQNameEnumUtil.GetEnumValue<FactType>(Type); }
            set { Type = XmlQNameEnumUtil.GetNameValue(value); }
        }
        public DateInfo Date { get; set; }
        public PlaceReference Place { get; set; }
        public string Value { get; set; }

        public Fact SetType(string type) { Type = type; return this; }
        public Fact SetDate(DateInfo date) { Date = date; return this; }
        public Fact SetPlace(PlaceReference place) { Place = place; return this; }
        public Fact SetValue(string value) { Value = value; return this; }
    }

    public class NamePart
    {
        public string Type { get; set; }
        public string Value { get; set; }
    }

    public class NameForm
    {
        public string FullText { get; set; }
        public List<NamePart> Parts { get; set; } = new List<NamePart>();
    }

    public class Name : Conclusion
    {
        public string Type { get; set; }
        public NameType KnownType
        {
            get { return XmlQNameEnumUtil.GetEnumValue<NameType>(Type); }
            set { Type = XmlQNameEnumUtil.GetNameValue(value); }
        }
        public bool Preferred { get; set; }
        public List<NameForm> NameForms { get; set; } = new List<NameForm>();
        /// <summary>The first name form.</summary>
        public NameForm NameForm => NameForms?.FirstOrDefault();
    }

    public class Gender : Conclusion
    {
        public string Type { get; set; }
        public GenderType KnownType
        {
            get { return XmlQNameEnumUtil.GetEnumValue<GenderType>(Type); }
            set { Type = XmlQNameEnumUtil.GetNameValue(value); }
        }
    }

    public class Person : Conclusion
    {
        public Gender Gender { get; set; }
        public List<Name> Names { get; set; }
        public List<Fact> Facts { get; set; }
    }

    public class Relationship : Conclusion
    {
        public string Type { get; set; }
        public RelationshipType KnownType
        {
            get { return XmlQNameEnumUtil.GetEnumValue<RelationshipType>(Type); }
            set { Type = XmlQNameEnumUtil.GetNameValue(value); }
        }
        public Common.ResourceReference Person1 { get; set; }
        public Common.ResourceReference Person2 { get; set; }
        public List<Fact> Facts { get; set; }
    }
}
