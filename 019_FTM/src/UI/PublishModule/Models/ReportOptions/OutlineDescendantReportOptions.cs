/*
 * Holds the outline descendant report's settings: generation count and starting number, the indent
 * character and its width, blank lines between people, flags for spouses, birth and death details
 * and generation numbers, and a descendant ID and list. Every setter writes under lockObject.
 * GetXml adds these values as elements just before reportOptionsEndTag. When an element is
 * missing, Set(string) resets some fields to fixed defaults and leaves others unchanged.
 * Set(BaseReportOptions) copies fields directly, and Clone uses it, so only in-memory copies carry
 * DescendantList, which is never written to XML.
 */
using System;
using System.Collections.Generic;
using FTM.Shared.XmlUtil;
using FTM.Charting.Shared.Models;
using TaldaTor.Shared.Interfaces;
using System.Xml;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
    /// <summary>
    /// Report options for the outline descendant report.
    /// </summary>
    public sealed class OutlineDescendantReportOptions : BaseReportOptions
    {
        /// <summary>
        /// This starts as false on a new instance, but Set(string) sets it to true when the
        /// includeBirthDeath element is absent.
        /// </summary>
        private bool _includeBirthDeathInfo;
        private int _numBlankLinesBetweenInd;
        /// <summary>
        /// This list is never serialized. It moves between instances only through
        /// Set(BaseReportOptions), which shares the same list reference rather than copying the
        /// items.
        /// </summary>
        private List<IPerson> _descendantList;

        /// <summary>
        /// These are the construction defaults. Set(string) restores the starting number and the
        /// indent character to these same values when their elements are missing.
        /// </summary>
        private int _startingGenerationNumber = 1;
        private string _indentCharacter = ".";
        private int _numGenerations = 99;
        private bool _includeGenNumber = true;
        private bool _includeSpouses = true;
        private int _numCharsPerIndent = 3;
        /// <summary>
        /// This stays null until it is set. GetXml concatenates it into the XML, so a null ID
        /// becomes an empty DescendantPersonID element, and Set(string) skips empty text, leaving
        /// the ID unchanged.
        /// </summary>
        private PersonID _descendantID = null;

        /// <summary>
        /// Default Constructor for OutlineDescendantReportOptions.
        /// </summary>
        public OutlineDescendantReportOptions()
        {
            chartReportType = ChartReportType.OutlineDescendant;

            fontOptions.RemoveSourceOptionsForReports();
            fontOptions.RemoveTimelineOptionsForReports();
        }

        /// <summary>
        /// Initializes the items to include.
        /// </summary>
        public override void InitItemsToInclude()
        {
            // After the base initialization, all four note categories are switched off for this
            // report.
            base.InitItemsToInclude();

            itemsToIncludeOptions.NotesFactInclude = false;
            itemsToIncludeOptions.NotesPersonInclude = false;
            itemsToIncludeOptions.NotesPrivateInclude = false;
            itemsToIncludeOptions.NotesResearchInclude = false;
            
        }

        /// <summary>
        /// Gets the xml
        /// </summary>
        /// <returns></returns>
        public override string GetXml()
        {
            string rtn;
            lock (lockObject)
            {
                rtn = base.GetXml();
                // All but the indent character are inserted before the closing tag in one string.
                // The base XML must contain reportOptionsEndTag.
                rtn = rtn.Insert(rtn.IndexOf(reportOptionsEndTag),
                    "<numGenerations>" + _numGenerations +
                    "</numGenerations>" +
                    "<includeGenNumber>" + _includeGenNumber.ToString() +
                    "</includeGenNumber>" +
                    "<numCharsPerIndent>" + _numCharsPerIndent +
                    "</numCharsPerIndent>" +
                    "<numBlankLinesBetweenInd>" + _numBlankLinesBetweenInd +
                    "</numBlankLinesBetweenInd>" +
                    "<startingGenerationNumber>" + _startingGenerationNumber +
                    "</startingGenerationNumber>" +
                    "<includeSpouses>" + _includeSpouses.ToString() +
                    "</includeSpouses>" +
                    "<includeBirthDeath>" + _includeBirthDeathInfo.ToString() +
                    "</includeBirthDeath>" +
                    "<DescendantPersonID>" + this.DescendantID +
                    "</DescendantPersonID>");

                // A single space is written as the token "[SP]", and any other value is
                // XML-encoded. Set(string) turns "[SP]" back into a space, so a "." round-trips as
                // ".", and a literal "[SP]" indent string comes back as a space.
                string indentChar = ((_indentCharacter.Equals(" ")) ? "[SP]" : XmlDocUtil.EncodeXML(_indentCharacter));
                // This second insert also goes just before the closing tag, so indentCharacter
                // ends up after DescendantPersonID.
                rtn = rtn.Insert(rtn.IndexOf(reportOptionsEndTag),
                    "<indentCharacter>" + indentChar + "</indentCharacter>");
            }
            return rtn;
        }

        /// <summary>
        /// Sets the base report options
        /// </summary>
        /// <param name="source"></param>
        public override void Set(BaseReportOptions source)
        {
            // A null source changes nothing. A source of another type updates only the base part.
            if (source == null)
            {
                return;
            }
            lock (lockObject)
            {
                base.Set(source);

                OutlineDescendantReportOptions descOptions = source as OutlineDescendantReportOptions;
                if (descOptions != null)
                {
                    _numGenerations = descOptions.NumGenerations;
                    _includeGenNumber = descOptions.IncludeGenNumber;
                    _indentCharacter = descOptions.IndentCharacter;
                    _startingGenerationNumber = descOptions.StartingGenerationNumber;
                    _includeSpouses = descOptions.IncludeSpouses;
                    _includeBirthDeathInfo = descOptions.IncludeBirthDeathInfo;
                    _numCharsPerIndent = descOptions._numCharsPerIndent;
                    _numBlankLinesBetweenInd = descOptions._numBlankLinesBetweenInd;
                    // These two go through their setters, which take lockObject again. Monitor
                    // allows this on the thread that already holds the lock. The list reference is
                    // shared with the source.
                    DescendantID = descOptions.DescendantID;
                    DescendantList = descOptions.DescendantList;
                }
            }
        }

        /// <summary>
        /// Sets the xml values
        /// </summary>
        /// <param name="xml"></param>
        public override void Set(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return;
            }

            lock (lockObject)
            {
                base.Set(xml);

                XmlDocUtil xDoc = new XmlDocUtil(xml);
                // numGenerations, includeGenNumber, numCharsPerIndent and numBlankLinesBetweenInd
                // keep their current values when their elements are missing. The other fields fall
                // back to fixed defaults. Non-numeric or non-boolean text throws from int.Parse or
                // bool.Parse.
                XmlNode generationsNode = xDoc.GetXMLNode("//numGenerations");
                if (generationsNode != null)
                {
                    _numGenerations = int.Parse(generationsNode.InnerText);
                }

                XmlNode genNumNode = xDoc.GetXMLNode("//includeGenNumber");
                if (genNumNode != null)
                {
                    _includeGenNumber = bool.Parse(genNumNode.InnerText);
                }

                XmlNode generationNumberNode = xDoc.GetXMLNode("//startingGenerationNumber");
                if (generationNumberNode != null)
                {
                    _startingGenerationNumber = int.Parse(generationNumberNode.InnerText);
                }
                else
                {
                    _startingGenerationNumber = 1;
                }

                XmlNode includeSpousesNode = xDoc.GetXMLNode("//includeSpouses");
                if (includeSpousesNode != null)
                {
                    _includeSpouses = bool.Parse(includeSpousesNode.InnerText);
                }
                else
                {
                    _includeSpouses = true;
                }

                XmlNode indentCharacterNode = xDoc.GetXMLNode("//indentCharacter");
                if (indentCharacterNode != null)
                {
                    // The text is decoded first, and only then is the "[SP]" token mapped back to
                    // a single space, which mirrors the encoding in GetXml.
                    string temp = XmlDocUtil.DecodeXML(indentCharacterNode.InnerText);
                    _indentCharacter = ((temp.Equals("[SP]")) ? " " : temp);
                }
                else
                {
                    _indentCharacter = ".";
                }

                XmlNode includeBirthDeathNode = xDoc.GetXMLNode("//includeBirthDeath");
                if (includeBirthDeathNode != null)
                {
                    _includeBirthDeathInfo = bool.Parse(includeBirthDeathNode.InnerText);
                }
                else
                {
                    _includeBirthDeathInfo = true;
                }

                XmlNode numCharsPerIndentNode = xDoc.GetXMLNode("//numCharsPerIndent");
                if (numCharsPerIndentNode != null)
                {
                    _numCharsPerIndent = int.Parse(numCharsPerIndentNode.InnerText);
                }

                XmlNode numBlankLinesNode = xDoc.GetXMLNode("//numBlankLinesBetweenInd");
                if (numBlankLinesNode != null)
                {
                    _numBlankLinesBetweenInd = int.Parse(numBlankLinesNode.InnerText);
                }

                XmlNode descendantPersonIDNode = xDoc.GetXMLNode("//DescendantPersonID");
                // Empty text is skipped, so an ID written as null leaves the current ID in place.
                // Text that is not numeric makes Convert.ToInt32 throw. The int result is assigned
                // to the PersonID field.
                if (descendantPersonIDNode != null && !string.IsNullOrEmpty(descendantPersonIDNode.InnerText))
                {
                    _descendantID = Convert.ToInt32(descendantPersonIDNode.InnerText);
                }
            }
        }

        /// <summary>
        /// The number of generations to display
        /// </summary>
        public int NumGenerations
        {
            get
            {
                return _numGenerations;
            }
            set
            {
                lock (lockObject)
                {
                    _numGenerations = value;
                }
            }
        }
        /// <summary>
        /// Whether the generation number is shown
        /// </summary>
        public bool IncludeGenNumber
        {
            get
            {
                return _includeGenNumber;
            }
            set
            {
                lock (lockObject)
                {
                    _includeGenNumber = value;
                }
            }
        }

        /// <summary>
        /// The number of the first generation
        /// </summary>
        public int StartingGenerationNumber
        {
            get
            {
                return _startingGenerationNumber;
            }
            set
            {
                lock (lockObject)
                {
                    _startingGenerationNumber = value;
                }
            }
        }
        /// <summary>
        /// The character used for indentation
        /// </summary>
        public string IndentCharacter
        {
            get
            {
                return _indentCharacter;
            }
            set
            {
                lock (lockObject)
                {
                    _indentCharacter = value;
                }
            }
        }

        /// <summary>
        /// Whether spouses are included
        /// </summary>
        public bool IncludeSpouses
        {
            get
            {
                return _includeSpouses;
            }
            set
            {
                lock (lockObject)
                {
                    _includeSpouses = value;
                }
            }
        }

        /// <summary>
        /// Whether birth and death information is included
        /// </summary>
        public bool IncludeBirthDeathInfo
        {
            get
            {
                return _includeBirthDeathInfo;
            }
            set
            {
                lock (lockObject)
                {
                    _includeBirthDeathInfo = value;
                }
            }
        }

        /// <summary>
        /// The number of characters to use for each indentation
        /// </summary>
        public int NumberOfCharactersPerIndent
        {
            get
            {
                return _numCharsPerIndent;
            }

            set
            {
                lock (lockObject)
                {
                    _numCharsPerIndent = value;
                }
            }
        }

        /// <summary>
        /// The number of blank lines between each new individual
        /// </summary>
        public int NumberOfBlanksLinesBetweenIndividuals
        {
            get
            {
                return _numBlankLinesBetweenInd;
            }

            set
            {
                lock (lockObject)
                {
                    _numBlankLinesBetweenInd = value;
                }
            }
        }

        /// <summary>
        /// The list of descendant nodes
        /// </summary>
        public List<IPerson> DescendantList
        {
            get
            {
                // The list itself is returned, not a copy, so changes made through it affect every
                // instance that shares it.
                return _descendantList;
            }
            set
            {
                lock (lockObject)
                {
                    _descendantList = value;
                }
            }
        }

        /// <summary>
        /// Returns an Id for the Outline Descendant Generation of Individuals
        /// </summary>
        public PersonID DescendantID
        {
            get
            {
                return _descendantID;
            }
            set
            {
                lock (lockObject)
                {
                    _descendantID = value;
                }
            }
        }

        /// <summary>
        /// Makes a clone of the existing instance
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            OutlineDescendantReportOptions descReportOptions;
            lock (lockObject)
            {
                descReportOptions = new OutlineDescendantReportOptions();
                // Unlike a copy through XML, Set(this) also brings over DescendantList, sharing
                // the same list instance with the original.
                descReportOptions.Set(this);
            }
            return descReportOptions;
        }
    }
}
