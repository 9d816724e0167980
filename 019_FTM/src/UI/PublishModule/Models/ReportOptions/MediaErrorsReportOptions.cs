/*
 * Report options for the media-errors report: which media error kinds to list and whether media
 * with no errors appear. GetXml folds the included error kinds into one value with bitwise OR and
 * writes it as text. Set(string) rebuilds the error map by checking, for each kind already in the
 * container, whether that text contains the kind's ToString form. The setters, both Set overloads
 * and GetXml all hold lockObject.
 */
using System;
using static TaldaTor.Shared.MediaChecker;
using System.Collections.Generic;
using System.Xml;
using FTM.Charting.Shared.Models;
using FTM.Shared.XmlUtil;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
    public sealed class MediaErrorsReportOptions : DividedSectionsReportOptions
    {
        /// <summary>
        /// Starts as the container from GetAllErrorsToInclude. The keys of its MediaErrors map are
        /// the error kinds that Set(string) checks for.
        /// </summary>
        private MediaErrorsToIncludeContainer _errorsToInclude;
        private bool _includeMediaWithoutErrors;

        public MediaErrorsReportOptions()
        {
            _errorsToInclude = MediaErrorsToIncludeContainer.GetAllErrorsToInclude();
            _includeMediaWithoutErrors = false;
            chartReportType = ChartReportType.MediaErrors;
            fontOptions.RemoveSourceOptionsForReports();
            fontOptions.RemoveTimelineOptionsForReports();
        }

        public MediaErrorsToIncludeContainer ErrorsToInclude
        {
            get { return _errorsToInclude; }
            set
            {
                lock (lockObject)
                {
                    _errorsToInclude = value;
                }
            }
        }

        public bool IncludeMediaWithoutErrors
        {
            get { return _includeMediaWithoutErrors; }
            set
            {
                lock (lockObject)
                {
                    _includeMediaWithoutErrors = value;
                }
            }
        }

        public override string GetXml()
        {
            string xml;
            lock (lockObject)
            {
                // Starts at zero and ORs in each included error kind; with none included, the
                // written value stays 0.
                ImprobableMedia mediaErrorInitVal = 0;
                foreach (ImprobableMedia mediaError in _errorsToInclude.IncludedMediaErrors)
                {
                    mediaErrorInitVal |= mediaError;
                }
                xml = base.GetXml();
                // Both elements go in just before reportOptionsEndTag, so they sit inside the root
                // element.
                xml = xml.Insert(xml.IndexOf(reportOptionsEndTag),
                    "<includeMediaWithoutErrors>" + _includeMediaWithoutErrors +
                    "</includeMediaWithoutErrors><mediaErrors>" + mediaErrorInitVal + "</mediaErrors>");
            }
            return xml;
        }

        /// <summary>
        /// Copies the source's error selection into a container of this instance's own, so the
        /// two objects do not share one container.
        /// </summary>
        public override void Set(BaseReportOptions source)
        {
            if (source == null)
            {
                return;
            }
            lock (lockObject)
            {
                base.Set(source);
                if (source is MediaErrorsReportOptions)
                {
                    MediaErrorsReportOptions mediaErrors = source as MediaErrorsReportOptions;

                    _errorsToInclude = MediaErrorsToIncludeContainer.GetAllErrorsToInclude();
                    // The Dictionary copy constructor copies the entries. Keys and values are
                    // value types, so later edits to either map leave the other unchanged.
                    _errorsToInclude.MediaErrors = new Dictionary<ImprobableMedia, bool>(mediaErrors.ErrorsToInclude.MediaErrors);
                    _includeMediaWithoutErrors = mediaErrors.IncludeMediaWithoutErrors;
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
                XmlNode includeMediaWithoutErrorsNode = reportOptions.GetXMLNode("//includeMediaWithoutErrors");
                if (includeMediaWithoutErrorsNode != null)
                {
                    _includeMediaWithoutErrors = bool.Parse(includeMediaWithoutErrorsNode.InnerText);
                }
                // A missing mediaErrors element leaves the current selection as it is.
                XmlNode mediaErrorsNode = reportOptions.GetXMLNode("//mediaErrors");
                if (mediaErrorsNode != null)
                {
                    // The new map is built from the current keys. Kinds not already in the
                    // container are ignored, and each known kind becomes true or false, so the
                    // loaded map replaces the old selection in full.
                    Dictionary<ImprobableMedia, bool> mediaErrors = new Dictionary<ImprobableMedia, bool>();
                    foreach (ImprobableMedia mediaError in _errorsToInclude.MediaErrors.Keys)
                    {
                        // Contains does a plain substring test of the stored text against each
                        // kind's ToString form.
                        mediaErrors.Add(mediaError, mediaErrorsNode.InnerText.Contains(mediaError.ToString()));
                    }
                    _errorsToInclude.MediaErrors = mediaErrors;
                }
            }
        }

        /// <summary>
        /// Builds the clone through Set(BaseReportOptions), so the clone gets its own copy of the
        /// error container.
        /// </summary>
        public override object Clone()
        {
            MediaErrorsReportOptions clone;
            lock (lockObject)
            {
                clone = new MediaErrorsReportOptions();
                clone.Set(this);
            }
            return clone;
        }
    }
}
