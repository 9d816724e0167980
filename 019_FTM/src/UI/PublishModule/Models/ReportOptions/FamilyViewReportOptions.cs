/*
 * Report options for the family view: a chosen relationship, a count of extra children and three
 * display flags, each behind a setter that locks lockObject. GetXml and Set(string) carry only
 * RelationshipID, extraChildren and the three flags. The Relationship object and RelationshipList
 * are neither written to XML nor copied by Set(BaseReportOptions). Because Clone goes through
 * GetXml and Set(string), a clone starts with a null Relationship and an empty RelationshipList.
 * Reset restores the same defaults the constructor sets.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Xml;
using FTM.Charting.Shared.Models;
using FTM.Shared.XmlUtil;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
    public sealed class FamilyViewReportOptions : BaseReportOptions
    {
        private RelationshipID _relationshipID;
        private IRelationship _relationship;
        /// <summary>
        /// Starts as an empty list, so it can be read without a null check unless null is later
        /// assigned through the setter.
        /// </summary>
        private IList<IRelationship> _relationshipList = new List<IRelationship>();
        /// <summary>
        /// Defaults to 0 in both the constructor and Reset.
        /// </summary>
        private int _extraChildren;
        private bool _includeThumbnails;
        private bool _autoAdjustFonts;
        private bool _showBlendedFamilies;

        public RelationshipID RelationshipID
        {
            get { return _relationshipID; }
            set
            {
                lock (lockObject)
                {
                    _relationshipID = value;
                }
            }
        }

        public IRelationship Relationship
        {
            get { return _relationship; }
            set
            {
                lock (lockObject)
                {
                    _relationship = value;
                }
            }
        }

        public IList<IRelationship> RelationshipList
        {
            get { return _relationshipList; }
            set
            {
                lock (lockObject)
                {
                    _relationshipList = value;
                }
            }
        }

        public int ExtraChildren
        {
            get { return _extraChildren; }
            set
            {
                lock (lockObject)
                {
                    _extraChildren = value;
                }
            }
        }

        public bool IncludeThumbnails
        {
            get { return _includeThumbnails; }
            set
            {
                lock (lockObject)
                {
                    _includeThumbnails = value;
                }
            }
        }

        public bool AutoAdjustFonts
        {
            get { return _autoAdjustFonts; }
            set
            {
                lock (lockObject)
                {
                    _autoAdjustFonts = value;
                }
            }
        }

        public bool ShowBlendedFamilies
        {
            get { return _showBlendedFamilies; }
            set
            {
                lock (lockObject)
                {
                    _showBlendedFamilies = value;
                }
            }
        }

        public FamilyViewReportOptions()
        {
            chartReportType = ChartReportType.FamilyView;
            reportTitle = RelationshipReportsResource.RelationshipReport_F_Family_View;
            fontOptions.RemoveSourceOptionsForReports();
            fontOptions.RemoveTimelineOptionsForReports();
            // Thumbnails default on; blended families and automatic font adjustment default off.
            _includeThumbnails = true;
            _showBlendedFamilies = false;
            _autoAdjustFonts = false;
            _extraChildren = 0;
	    // Margins are measured in hundredths of an inch, so 50 on each side is half an inch.
	    Margins = new Margins(50,50,50,50);
        }

        public override string GetXml()
        {
            string xml;
            lock (lockObject)
            {
                xml = base.GetXml();
                // The elements are inserted before reportOptionsEndTag in the order
                // relationshipID, extraChildren, includeThumbnails, autoAdjustFonts,
                // showBlendedFamilies. Set(string) finds each one by name, so their order does not
                // matter when reading.
                xml = xml.Insert(xml.IndexOf(reportOptionsEndTag), "<relationshipID>" + _relationshipID + "</relationshipID><extraChildren>" + _extraChildren + "</extraChildren><includeThumbnails>" + _includeThumbnails + "</includeThumbnails><autoAdjustFonts>" + _autoAdjustFonts + "</autoAdjustFonts><showBlendedFamilies>" + _showBlendedFamilies + "</showBlendedFamilies>");
            }
            return xml;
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
                // The base class has already applied its part of this XML; each element below is
                // optional and keeps the current value when missing.
                XmlDocUtil reportOptions = new XmlDocUtil(xml); 
                XmlNode relationshipIDNode = reportOptions.GetXMLNode("//relationshipID");
                if (relationshipIDNode != null)
                {
                    // The stored text is parsed as an int and converted to RelationshipID.
                    // Non-numeric text makes int.Parse throw FormatException.
                    _relationshipID = (RelationshipID)int.Parse(relationshipIDNode.InnerText);
                }
                XmlNode extraChildrenNode = reportOptions.GetXMLNode("//extraChildren");
                if (extraChildrenNode != null)
                {
                    // int.Parse throws on non-numeric text, just as for relationshipID.
                    _extraChildren = int.Parse(extraChildrenNode.InnerText);
                }
                XmlNode includeThumbnailsNode = reportOptions.GetXMLNode("//includeThumbnails");
                if (includeThumbnailsNode != null)
                {
                    _includeThumbnails = bool.Parse(includeThumbnailsNode.InnerText);
                }
                XmlNode autoAdjustFontsNode = reportOptions.GetXMLNode("//autoAdjustFonts");
                if (autoAdjustFontsNode != null)
                {
                    _autoAdjustFonts = bool.Parse(autoAdjustFontsNode.InnerText);
                }
                XmlNode showBlendedFamiliesNode = reportOptions.GetXMLNode("//showBlendedFamilies");
                if (showBlendedFamiliesNode != null)
                {
                    _showBlendedFamilies = bool.Parse(showBlendedFamiliesNode.InnerText);
                }
            }
        }

        public override void Set(BaseReportOptions source)
        {
            if (source == null)
            {
                return;
            }
            lock (lockObject)
            {
                // Copies the base part first, then only the five values that also appear in the
                // XML.
                base.Set(source);

                if (source is FamilyViewReportOptions)
                {
                    FamilyViewReportOptions familyViewReportOptions = source as FamilyViewReportOptions;

                    _relationshipID = familyViewReportOptions.RelationshipID;
                    _includeThumbnails = familyViewReportOptions.IncludeThumbnails;
                    _showBlendedFamilies = familyViewReportOptions.ShowBlendedFamilies;
                    _autoAdjustFonts = familyViewReportOptions.AutoAdjustFonts;
                    _extraChildren = familyViewReportOptions.ExtraChildren;
                }
            }
        }

        public override object Clone()
        {
            FamilyViewReportOptions clone;
            lock (lockObject)
            {
                clone = new FamilyViewReportOptions();
                // Copies through the XML string rather than Set(this), so only serialized values
                // reach the clone.
                clone.Set(GetXml());
            }
            return clone;
        }
        
        public override void Reset()
        {
            // Base defaults come first, then this class's defaults, matching the constructor.
            // RelationshipID, Relationship and RelationshipList keep their values.
            base.Reset();
            _includeThumbnails = true;
            _showBlendedFamilies = false;
            _autoAdjustFonts = false;
	    _extraChildren = 0;
	    Margins = new Margins(50, 50, 50, 50);
        }
    }
}
