using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using FTM.Shared;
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
        private string factFormatString = string.Empty;
        private bool factOptionsIncludeOnlyPreferred;
        private bool factOptionsIncludeFactLabel = true;
        private bool factOptionsIncludeIn = true;
        private string nameFormat = "G";
        private bool nameWordWrap;
        private bool isCustom;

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
            get { lock (lockObj) { return isCustom || customType != CustomItemTypes.None; } }
            set { lock (lockObj) { isCustom = value; } }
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

        /// <summary>
        /// The fact format string the report writes the fact with ("G", or a pattern such as
        /// "d in p; t"); empty when the fact's format is built from the include options.
        /// </summary>
        public string FactFormatString
        {
            get { lock (lockObj) { return factFormatString; } }
            set { lock (lockObj) { factFormatString = value ?? string.Empty; } }
        }

        public bool FactOptionsIncludeOnlyPreferred
        {
            get { lock (lockObj) { return factOptionsIncludeOnlyPreferred; } }
            set { lock (lockObj) { factOptionsIncludeOnlyPreferred = value; } }
        }

        public bool FactOptionsIncludeFactLabel
        {
            get { lock (lockObj) { return factOptionsIncludeFactLabel; } }
            set { lock (lockObj) { factOptionsIncludeFactLabel = value; } }
        }

        /// <summary>
        /// Whether the place is written after "in".
        /// </summary>
        public bool FactOptionsIncludeIn
        {
            get { lock (lockObj) { return factOptionsIncludeIn; } }
            set { lock (lockObj) { factOptionsIncludeIn = value; } }
        }

        /// <summary>
        /// The name layout chosen ("FML", "LFM", "FL", ...); SetupNameFormatString sets it.
        /// </summary>
        public string NameFormat
        {
            get { lock (lockObj) { return nameFormat; } }
            set { lock (lockObj) { nameFormat = value ?? string.Empty; } }
        }

        public bool NameWordWrap
        {
            get { lock (lockObj) { return nameWordWrap; } }
            set { lock (lockObj) { nameWordWrap = value; } }
        }

        /// <summary>
        /// Sets the name layout from its display text (one of the name layouts of GlobalStrings) and
        /// the surname capitals, and builds the name format string from them. An unknown text is
        /// kept as the layout itself.
        /// </summary>
        public void SetupNameFormatString(string nameFormatText, bool lastNameInCaps)
        {
            string code;
            if (!NameLayouts().TryGetValue(nameFormatText ?? string.Empty, out code))
                code = nameFormatText ?? string.Empty;
            lock (lockObj)
            {
                nameFormat = code;
                nameLastNameInCapps = lastNameInCaps;
                nameFormatString = code;
            }
        }

        private static Dictionary<string, string> NameLayouts()
        {
            var layouts = new Dictionary<string, string>();
            layouts[GlobalStrings.PersonNameFirstMiddleLast] = "FML";
            layouts[GlobalStrings.PersonNameFirstMLast] = "FmL";
            layouts[GlobalStrings.PersonNameLastFirstMiddle] = "LFM";
            layouts[GlobalStrings.PersonNameFirstLast] = "FL";
            layouts[GlobalStrings.PersonNameFMLast] = "fmL";
            layouts[GlobalStrings.PersonNameFLast] = "fL";
            layouts[GlobalStrings.PersonNameLast] = "L";
            layouts[GlobalStrings.PersonNameFirstMiddleSlashLast] = "FM/L";
            layouts[GlobalStrings.PersonNameFirstMSlashLast] = "Fm/L";
            layouts[GlobalStrings.PersonNameLastSlashFirstMiddle] = "L/FM";
            layouts[GlobalStrings.PersonNameFirstSlashLast] = "F/L";
            layouts[GlobalStrings.PersonNameFMSlashLast] = "fm/L";
            layouts[GlobalStrings.PersonNameFSlashLast] = "f/L";
            return layouts;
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
            return GetLabelFormatString(factLabelFormat, factLabelCase);
        }

        /// <summary>
        /// The fact format term that writes a fact's label in the given form and case (empty for
        /// the forms without a label).
        /// </summary>
        public string GetLabelFormatString(FactLabelFormat labelFormat, FactLabelCase labelCase)
        {
            string term;
            switch (labelFormat)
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
            switch (labelCase)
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
                result.factFormatString = factFormatString;
                result.factOptionsIncludeOnlyPreferred = factOptionsIncludeOnlyPreferred;
                result.factOptionsIncludeFactLabel = factOptionsIncludeFactLabel;
                result.factOptionsIncludeIn = factOptionsIncludeIn;
                result.nameFormat = nameFormat;
                result.nameWordWrap = nameWordWrap;
                result.isCustom = isCustom;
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
                sb.AppendFormat("<factFormat>{0}</factFormat>", XmlDocUtil.EncodeXML(factFormatString));
                sb.AppendFormat("<includeOnlyPreferred>{0}</includeOnlyPreferred>", factOptionsIncludeOnlyPreferred);
                sb.AppendFormat("<includeFactLabel>{0}</includeFactLabel>", factOptionsIncludeFactLabel);
                sb.AppendFormat("<includeIn>{0}</includeIn>", factOptionsIncludeIn);
                sb.AppendFormat("<nameLayout>{0}</nameLayout>", XmlDocUtil.EncodeXML(nameFormat));
                sb.AppendFormat("<nameWordWrap>{0}</nameWordWrap>", nameWordWrap);
                sb.AppendFormat("<isCustom>{0}</isCustom>", isCustom);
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
                        case "factFormat": factFormatString = value; break;
                        case "includeOnlyPreferred": factOptionsIncludeOnlyPreferred = bool.Parse(value); break;
                        case "includeFactLabel": factOptionsIncludeFactLabel = bool.Parse(value); break;
                        case "includeIn": factOptionsIncludeIn = bool.Parse(value); break;
                        case "nameLayout": nameFormat = value; break;
                        case "nameWordWrap": nameWordWrap = bool.Parse(value); break;
                        case "isCustom": isCustom = bool.Parse(value); break;
                    }
                }
            }
        }

        #endregion
    }
}
