/*
 * Holds the options of the report for one media item: the chosen media and its id, plus notes,
 * links and image size settings, on top of the base report options. The SelectedMedia setter keeps
 * the stored id in step with the object, and Set(string) goes the other way, looking the id up as
 * a media object through dataService. GetXml writes the id and the three settings, Clone rebuilds
 * a new instance from that XML, and RemoveNonuserSettings strips the id out. Reset keeps any
 * selected media while restoring the other settings to their defaults.
 */
using TaldaTor.Shared.Interfaces;
using FTM.Shared;
using System.Xml.Serialization;
using FTM.Shared.XmlUtil;
using FTM.UI.PublishModule.Utilities;
using FTM.Charting.Shared.Models;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
	public sealed class MediaItemReportOptions : BaseReportOptions
	{
		/// <summary>
		/// The id is what the XML stores and what Set(BaseReportOptions) copies, while
		/// _selectedMedia holds the object it refers to.
		/// </summary>
		private int _selectedMediaId = (int)MediaID.None;
        private IMedia _selectedMedia;
        private bool _showNotes;
        private bool _showLinks = true;
        private int _imageSize;

		#region construction / assign
		public MediaItemReportOptions()
			: base()
		{
			chartReportType = ChartReportType.MediaItemChartType;
			reportTitle = ErrorReportsResource.MediaReport_A_MediaItem;

			// remove the fact source options and modifier options
			// because they are not supported in the Media Item Report
			fontOptions.RemoveSourceOptionsForReports();

			// remove the timeline options because the Media Item Report
			// doesn't include timelines by default
			fontOptions.RemoveTimelineOptionsForReports();
		}
		#endregion

		#region members

		public int SelectedMediaId
		{
			get
			{
				return _selectedMediaId;
			}
			set
			{
				lock (lockObject)
				{
					_selectedMediaId = value;
				}
			}
		}

		public IMedia SelectedMedia
		{
			get
			{
				return _selectedMedia;
			}
			set
			{
				lock (lockObject)
				{
					_selectedMedia = value;
					
					// A non-null media whose ID differs from the stored id overwrites the id, and
					// setting null sets the id to 0, so the id always follows the last media
					// assigned here.
					if (null != _selectedMedia && (MediaID)_selectedMediaId != _selectedMedia.ID)
					{
						_selectedMediaId = (int)_selectedMedia.ID;
					}
					
					if (null == _selectedMedia)
					{
						_selectedMediaId = 0;
					}
				}
			}
		}

		public bool ShowNotes
		{
			get
			{
				return _showNotes;
			}
			set
			{
				lock (lockObject)
				{
					_showNotes = value;
				}
			}
		}

        public bool ShowLinks
        {
            get
            {
                return _showLinks;
            }
            set
            {
                lock (lockObject)
                {
                    _showLinks = value;
                }
            }
        }

		public int ImageSize
		{
			get
			{
				return _imageSize;
			}
			set
			{
				lock (lockObject)
				{
					_imageSize = value;
				}
			}
		}


		#endregion

		#region ICloneable Members

		public override string GetXml()
		{
			string xml;

			lock (lockObject)
			{
				xml = base.GetXml();
				// Only the media id is written; Set(string) looks the object up again from it.
				xml = xml.Insert(xml.IndexOf(reportOptionsEndTag), "<selectedMediaId>" + _selectedMediaId + "</selectedMediaId>" +
                    "<showNotes>" + _showNotes + "</showNotes>" + "<showLinks>" + _showLinks + "</showLinks>" + "<imageSize>" + _imageSize + "</imageSize>");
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
				XmlDocUtil xmlDocUtil = new XmlDocUtil(xml);
				var node = xmlDocUtil.GetXMLNode("//selectedMediaId");
				if (null != node)
				{
					_selectedMediaId = int.Parse(node.InnerText);
					// Without a dataService only the id is restored, and _selectedMedia keeps
					// whatever it held before.
					if(null != dataService)
					{
						_selectedMedia = dataService.Media.Get((MediaID)_selectedMediaId);
					}
				}
				

                node = xmlDocUtil.GetXMLNode("//showNotes");
                if (null != node)
                {
                    _showNotes = bool.Parse(node.InnerText);
                }

                node = xmlDocUtil.GetXMLNode("//showLinks");
                if (null != node)
                {
                    _showLinks = bool.Parse(node.InnerText);
                }

                node = xmlDocUtil.GetXMLNode("//imageSize");
                if (null != node)
                {
                    _imageSize = int.Parse(node.InnerText);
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
				base.Set(source);
				MediaItemReportOptions mediaItemSource = source as MediaItemReportOptions;

				if (null != mediaItemSource)
				{
					// Only the id is copied, not the media object, so _selectedMedia keeps its
					// current value here.
					_selectedMediaId = mediaItemSource.SelectedMediaId;
                    _showNotes = mediaItemSource.ShowNotes;
                    _showLinks = mediaItemSource.ShowLinks;
                    _imageSize = mediaItemSource.ImageSize;
				}
			}
		}


		#region Report-specific settings

		public override string GenerateReportTitle(IPerson person)
		{
			return ErrorReportsResource.MediaReport_A_MediaItem;
		}

		#endregion

		public override object Clone()
		{
			// create a new instance and set it to current
			MediaItemReportOptions newCloneObject = null;

			lock (lockObject)
			{
				newCloneObject = new MediaItemReportOptions();
				// Goes through GetXml and Set(string) rather than Set(this), so the clone's media
				// object is looked up from the id when the new instance has a dataService.
				newCloneObject.Set(this.GetXml());
			}
			return newCloneObject;
		}

		#region methods

		#region Report mode-specific methods
		/// <summary>
		/// This method is used to generate media item report options
		/// </summary>
		/// <param name="person">person - required</param>
		/// <returns>ReportOptions</returns>
		public static BaseReportOptions GenerateMediaItemReportOptions(IPerson person, IDataService dataManager)
		{
			MediaItemReportOptions newCloneObject = new MediaItemReportOptions();
			
			// Assigning through the property also sets the id from the returned media, or sets it
			// to 0 when the result is null.
			newCloneObject.SelectedMedia = ReportUtils.RetrieveDefaultMediaForSelectedPerson(person, dataManager);
			
			return newCloneObject;
		}

		#endregion

		#region Nonuser generated reports
		protected override string RemoveNonuserSettings(string xml)
		{
			XmlDocUtil document = new XmlDocUtil(xml);
			// Removes the media id before the base class handles the rest, so the chosen media is
			// left out of this form of the XML.
			document.RemoveNode("/ReportOptions/selectedMediaId");
			return base.RemoveNonuserSettings(document.ToString());
		}
		#endregion // Nonuser generated reports

		#endregion // methods

		public override void Reset()
		{
			// don't need to reset the media since this
			// report option is unique.
			if (null != _selectedMedia)
			{
				// The media and its id are saved before base.Reset and put back after it, so a
				// reset keeps the chosen item; the other three settings go back to their field
				// defaults.
				IMedia selectedMedia = _selectedMedia;
				MediaID selectedMediaId = selectedMedia.ID;

				base.Reset();
				_selectedMedia = selectedMedia;
				_selectedMediaId = (int)selectedMediaId;
                _showNotes = false;
                _showLinks = true;
                _imageSize = 0;
			}
			else
			{
				// With no media chosen, the id stays as base.Reset leaves it, and only the three
				// settings are reset here.
				base.Reset();
                _showNotes = false;
                _showLinks = true;
                _imageSize = 0;
			}
		}
		#endregion // ICloneable Members
	}
}
