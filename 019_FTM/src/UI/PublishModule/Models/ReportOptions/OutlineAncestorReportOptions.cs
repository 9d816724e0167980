/*
 * Report options for the outline ancestor report: the generation count and numbering, indentation,
 * spacing, which relatives and facts to show, and the starting ancestor. Each value sits behind a
 * setter that locks lockObject. GetXml appends the values as elements after the base XML, writing
 * a space indent as the marker "[SP]", and Set(string) reads them back. In Set(string), a missing
 * startingGenerationNumber, includeSpouses, includeChildren, includeBirthDeath or indentCharacter
 * element resets that value to a fixed fallback, while other missing elements keep the current
 * value. Clone copies through Set(BaseReportOptions), which shares AncestorList by reference.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using FTM.Charting.Shared.Models;
using FTM.Shared.XmlUtil;
using TaldaTor.Shared.Interfaces;


namespace FTM.UI.PublishModule.Models.ReportOptions
{
    public sealed class OutlineAncestorReportOptions : BaseReportOptions
    {
        private int _startingGenerationNumber = 1; // default to 1
        /// <summary>
        /// Text used for indentation. A single space is stored as "[SP]" in XML.
        /// </summary>
        private string _indentCharacter = ".";   // default
        private int _numGenerations = 99; // default
        private bool _includeGenNumber = true; // default
        private bool _includeSpouses = true; // default
        /// <summary>
        /// False by field default, yet Set(string) turns it on when the includeChildren element is
        /// absent.
        /// </summary>
        private bool _includeChildren;
        /// <summary>
        /// Also false by field default and also turned on by Set(string) when includeBirthDeath is
        /// absent.
        /// </summary>
        private bool _includeBirthDeathInfo;
        private int _numCharsPerIndent = 3; // default
        /// <summary>
        /// Starts at 0 blank lines and round-trips through numBlankLinesBetweenInd.
        /// </summary>
        private int _numBlankLinesBetweenInd;
        /// <summary>
        /// Never written to XML; only Set(BaseReportOptions) copies it, and it does so by
        /// reference.
        /// </summary>
        private List<IPerson> _ancestorList;
        /// <summary>
        /// Null until set. It is written to XML through its ToString text and read back as an int
        /// converted to PersonID.
        /// </summary>
        private PersonID _ancestorID = null;

        public OutlineAncestorReportOptions()
        {
            chartReportType = ChartReportType.OutlineAncestor;
            fontOptions.RemoveSourceOptionsForReports();
            fontOptions.RemoveTimelineOptionsForReports();
        }

        public override void InitItemsToInclude()
        { 
            // Base defaults come first, then all four note kinds are turned off, so these settings
            // override whatever the base call chose.
            base.InitItemsToInclude();
            itemsToIncludeOptions.NotesFactInclude = false;
            itemsToIncludeOptions.NotesPersonInclude = false;
            itemsToIncludeOptions.NotesPrivateInclude = false;
            itemsToIncludeOptions.NotesResearchInclude = false;
        }

        public override string GetXml()
        {
            string xml;
            lock (lockObject)
            {
                xml = base.GetXml();
                // The first block goes in before reportOptionsEndTag. The indentCharacter element
                // is added by a second insert at the tag's new position, so it follows this block.
                xml = xml.Insert(xml.IndexOf(reportOptionsEndTag), "<numGenerations>" + NumGenerations +
                    "</numGenerations><includeGenNumber>" + _includeGenNumber + "</includeGenNumber><numCharsPerIndent>" + _numCharsPerIndent + "</numCharsPerIndent><numBlankLinesBetweenInd>" + _numBlankLinesBetweenInd + "</numBlankLinesBetweenInd><startingGenerationNumber>" +
                    StartingGenerationNumber +
                    "</startingGenerationNumber><includeSpouses>" +  IncludeSpouses +  
                    "</includeSpouses><includeChildren>" + IncludeChildren + 
                    "</includeChildren><includeBirthDeath>" + IncludeBirthDeathInfo + 
                    "</includeBirthDeath><ancestorPersonID>" + AncestorID + "</ancestorPersonID>");
                // A lone space becomes "[SP]" so the element keeps visible text. Any other indent
                // text goes through XmlDocUtil.EncodeXML, and Set(string) reverses both steps.
                string escapedIndentCharacter = _indentCharacter.Equals(" ") ? "[SP]" : XmlDocUtil.EncodeXML(_indentCharacter);

                xml = xml.Insert(xml.IndexOf(reportOptionsEndTag), "<indentCharacter>" + escapedIndentCharacter + "</indentCharacter>");
            }
            return xml;
        }

        public override void Set(BaseReportOptions source)
        {
            if (source == null)
            {
                return;
            }

            lock (lockObject)
            {
                // Copies the base part first. For an outline source, every value is then copied,
                // with AncestorList shared rather than duplicated.
                base.Set(source);
                if (source is OutlineAncestorReportOptions)
                {
                    OutlineAncestorReportOptions outlineAncestorReportOptions = source as OutlineAncestorReportOptions;
                    NumGenerations = outlineAncestorReportOptions.NumGenerations;
                    IncludeGenNumber = outlineAncestorReportOptions.IncludeGenNumber;
                    IndentCharacter = outlineAncestorReportOptions.IndentCharacter;
                    StartingGenerationNumber = outlineAncestorReportOptions.StartingGenerationNumber;
                    IncludeSpouses = outlineAncestorReportOptions.IncludeSpouses;
                    IncludeChildren = outlineAncestorReportOptions.IncludeChildren;
                    IncludeBirthDeathInfo = outlineAncestorReportOptions.IncludeBirthDeathInfo;
                    // These two are written to the fields directly; the other values go through
                    // the setters, which retake the lock this thread already holds.
                    _numCharsPerIndent = outlineAncestorReportOptions._numCharsPerIndent;
                    _numBlankLinesBetweenInd = outlineAncestorReportOptions._numBlankLinesBetweenInd;
                    AncestorID = outlineAncestorReportOptions.AncestorID;
                    AncestorList = outlineAncestorReportOptions.AncestorList;
                }
            }
        }

        public override void Set(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return;
            }

            lock (lockObject)
            {
                base.Set(xml);
                XmlDocUtil reportOptions = new XmlDocUtil(xml);

                XmlNode numberOfGenerationsNode = reportOptions.GetXMLNode("//numGenerations");
                if (numberOfGenerationsNode != null)
                {
                    NumGenerations = Int32.Parse(numberOfGenerationsNode.InnerText);
                }

                XmlNode numberGenNumberNode = reportOptions.GetXMLNode("//includeGenNumber");
                if (numberGenNumberNode != null)
                {
                    IncludeGenNumber = Boolean.Parse(numberGenNumberNode.InnerText);
                }

                XmlNode startingGenerationNumberNode = reportOptions.GetXMLNode("//startingGenerationNumber");
                // A missing element resets the start to 1 instead of keeping the current value.
                StartingGenerationNumber = startingGenerationNumberNode != null ? Int32.Parse(startingGenerationNumberNode.InnerText) : 1;

                XmlNode includeSpousesNode = reportOptions.GetXMLNode("//includeSpouses");
                // A missing element means true: a null node short-circuits the ||, so an XML
                // string without includeSpouses turns spouses on.
                IncludeSpouses = includeSpousesNode == null || Boolean.Parse(includeSpousesNode.InnerText);

                XmlNode includeChildrenNode = reportOptions.GetXMLNode("//includeChildren");
                // The same rule applies to children, which differs from the field's default of
                // false.
                IncludeChildren = includeChildrenNode == null || Boolean.Parse(includeChildrenNode.InnerText);

                XmlNode indentCharacterNode = reportOptions.GetXMLNode("//indentCharacter");
                if (indentCharacterNode != null)
                {
                    // The text is decoded first, then "[SP]" is mapped back to a space. For
                    // example, a stored "[SP]" yields " " and a stored "." yields ".".
                    string unescapedIndentCharacter = XmlDocUtil.DecodeXML(indentCharacterNode.InnerText);
                    _indentCharacter = unescapedIndentCharacter.Equals("[SP]") ? " " : unescapedIndentCharacter;
                }
                else
                {
                    // A missing element falls back to ".", the same value as the field
                    // initializer.
                    _indentCharacter = ".";
                }

                XmlNode includeBirthDeathNode = reportOptions.GetXMLNode("//includeBirthDeath");
                // A missing includeBirthDeath element also means true.
                IncludeBirthDeathInfo = includeBirthDeathNode == null || Boolean.Parse(includeBirthDeathNode.InnerText);

                XmlNode numberCharactersPerIndentNode = reportOptions.GetXMLNode("//numCharsPerIndent");
                if (numberCharactersPerIndentNode != null)
                {
                    // A missing numCharsPerIndent element keeps the current width, which starts at
                    // 3.
                    _numCharsPerIndent = Int32.Parse(numberCharactersPerIndentNode.InnerText);
                }
                XmlNode numberBlanksBetweenInd = reportOptions.GetXMLNode("//numBlankLinesBetweenInd");
                if (numberBlanksBetweenInd != null)
                {
                    _numBlankLinesBetweenInd = Int32.Parse(numberBlanksBetweenInd.InnerText);
                }

                XmlNode ancestorIDNode = reportOptions.GetXMLNode("//ancestorPersonID");
                if (ancestorIDNode != null)
                {
                    // The text is converted with Convert.ToInt32 and cast to PersonID. A missing
                    // element keeps the current ancestor.
                    AncestorID = (PersonID)Convert.ToInt32(ancestorIDNode.InnerText);
                }
            }
        }

        public int NumGenerations
        {
            get { return _numGenerations; }
            set
            {
                lock (lockObject)
                {
                    _numGenerations = value;
                }
            }
        }

        public bool IncludeGenNumber
        {
            get { return _includeGenNumber; }
            set
            {
                lock (lockObject)
                {
                    _includeGenNumber = value;
                }
            }
        }

        public int StartingGenerationNumber
        {
            get { return _startingGenerationNumber; }
            set
            {
                lock (lockObject)
                {
                    _startingGenerationNumber = value;
                }
            }
        }

        public string IndentCharacter
        {
            get { return _indentCharacter; }
            set
            {
                lock (lockObject)
                {
                    _indentCharacter = value;
                }
            }
        }

        public bool IncludeSpouses
        {
            get { return _includeSpouses; }
            set
            {
                lock (lockObject)
                {
                    _includeSpouses = value;
                }
            }
        }

        public bool IncludeChildren
        {
            get { return _includeChildren; }
            set
            {
                lock (lockObject)
                {
                    _includeChildren = value;
                }
            }
        }

        public bool IncludeBirthDeathInfo
        {
            get { return _includeBirthDeathInfo; }
            set
            {
                lock (lockObject)
                {
                    _includeBirthDeathInfo = value;
                }
            }
        }

        /// <summary>
        /// Public name for the value stored in XML as numCharsPerIndent.
        /// </summary>
        public int NumberOfCharactersPerIndent
        {
            get { return _numCharsPerIndent; }
            set
            {
                lock (lockObject)
                {
                    _numCharsPerIndent = value;
                }
            }
        }

        public int NumberOfBlanksLinesBetweenIndividuals
        {
            get { return _numBlankLinesBetweenInd; }
            set
            {
                lock (lockObject)
                {
                    _numBlankLinesBetweenInd = value;
                }
            }
        }

        public List<IPerson> AncestorList
        {
            get { return _ancestorList; }
            set
            {
                lock (lockObject)
                {
                    _ancestorList = value;
                }
            }
        }

        public PersonID AncestorID
        {
            get { return _ancestorID; }
            set
            {
                lock (lockObject)
                {
                    _ancestorID = value;
                
                }
            }
        }

        public override object Clone()
        {
            OutlineAncestorReportOptions clone;
            lock (lockObject)
            {
                clone = new OutlineAncestorReportOptions();
                // The clone is filled under this instance's lock and ends up sharing AncestorList
                // with this instance.
                clone.Set(this);
            }
            return clone;
        }
    }
}
