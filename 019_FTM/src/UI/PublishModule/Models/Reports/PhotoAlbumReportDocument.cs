/*
 * Builds the XML data for a photo album report: one tabPerson record describing the root person
 * and related people, followed by one tabMedia record per qualifying media item.
 * GenerateReportSpecificData drives the flow. It writes the person block first, then calls
 * InitMediaList to gather media from the root person, a selected relationship, or both, depending
 * on the report type, optionally keeping only items with matching owners. The collected list may
 * be re-sorted by caption or file name, and each item is then filtered by privacy and by whether
 * it loads as an image before being written. The mediaList field is shared state, replaced on each
 * generation and exposed through MediaList.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;

using DevExpress.Utils;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.Data;

using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Models.ReportOptions;

using Image=System.Drawing.Image;

#endregion Using Directives

namespace FTM.UI.PublishModule.Models.Reports {
    /// <summary>
    /// A document model for photo albums.
    /// </summary>
    public sealed class PhotoAlbumReportDocument : BaseReportDocument {
        #region Private Fields

        /// <summary>
        /// Starts as an empty list so MediaList is not null before the first generation.
        /// InitMediaList assigns a new list on every run, so a reference obtained earlier will not
        /// see later results.
        /// </summary>
        private IList<IMedia> mediaList = new MediaList();

        #endregion Private Fields

        #region Public Constructors

        public PhotoAlbumReportDocument(BaseReportOptions reportOptions, IDataService dbManager)
            : base(reportOptions, dbManager) {
            reportName = "PhotoAlbumReport";

        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Returns the list from the most recent generation run, including any caption sort applied
        /// in GenerateReportSpecificData.
        /// </summary>
        public IList<IMedia> MediaList {
            get { return mediaList; }
        }

        #endregion Public Properties

        #region Private Methods

        /// <summary>
        /// Rebuilds mediaList according to the report type. Person takes the root person's media
        /// minus relationship-owned items. Combined takes those plus the selected relationship's
        /// media. Any other type takes only the selected relationship's media. A source that is not
        /// an IMediaContainer, has null Media, or has no selected relationship contributes nothing,
        /// so the list can end up empty.
        /// </summary>
        private void InitMediaList() {
            PhotoAlbumReportOptions ro = (PhotoAlbumReportOptions)reportOptions;

            mediaList = new MediaList();
            
            if (ro.ReportType == PhotoAlbumReportType.Person) {
                IMediaContainer imc = reportOptions.RootPerson as IMediaContainer;
                if (imc != null && imc.Media != null) {
                    // Make sure we don't have duplicates
                    mediaList = Utils.DeDuplicateMediaList(imc.Media.GetAll(true));
                    // Drops every item whose owner is a relationship, so the person part of the
                    // album holds only items owned otherwise.
                    RemoveRelationshipMedia(mediaList);
                }

            } else if (ro.ReportType == PhotoAlbumReportType.Combined) {

                IMediaContainer imc = reportOptions.RootPerson as IMediaContainer;
                if (imc != null && imc.Media != null) {
                    mediaList = Utils.DeDuplicateMediaList(imc.Media.GetAll(true));
                    RemoveRelationshipMedia(mediaList);
                }
                // With RelationshipID.None nothing is merged, and the list is just the person's
                // own filtered media.
                if (ro.SelectedRelationshipId != RelationshipID.None) {
                    imc = reportOptions.RootPerson.GetRelationship(ro.SelectedRelationshipId) as IMediaContainer;
                    if (imc != null && imc.Media != null) {
                        foreach (IMedia media in Utils.DeDuplicateMediaList(imc.Media.GetAll(true))) {
                                mediaList.Add(media);
                        }
                    }
                    // Items from the relationship can repeat ones already taken from the person,
                    // so the merged list is de-duplicated once more.
                    mediaList =Utils.DeDuplicateMediaList(mediaList);
                }

            } else if (ro.SelectedRelationshipId != RelationshipID.None) {

                // With no selected relationship, mediaList stays the empty list created above.
                IMediaContainer imc = reportOptions.RootPerson.GetRelationship(ro.SelectedRelationshipId) as IMediaContainer;
                if (imc != null && imc.Media != null) {
                    mediaList = Utils.DeDuplicateMediaList(imc.Media.GetAll(true));
                }
            }

            // Remove non-person media?
            if (ro.UsePersonPhotos) {
                // Replaces the list with copies filtered by owner; RemoveNonpersonMedia decides
                // which owners each report type keeps.
                mediaList = RemoveNonpersonMedia(mediaList);
            }

        }

        /// <summary>
        /// Removal happens in a second pass because removing from the list while enumerating it
        /// would break the enumeration. Items that are not IOwned are kept.
        /// </summary>
        private static void RemoveRelationshipMedia(IList<IMedia> list) {
            List<IMedia> removeList = new List<IMedia>();
            foreach (IMedia m in list) {
                if ((m as IOwned) != null && (m as IOwned).Owner is IRelationship) {
                    removeList.Add(m);
                }
            }
            foreach (IMedia m in removeList) {
                list.Remove(m);
            }
        }

        /// <summary>
        /// Builds a new list instead of editing the input, wrapping each kept item in a new Media
        /// over a MediaData built from it. Items that are not IOwned are dropped. Person keeps
        /// person-owned items, and Relationship keeps relationship-owned items. Combined keeps
        /// relationship-owned items plus items owned by the root person; for example, in a Combined
        /// album an item owned by the spouse as a person is dropped.
        /// </summary>
        private IList<IMedia> RemoveNonpersonMedia(IList<IMedia> list) {
            IList<IMedia> newList = new List<IMedia>();
            PhotoAlbumReportType type = ((PhotoAlbumReportOptions)this.reportOptions).ReportType;
            foreach (IMedia m in list) {
                if (m is IOwned) {
                    IOwned owner = m as IOwned;
                    if (owner.Owner is IPerson && type == PhotoAlbumReportType.Person) {
                        newList.Add(new Media(new MediaData(m)));
                    } else if (owner.Owner is IRelationship
                        && type == PhotoAlbumReportType.Relationship) {
                        newList.Add(new Media(new MediaData(m)));
                    } else if (type == PhotoAlbumReportType.Combined) {
                        if (owner.Owner is IRelationship || (owner.Owner is IPerson 
                            && (owner.Owner as IPerson).ID == reportOptions.RootPerson.ID)
                            ) {
                            newList.Add(new Media(new MediaData(m)));
                        }
                    }
                }
            }

            return newList;
        }

        /// <summary>
        /// Order matters: the person block is written before any media rows. The caption sort runs
        /// only when the first item is an FtmLinkedMedia with Order 0, so a list whose items carry
        /// an order keeps that order. Cancellation is checked before each item and stops writing
        /// partway through the list.
        /// </summary>
        protected override void GenerateReportSpecificData(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {

            WritePersonInfo();

            InitMediaList();
            if (mediaList.Count != 0) {
                bool includePrivateMedia = ((PhotoAlbumReportOptions)reportOptions).IncludePrivateMedia;
                bool includeMediaDate = ((PhotoAlbumReportOptions)reportOptions).IncludeMediaDate;
                bool includeMediaDescription = ((PhotoAlbumReportOptions)reportOptions).IncludeMediaDescription;

                if (mediaList.Count > 0 && mediaList[0] is FTM.Data.FtmLinkedMedia
                    && ((FtmLinkedMedia)mediaList[0]).Order == 0) {
                    // Sorts a copy and wraps it in a new MediaList, so the list from InitMediaList
                    // is replaced rather than sorted in place.
                    List<IMedia> tempList = new List<IMedia>(mediaList);
                    tempList.Sort(CompareCaptions);
                    mediaList = new MediaList(tempList);
                }

                foreach (IMedia media in mediaList) {
                    if (CancelReportGeneration) {
                        return;
                    }

                    // Private items are written only when IncludePrivateMedia is set. Each
                    // remaining item must also pass the image check, which may open the file from
                    // disk.
                    if ((!media.IsPrivate) || includePrivateMedia) {
                        if (MediaIsSupportedImage(media)) {
                            WriteMediaItem(media, includeMediaDate, includeMediaDescription);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes one tabPerson element holding the root person's name and non-private birth,
        /// marriage and death dates, plus related names that depend on the report type. For
        /// non-Person types, the spouse from the selected relationship and their dates come first.
        /// For Person, the root's spouse and preferred parents follow, with Primary as colFather
        /// and Secondary as colMother. The ID of every person written is collected, and all are
        /// emitted as a comma-separated personIds value; for example, root 12 and spouse 45 give
        /// "12,45". With no root person, an empty tabPerson element is written.
        /// </summary>
        private void WritePersonInfo() {
            xmlWriter.WriteStartElement("tabPerson");

            if (this.reportOptions.RootPerson != null) {
                List<PersonID> personIdList = new List<PersonID>();
                personIdList.Add(this.reportOptions.RootPerson.ID);

                // Check name and date inclusion options in order to include any private name or date.
                IncludedItemOptions ieNames = ReportUtils.GetNameOptions(this.reportOptions.ItemsToIncludeOptions.IncludedItemsList);
                if (((PhotoAlbumReportOptions)this.reportOptions).ReportType
                    != PhotoAlbumReportType.Person) {
                    IRelationship preferredMarriage = this.reportOptions.RootPerson.GetRelationship(((PhotoAlbumReportOptions)this.reportOptions).SelectedRelationshipId);
                    if (preferredMarriage != null) {
                        IPerson spouse = ReportUtils.GetSpouse(this.reportOptions.RootPerson, preferredMarriage);
                        if (spouse != null) {
                            personIdList.Add(spouse.ID);
                            ReportUtils.WriteElement(xmlWriter, "colSpouse", ReportUtils.FormatPersonName(spouse, ieNames));
                            if (spouse.Birth != null && !ReportUtils.PreferredFactIsPrivate(spouse, FactTypeID.Birth)) {
                                if (spouse.Birth.Date != null) {
                                    ReportUtils.WriteElement(xmlWriter, "colSpouseBirthDate", spouse.Birth.Date.ToString());
                                }
                            }
                            if (spouse.Death != null && spouse.Death.Date != null && !ReportUtils.PreferredFactIsPrivate(spouse, FactTypeID.Death)) {
                                ReportUtils.WriteElement(xmlWriter, "colSpouseDeathDate", spouse.Death.Date.ToString());
                            }
                        }
                    }
                }
                ReportUtils.WriteElement(xmlWriter, "colName", ReportUtils.FormatPersonName(this.reportOptions.RootPerson, ieNames));
                // Dates...
                if (this.reportOptions.RootPerson.Birth != null
                    && this.reportOptions.RootPerson.Birth.Date != null && !ReportUtils.PreferredFactIsPrivate(this.reportOptions.RootPerson, FactTypeID.Birth)) {
                    ReportUtils.WriteElement(xmlWriter, "colBirthDate", this.reportOptions.RootPerson.Birth.Date.ToString());
                }
                if (this.reportOptions.RootPerson.Marriage != null
                    && this.reportOptions.RootPerson.Marriage.Date != null && !ReportUtils.PreferredFactIsPrivate(this.reportOptions.RootPerson, FactTypeID.Marriage)) {
                    ReportUtils.WriteElement(xmlWriter, "colMarriageDate", this.reportOptions.RootPerson.Marriage.Date.ToString());
                }
                if (this.reportOptions.RootPerson.Death != null
                    && this.reportOptions.RootPerson.Death.Date != null && !ReportUtils.PreferredFactIsPrivate(this.reportOptions.RootPerson, FactTypeID.Death)) {
                    ReportUtils.WriteElement(xmlWriter, "colDeathDate", this.reportOptions.RootPerson.Death.Date.ToString());
                }
                if (((PhotoAlbumReportOptions)this.reportOptions).ReportType
                    == PhotoAlbumReportType.Person) {
                    if (this.reportOptions.RootPerson.Spouse != null) {
                        ReportUtils.WriteElement(xmlWriter, "colSpouse", ReportUtils.FormatPersonName(this.reportOptions.RootPerson.Spouse, ieNames));
                        personIdList.Add(this.reportOptions.RootPerson.Spouse.ID);
                    }
                    // Parents
                    IRelationship parents = this.reportOptions.RootPerson.GetPreferredParents();
                    if (parents != null) {
                        if (parents.Primary != null) {
                            ReportUtils.WriteElement(xmlWriter, "colFather", ReportUtils.FormatPersonName(parents.Primary, ieNames));
                            personIdList.Add(parents.Primary.ID);
                        }
                        if (parents.Secondary != null) {
                            ReportUtils.WriteElement(xmlWriter, "colMother", ReportUtils.FormatPersonName(parents.Secondary, ieNames));
                            personIdList.Add(parents.Secondary.ID);
                        }
                    }
                }
                // The capacity is only an initial size; the builder grows as longer IDs are
                // appended.
                StringBuilder sb = new StringBuilder(personIdList.Count * 2);
                for (int k = 0; k < personIdList.Count; k++) {
                    // On cancellation the loop stops early, and personIds is still written with
                    // only the IDs appended so far.
                    if (CancelReportGeneration) {
                        break;
                    }

                    PersonID pId = personIdList[k];
                    sb.Append((int)pId);
                    if (k + 1 < personIdList.Count) {
                        sb.Append(",");
                    }
                }
                ReportUtils.WriteElement(xmlWriter, "personIds", sb.ToString());
            }

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Orders by caption, falling back to the file name, comparing case-insensitively under the
        /// current UI culture. A null key sorts before any string, and two nulls compare equal. For
        /// example, "attic" sorts before "Beach" despite the difference in case.
        /// </summary>
        private static int CompareCaptions(IMedia x, IMedia y) {
            int compareResult;
            string xString = GetMediaFieldToSortBy(x);
            string yString = GetMediaFieldToSortBy(y);
            if (xString == null) {
                if (yString == null) {
                    compareResult = 0;
                } else {
                    compareResult = -1;
                }
            } else {
                compareResult = yString == null ? 1 : string.Compare(xString, yString, true, Thread.CurrentThread.CurrentUICulture);
            }
            return compareResult;
        }

        /// <summary>
        /// Returns the caption, or the file name without its directory when the caption is null or
        /// empty. If the file name is rejected with ArgumentException, the null or empty caption is
        /// returned unchanged.
        /// </summary>
        private static string GetMediaFieldToSortBy(IMedia media) {
            string mediaToSortBy = media.Caption;
            if (string.IsNullOrEmpty(mediaToSortBy)) {
                try {
                    mediaToSortBy = Path.GetFileName(media.Filename);
                }
                catch (ArgumentException) {
                    // Ignore invalid filename
                }
            }

            return mediaToSortBy;
        }

        /// <summary>
        /// Extensions accepted without opening the file; matching against them ignores case.
        /// </summary>
        private static readonly string[] supportedImageTypes = {
                                                                   ".jpg", ".jpeg", ".bmp", ".gif", ".tif", ".tiff", ".png",
                                                                   ".emf", ".wmf", ".tap"
                                                               };

        /// <summary>
        /// A listed extension is accepted without touching the file; for example, "a.JPG" matches
        /// ".jpg". A file with no extension, or with an unlisted one such as ".psd", is accepted
        /// only if Image.FromFile succeeds. The loaded image is disposed at once because only
        /// loadability matters. A missing or unreadable file returns false rather than throwing.
        /// </summary>
        private static bool MediaIsSupportedImage(IMedia media) {
            bool validMediaFileLoaded = false;
            string extension = Path.GetExtension(media.Filename);
            if (!string.IsNullOrEmpty(extension)) {
                for (int i = 0; i < supportedImageTypes.Length; i++) {
                    if (string.Compare(extension, supportedImageTypes[i], true) == 0) {
                        validMediaFileLoaded = true;
                        break;
                    }
                }
            } else {
                try {
                    using (Image.FromFile(media.Filename)) {
                    }
                    validMediaFileLoaded = true;
                } catch (OutOfMemoryException) {
                    // Trying to load a file that is invalid for an image, that's fine, it might be a video
                } catch (FileNotFoundException) {
                    // Missing media file.
                } catch (ArgumentException) {
                    // Ignore invalid filename
                }
            }

            // Reached for unlisted extensions, and again for files without an extension whose
            // first load failed. Every exception is caught, so a bad file only excludes its item.
            if (!validMediaFileLoaded) {
                // Try default loaders...
                try {
                    using (Image.FromFile(media.Filename)) {
                    }
                    // It worked, yay
                    validMediaFileLoaded = true;
                }
                catch (Exception) {
                    // Don't care
                }
            }

            return validMediaFileLoaded;
        }

        /// <summary>
        /// Writes one tabMedia element. The caption column joins the caption (or the file name when
        /// the caption is empty) with the date and the description when requested, one per line.
        /// For example, caption "Wedding", date "1950" and includeDesc false give "Wedding" and
        /// "1950" on two lines. A null date or description becomes an empty line under string.Join.
        /// </summary>
        private void WriteMediaItem(IMedia media, bool includeDate, bool includeDesc) {
            xmlWriter.WriteStartElement("tabMedia");
            
            ReportUtils.WriteElement(xmlWriter, "colID", media.ID.ToString());
            ReportUtils.WriteElement(xmlWriter, "colFilename", media.Filename);
            ReportUtils.WriteElement(xmlWriter, "colIsPrivate", media.IsPrivate.ToString());

            List<string> captionFields = new List<string>(
                new[] { 
                    string.IsNullOrEmpty(media.Caption)
                        ? Path.GetFileName(media.Filename) :
                        media.Caption
                });
            if (includeDate) {
                captionFields.Add(media.Date);
            }
            if (includeDesc) {
                captionFields.Add(media.Description);
            }
            ReportUtils.WriteElement(xmlWriter, "colCaption", string.Join(Environment.NewLine, captionFields.ToArray()));

            xmlWriter.WriteEndElement();
        }
        #endregion //Private Methods
    }
}
