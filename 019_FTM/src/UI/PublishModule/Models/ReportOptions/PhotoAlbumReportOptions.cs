using FTM.Charting.Shared.Models;
using TaldaTor.Shared.Interfaces;
using FTM.Shared.Fonts;
using FTM.Shared.XmlUtil;
using FTM.UI.PublishModule.Utilities;
using System;
using System.Xml;

namespace FTM.UI.PublishModule.Models.ReportOptions
{    
    public sealed class PhotoAlbumReportOptions : BaseReportOptions
    {
        private bool _includePrivateMedia = false;
        private bool _includeMediaDate = false;
        private bool _includeMediaDescription = false;
        /// <summary>
        /// Zero is the default enum value, and it is also what is written when no other type is
        /// chosen.
        /// </summary>
        private PhotoAlbumReportType _photoAlbumReportType = 0;
        private int _photosPerRow = 4;

        private bool _usePersonPhotos = true;
        private RelationshipID _selectedRelationshipId = RelationshipID.None;

        public PhotoAlbumReportOptions()
            : base()
        {
            this.chartReportType = ChartReportType.ReportsPhotoAlbum;

            //don't need these fonts
            this.fontOptions.RemoveSourceOptionsForReports();
            this.fontOptions.RemoveTimelineOptionsForReports();

            TextOptions textOptions;
            // The body and footer both get a 9 pt font in the same family. If either section is
            // missing, textOptions is null and the next line throws.
            this.fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out textOptions);
            textOptions.TextFont = FontFactory.CreateFont(textOptions.TextFont.FontFamily, 9);

            this.fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Footer, out textOptions);
            textOptions.TextFont = FontFactory.CreateFont(textOptions.TextFont.FontFamily, 9);
        }

        /// <summary>
        /// Gets or sets the number of photos per row on the report.
        /// </summary>
        public int PhotosPerRow
        {
            get
            {
                return this._photosPerRow;
            }

            set
            {
                lock (this.lockObject)
                {
                    this._photosPerRow = value;
                }
            }
        }

        public bool UsePersonPhotos
        {
            get
            {
                return this._usePersonPhotos;
            }

            set
            {
                lock (this.lockObject)
                {
                    this._usePersonPhotos = value;
                }
            }
        }

        public int SelectedRelationshipId
        {
            get
            {
                return (int)this._selectedRelationshipId;
            }

            set
            {
                // The value is cast without a check. An int that matches no RelationshipID is
                // stored as it is. Unlike the other setters, it is not locked.
                this._selectedRelationshipId = (RelationshipID)value;
            }
        }

        public bool IncludePrivateMedia
        {
            get
            {
                return this._includePrivateMedia;
            }

            set
            {
                this._includePrivateMedia = value;
            }
        }

        public bool IncludeMediaDate
        {
            get
            {
                return this._includeMediaDate;
            }
            set
            {
                this._includeMediaDate = value;
            }
        }

        public bool IncludeMediaDescription
        {
            get
            {
                return this._includeMediaDescription;
            }
            set
            {
                this._includeMediaDescription = value;
            }
        }

        public PhotoAlbumReportType ReportType
        {
            get
            {
                return this._photoAlbumReportType;
            }

            set
            {
                this._photoAlbumReportType = value;
            }
        }

        /// <summary>
        /// Gets the report options in XML.
        /// </summary>
        /// <returns>XML containing report options.</returns>
        public override string GetXml()
        {
            string xml;
            lock (this.lockObject)
            {
                xml = base.GetXml();
                XmlDocUtil doc = new XmlDocUtil(xml);

                bool foundNode;
                // The foundNode result is ignored. All options are appended as children of the
                // root ReportOptions element.
                doc.AddElement("/ReportOptions", "photosPerRow", this._photosPerRow.ToString(), out foundNode);
                doc.AddElement("/ReportOptions", "usePersonPhotos", this._usePersonPhotos.ToString(), out foundNode);
                doc.AddElement("/ReportOptions", "includePrivateMedia", this._includePrivateMedia.ToString(), out foundNode);
                doc.AddElement("/ReportOptions", "includeMediaDate", this._includeMediaDate.ToString(), out foundNode);
                doc.AddElement("/ReportOptions", "includeMediaDescription", this._includeMediaDescription.ToString(), out foundNode);

                //save the selected relationship. We will need to call GenerateReportTitle() with this.
                doc.AddElement("/ReportOptions", "selectedRelationshipId", this._selectedRelationshipId.ToString(), out foundNode);

                //store the report type
                doc.AddElement("/ReportOptions", "photoAlbumReportType", this._photoAlbumReportType.ToString(), out foundNode);
                
                xml = doc.XDoc.OuterXml;
            }

            return xml;
        }

        /// <summary>
        /// Sets the report options object from the given source.
        /// </summary>
        /// <param name="source">Options to copy.</param>
        public override void Set(BaseReportOptions source)
        {
            // A null source is ignored, so the current values are kept.
            if (source == null)
            {
                return;
            }

            lock (this.lockObject)
            {
                base.Set(source);

                PhotoAlbumReportOptions options = source as PhotoAlbumReportOptions;
                // Only base settings are copied from a source of another report type. The photo
                // album fields stay as they are.
                if (options != null)
                {
                    this._photosPerRow = options.PhotosPerRow;
                    this._usePersonPhotos = options.UsePersonPhotos;
                    this._selectedRelationshipId = options._selectedRelationshipId;
                    this._includePrivateMedia = options._includePrivateMedia;
                    this._includeMediaDate = options._includeMediaDate;
                    this._includeMediaDescription = options._includeMediaDescription;
                    this._photoAlbumReportType = options._photoAlbumReportType;
                }
            }
        }

        /// <summary>
        /// Sets the report options object from the given source object.
        /// </summary>
        /// <param name="xml">String with xml containing options to copy.</param>
        /// <exception cref="ArgumentException">Thrown if <paramref name="xml"/> isn't valid xml.</exception>
        /// <exception cref="InvalidCastException">Thrown if <paramref name="xml"/> doesn't contain valid report options.</exception>
        public override void Set(string xml)
        {
            // Null or empty XML is ignored, so the current values are kept.
            if (string.IsNullOrEmpty(xml))
            {
                return;
            }

            lock (this.lockObject)
            {
                base.Set(xml);
                XmlDocUtil doc = new XmlDocUtil(xml);

                XmlNode node = doc.GetXMLNode("//photosPerRow");
                // A missing node keeps the current value, so older XML without the element still
                // loads. Text that is present but malformed throws.
                if (node != null)
                {
                    this._photosPerRow = int.Parse(node.InnerText);
                }

                node = doc.GetXMLNode("//usePersonPhotos");
                if (node != null)
                {
                    this._usePersonPhotos = bool.Parse(node.InnerText);
                }

                node = doc.GetXMLNode("//selectedRelationshipId");
                if (node != null)
                {
                    this._selectedRelationshipId = (RelationshipID)Convert.ToInt32(node.InnerText);
                }

                node = doc.GetXMLNode("//includePrivateMedia");
                if (node != null)
                {
                    this._includePrivateMedia = bool.Parse(node.InnerText);
                }

                node = doc.GetXMLNode("//includeMediaDate");
                if (node != null)
                {
                    this._includeMediaDate = bool.Parse(node.InnerText);
                }

                node = doc.GetXMLNode("//includeMediaDescription");
                if (node != null)
                {
                    this._includeMediaDescription = bool.Parse(node.InnerText);
                }

                node = doc.GetXMLNode("//photoAlbumReportType");
                if (node != null)
                {
                    // Enum.Parse takes the name that GetXml writes, and it also takes a numeric
                    // string.
                    this._photoAlbumReportType = (PhotoAlbumReportType)Enum.Parse(typeof(PhotoAlbumReportType), node.InnerText);
                }
            }
        }

        public override object Clone()
        {
            PhotoAlbumReportOptions clone;

            lock (this.lockObject)
            {
                clone = new PhotoAlbumReportOptions();
                clone.Set(this);
            }

            return clone;
        }

        /// <summary>
        /// The title starts from the base title for the person. A chosen relationship replaces it
        /// only when the report is not showing all photos.
        /// </summary>
        public override string GenerateReportTitle(IPerson person)
        {
            string titlePerson = base.GenerateReportTitle(person);

            if (this._selectedRelationshipId != RelationshipID.None && this._photoAlbumReportType != PhotoAlbumReportType.ShowAllPhotos)
            {
                // This needs a non-null person. A relationship the person does not have leaves the
                // base title unchanged.
                IRelationship relationship = person.GetRelationship(this._selectedRelationshipId) as IRelationship;
                if (relationship != null)
                {
                    IncludedItemOptions nameOptions = ReportUtils.GetNameOptions(this.itemsToIncludeOptions.IncludedItemsList);

                    // Names are joined as "Primary & Secondary". The separator appears only when
                    // both names are present. If both partners are null the title ends up empty.
                    titlePerson = relationship.Primary != null ? ReportUtils.FormatPersonName(relationship.Primary, nameOptions) : string.Empty;
                    if (titlePerson.Length > 0 && relationship.Secondary != null)
                    {
                        titlePerson = titlePerson + " & ";
                    }

                    titlePerson += relationship.Secondary != null ? ReportUtils.FormatPersonName(relationship.Secondary, nameOptions) : string.Empty;
                }
            }

            return titlePerson;
        }
    }
}
