/*
 * Presenter behind the thumbnail view: it works out which person is shown, chooses that person's
 * photo or a sex-based silhouette, and pushes the image to the view through IThumbnailView. It
 * refreshes the display when its work item is activated, when an override person is set or
 * cleared, and when MediaDeleted, MediaLinkDeleted or MediaChanged arrive while the work item is
 * active. Menu actions are forwarded as named work item commands. IsSilhouette, shared with the
 * view, tracks whether the shown image is a fallback.
 */
using System;
using System.Drawing;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using EventArgs = System.EventArgs;

namespace FTM.UI.Common
{
	public class ThumbnailViewPresenter : Presenter<IThumbnailView>
	{
	    private IPerson _overridePerson = null;

		[EventPublication("MediaChanged", PublicationScope.Global)]
		public event EventHandler<FTM.Shared.EventArgs<Tuple<FTM.Shared.MediaEventArgs, bool>>> MediaChanged;

		[ServiceDependency]
		public IDataService DataService { get; set; }

	    internal IPerson SelectedPerson
	    {
		    get
		    {
			    // The person comes from the root work item's SelectedPerson state, is replaced by
			    // the override person when one is set, and falls back to the data service's
			    // current person when the ID is PersonID.None.
			    var personId = ID.Get<PersonID>(this.WorkItem.RootWorkItem.State["SelectedPerson"]);
			    if (this._overridePerson != null)
				    personId = this._overridePerson.ID;
			    if (personId == PersonID.None)
				    personId = this.DataService.CurrentPerson;

			    return this.DataService.People.Get(personId);
		    }
	    }

	    /// <summary>
	    /// True only for a person whose Photo filename passes IsImage or IsAwalk, and only while no
	    /// silhouette is shown.
	    /// </summary>
	    internal bool HasPersonPhoto =>
		    this.SelectedPerson?.Photo != null &&
			        (FTM.Shared.ImageUtils.IsImage(this.SelectedPerson.Photo.Filename) || 
			         FTM.Shared.ImageUtils.IsAwalk(this.SelectedPerson.Photo.Filename))
                && !this.IsSilhouette;


        internal bool IsSilhouette { get; set; }

		public override void OnBuiltUp(String id)
		{
			// Subscribed here and removed in OnTearingDown so a torn-down presenter stops reacting
			// to activation.
			this.WorkItem.Activated += this.WorkItem_Activated;

			base.OnBuiltUp(id);
		}

		public override void OnTearingDown()
		{
			this.WorkItem.Activated -= this.WorkItem_Activated;

			base.OnTearingDown();
		}

		[EventSubscription("MediaDeleted", ThreadOption.UserInterface), EventSubscription("MediaLinkDeleted", ThreadOption.UserInterface)]
		public void OnMediaDeleted(Object sender, FTM.Shared.MediaEventArgs args)
		{
			if (this.WorkItem.Status == WorkItemStatus.Active && this.SelectedPerson != null)
				this.UpdatePersonPhoto(this.SelectedPerson.Photo);
		}

		[EventSubscription("MediaChanged", ThreadOption.UserInterface)]
		public void OnMediaChanged(Object sender, FTM.Shared.EventArgs<Tuple<FTM.Shared.MediaEventArgs, bool>> args)
		{
			// Events whose sender is this presenter itself are ignored.
			if (sender != this && this.WorkItem.Status == WorkItemStatus.Active && this.SelectedPerson != null)
				this.UpdatePersonPhoto(this.SelectedPerson.Photo);
		}

		internal void AddPhoto()
		{
			this.WorkItem.Commands["AddNewPicture"].Execute();
		}

		internal void LinkToPhoto()
		{
			this.WorkItem.Commands["LinkToExistingPicture"].Execute();
		}

		internal void UnlinkPhoto()
		{
			this.WorkItem.Commands["DoNotShowPicture"].Execute();
		}

		internal void ViewPhoto()
		{
			this.WorkItem.Commands["ViewPicture"].Execute();
		}

		internal void RefreshPhoto()
		{
			this.WorkItem.Commands["RefreshThumbnail"].Execute();
		}

		internal Image GetPersonImage(IMedia media)
		{
			if (media == null)
				return null;

		    return FTM.Shared.Controls.ImageProcessing.ImageUtils.GetMediaImage(media);
		}

		internal Image GetSilhouette()
		{
			Image silhouette;
			if (this.SelectedPerson.Sex == Sex.Female)
				silhouette = FTM.Shared.GlobalResources.female_pink;
			else if (this.SelectedPerson.Sex == Sex.Male)
				silhouette = FTM.Shared.GlobalResources.male_blue;
			else
				silhouette = FTM.Shared.GlobalResources.silhouette_unknown;

			return silhouette;
		}

		private void UpdatePersonPhoto(IMedia media)
		{
			// A null media means no photo, so the silhouette is used and IsSilhouette records
			// that.
			this.IsSilhouette = media == null;

			Image photo;
            if (!this.IsSilhouette)
			{
				photo = this.GetPersonImage(media);
			}
			else
			{
				photo = this.GetSilhouette();
			}

			this.View.UpdatePersonPhoto(photo);
		}

		private void WorkItem_Activated(Object sender, EventArgs args)
		{
			// Cleared before the view reloads, which sets it again if it has to fall back to a
			// silhouette.
			this.IsSilhouette = false;
			if (this.SelectedPerson != null)
			{
				this.View.UpdatePersonMedia(this.SelectedPerson.Photo);
			}
		}

	    internal void SetOverridePerson(IPerson person)
	    {
	        _overridePerson = person;
	        View.UpdatePersonMedia(SelectedPerson.Photo);
	    }

	    internal void ClearOverridePerson()
	    {
	        _overridePerson = null;
	        View.UpdatePersonMedia(SelectedPerson.Photo);
	    }
    }
}
