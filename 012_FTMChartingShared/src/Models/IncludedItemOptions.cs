using System;
using System.Globalization;
using System.Text;
using System.Xml;
using FTM.Shared.XmlUtil;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// The built-in (non-fact) items a custom report or chart box can list.
    /// </summary>
    public enum CustomItemTypes
    {
        None,
        AgeAtBirthOfFirstChild,
        AgeAtBirthOfLastChild,
        AgeAtDeath,
        AgeAtFirstChild,
        AgeAtFirstMarriage,
        AgeAtLastChild,
        AgeAtMarriage,
        AgeBirthFirstChild,
        AgeBirthLastChild,
        AgeFirstMarried,
        BlankLine,
        Children,
        ChildrenObject,
        CustomObject,
        DatesObject,
        Divider,
        Father,
        FatherName,
        FatherNameOnly,
        FathersName,
        IncAgeAtBirthOfFirstChild,
        IncAgeAtBirthOfLastChild,
        IncAgeAtDeath,
        IncAgeAtFirstMarriage,
        IncFatherName,
        IncMotherName,
        IncNumberOfChildren,
        IncSpouseName,
        IncSpousesParentsNames,
        LDSFactType,
        LDSOrdinanceStatus,
        LifeSpan,
        Literal,
        Mother,
        MotherName,
        MotherNameOnly,
        MothersName,
        NameObject,
        NameOfSpousesParents,
        NumberOfChildren,
        ParentsObject,
        PedigreeCustomObject,
        PedigreeSimpleObject,
        SpouseName,
        SpouseNameOnly,
        SpouseParents,
        Spouses,
        SpousesName,
        SpousesObject,
        SpousesParentsNames,
        ctCustomChildRelationship,
        ctCustomFact,
        ctCustomSpouseRelationship,
        ctLocation,
        ctNote,
        ctPicture
    }

    /// <summary>
    /// The custom item that stands for "a custom fact" in the default item lists.
    /// </summary>
    public static class CustomFactTypeID
    {
        public const CustomItemTypes Custom = CustomItemTypes.CustomObject;
    }

    /// <summary>
    /// How one fact type (or one custom item) is written in a report: which parts of the fact, the
    /// label's form and case, and for names the name format. Persisted as an IncludedItem node by
    /// GetXML and read back by Set.
    /// </summary>
    [Serializable]
    public class IncludedItemOptions : ICloneable
    {
        private readonly object lockObj = new object();

        private FactTypeID factTypeID = FactTypeID.Name;
        private CustomItemTypes customType = CustomItemTypes.None;
        private string nameFormatString = "G";
        private bool nameUseMarriedNames;
        private bool nameUseAKA;
        private bool nameLastNameInCapps;
        private bool nameIncludeTitle;
        private bool factOptionsIncludeDate = true;
        private bool factOptionsIncludePlace = true;
        private bool factOptionsIncludeDescription = true;
        private FactLabelFormat factLabelFormat = FactLabelFormat.FullLabel;
        private FactLabelCase factLabelCase = FactLabelCase.Uppercase;

        public IncludedItemOptions()
        {
        }

        public IncludedItemOptions(FactTypeID factTypeID)
        {
            this.factTypeID = factTypeID;
        }

        public IncludedItemOptions(CustomItemTypes customType)
        {
            this.customType = customType;
        }

        #region Properties

        public FactTypeID FactTypeID
        {
            get { lock (lockObj) { return factTypeID; } }
            set { lock (lockObj) { factTypeID = value; } }
        }

        public CustomItemTypes CustomType
        {
            get { lock (lockObj) { return customType; } }
            set { lock (lockObj) { customType = value; } }
        }

        /// <summary>
        /// A custom item is one that is not a fact of the tree (ages, parents' names, ...).
        /// </summary>
        public bool IsCustom
        {
            get { lock (lockObj) { return customType != CustomItemTypes.None; } }
        }

        public string NameFormatString
        {
            get { lock (lockObj) { return nameFormatString; } }
            set { lock (lockObj) { nameFormatString = value ?? string.Empty; } }
        }

        public bool NameUseMarriedNames
        {
            get { lock (lockObj) { return nameUseMarriedNames; } }
            set { lock (lockObj) { nameUseMarriedNames = value; } }
        }

        public bool NameUseAKA
        {
            get { lock (lockObj) { return nameUseAKA; } }
            set { lock (lockObj) { nameUseAKA = value; } }
        }

        public bool NameLastNameInCapps
        {
            get { lock (lockObj) { return nameLastNameInCapps; } }
            set { lock (lockObj) { nameLastNameInCapps = value; } }
        }

        public bool NameIncludeTitle
        {
            get { lock (lockObj) { return nameIncludeTitle; } }
            set { lock (lockObj) { nameIncludeTitle = value; } }
        }

        public bool FactOptionsIncludeDate
        {
            get { lock (lockObj) { return factOptionsIncludeDate; } }
            set { lock (lockObj) { factOptionsIncludeDate = value; } }
        }

        public bool FactOptionsIncludePlace
        {
            get { lock (lockObj) { return factOptionsIncludePlace; } }
            set { lock (lockObj) { factOptionsIncludePlace = value; } }
        }

        public bool FactOptionsIncludeDescription
        {
            get { lock (lockObj) { return factOptionsIncludeDescription; } }
            set { lock (lockObj) { factOptionsIncludeDescription = value; } }
        }

        public FactLabelFormat FactLabelFormat
        {
            get { lock (lockObj) { return factLabelFormat; } }
            set { lock (lockObj) { factLabelFormat = value; } }
        }

        public FactLabelCase FactLabelCase
        {
            get { lock (lockObj) { return factLabelCase; } }
            set { lock (lockObj) { factLabelCase = value; } }
        }

        #endregion

        #region Formatting

        /// <summary>
        /// The FactFormatInfo format for a fact: the label in the chosen form and case, then the
        /// parts of the fact the options include, separated by commas. Literal text is quoted.
        /// </summary>
        public string GenerateFormatString(IFact fact)
        {
            lock (lockObj)
            {
                StringBuilder sb = new StringBuilder();
                string label = LabelTerm();
                if (label.Length > 0)
                {
                    sb.Append(label);
                    sb.Append(factLabelFormat == FactLabelFormat.ColonAfterLabel ? "': '" : "' '");
                }
                bool first = true;
                if (factOptionsIncludeDate)
                {
                    sb.Append(FactFormatInfo.Date);
                    first = false;
                }
                if (factOptionsIncludePlace)
                {
                    if (!first) sb.Append("', '");
                    sb.Append(FactFormatInfo.Place);
                    first = false;
                }
                if (factOptionsIncludeDescription)
                {
                    if (!first) sb.Append("', '");
                    sb.Append(FactFormatInfo.Text);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// The format for a name fact is the name format the options hold.
        /// </summary>
        public string GenerateFormatString(IPersonName name)
        {
            return NameFormatString;
        }

        private string LabelTerm()
        {
            string term;
            switch (factLabelFormat)
            {
                case FactLabelFormat.ShortLabel:
                    term = FactFormatInfo.ShortLabel;
                    break;
                case FactLabelFormat.AbbreviatedLabel:
                    term = FactFormatInfo.AbbreviatedLabel;
                    break;
                case FactLabelFormat.NoLabelsWithComma:
                case FactLabelFormat.WhenNoLabelSpecified:
                case FactLabelFormat.Date:
                    return string.Empty;
                default:
                    term = FactFormatInfo.FullLabel;
                    break;
            }
            switch (factLabelCase)
            {
                case FactLabelCase.Uppercase:
                case FactLabelCase.UpperCase:
                    return term.ToUpperInvariant();
                case FactLabelCase.LowerCase:
                    return term;
                default:
                    return "L" + term.Substring(1);
            }
        }

        #endregion

        #region Copying and persistence

        public object Clone()
        {
            IncludedItemOptions result = new IncludedItemOptions();
            lock (lockObj)
            {
                result.factTypeID = factTypeID;
                result.customType = customType;
                result.nameFormatString = nameFormatString;
                result.nameUseMarriedNames = nameUseMarriedNames;
                result.nameUseAKA = nameUseAKA;
                result.nameLastNameInCapps = nameLastNameInCapps;
                result.nameIncludeTitle = nameIncludeTitle;
                result.factOptionsIncludeDate = factOptionsIncludeDate;
                result.factOptionsIncludePlace = factOptionsIncludePlace;
                result.factOptionsIncludeDescription = factOptionsIncludeDescription;
                result.factLabelFormat = factLabelFormat;
                result.factLabelCase = factLabelCase;
            }
            return result;
        }

        public string GetXML()
        {
            StringBuilder sb = new StringBuilder("<IncludedItem>");
            lock (lockObj)
            {
                sb.AppendFormat("<factTypeID>{0}</factTypeID>", ((int)factTypeID).ToString(CultureInfo.InvariantCulture));
                sb.AppendFormat("<customType>{0}</customType>", customType);
                sb.AppendFormat("<nameFormat>{0}</nameFormat>", XmlDocUtil.EncodeXML(nameFormatString));
                sb.AppendFormat("<nameUseMarriedNames>{0}</nameUseMarriedNames>", nameUseMarriedNames);
                sb.AppendFormat("<nameUseAKA>{0}</nameUseAKA>", nameUseAKA);
                sb.AppendFormat("<nameLastNameInCaps>{0}</nameLastNameInCaps>", nameLastNameInCapps);
                sb.AppendFormat("<nameIncludeTitle>{0}</nameIncludeTitle>", nameIncludeTitle);
                sb.AppendFormat("<includeDate>{0}</includeDate>", factOptionsIncludeDate);
                sb.AppendFormat("<includePlace>{0}</includePlace>", factOptionsIncludePlace);
                sb.AppendFormat("<includeDescription>{0}</includeDescription>", factOptionsIncludeDescription);
                sb.AppendFormat("<labelFormat>{0}</labelFormat>", factLabelFormat);
                sb.AppendFormat("<labelCase>{0}</labelCase>", factLabelCase);
            }
            sb.Append("</IncludedItem>");
            return sb.ToString();
        }

        /// <summary>
        /// Reads the values GetXML wrote from an IncludedItem node; missing children keep their value.
        /// </summary>
        public void Set(XmlNode node)
        {
            lock (lockObj)
            {
                foreach (XmlNode child in node.ChildNodes)
                {
                    string value = XmlDocUtil.DecodeXML(child.InnerText);
                    switch (child.Name)
                    {
                        case "factTypeID": factTypeID = int.Parse(value, CultureInfo.InvariantCulture); break;
                        case "customType": customType = (CustomItemTypes)Enum.Parse(typeof(CustomItemTypes), value); break;
                        case "nameFormat": nameFormatString = value; break;
                        case "nameUseMarriedNames": nameUseMarriedNames = bool.Parse(value); break;
                        case "nameUseAKA": nameUseAKA = bool.Parse(value); break;
                        case "nameLastNameInCaps": nameLastNameInCapps = bool.Parse(value); break;
                        case "nameIncludeTitle": nameIncludeTitle = bool.Parse(value); break;
                        case "includeDate": factOptionsIncludeDate = bool.Parse(value); break;
                        case "includePlace": factOptionsIncludePlace = bool.Parse(value); break;
                        case "includeDescription": factOptionsIncludeDescription = bool.Parse(value); break;
                        case "labelFormat": factLabelFormat = (FactLabelFormat)Enum.Parse(typeof(FactLabelFormat), value); break;
                        case "labelCase": factLabelCase = (FactLabelCase)Enum.Parse(typeof(FactLabelCase), value); break;
                    }
                }
            }
        }

        #endregion
    }
}
