/*
 * Shows the web links of the currently selected person in a tab view and lets the user add, edit,
 * delete and open them. Adds and edits go through a dialog and run inside a data command scope,
 * then are announced on global event topics. The presenter subscribes to those same topic names,
 * so each change it publishes triggers a reload of the list from the selected person followed by a
 * view refresh. The list is also reloaded on a global refresh and whenever the work item is
 * activated. CurrentWebLink holds the link most recently added or changed and is cleared when that
 * link is deleted.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FTM.Data.Commands.WebLinks;
using FTM.Shared;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    public class WebLinksTabViewPresenter : Presenter<IWebLinksTabView>
    {
        /// <summary>
        /// Null until the first load; it is kept unchanged when a reload finds no container.
        /// </summary>
        private IList<IWebLink> _webLinks;

        [EventPublication("WebLinkAdded", PublicationScope.Global)]
        public event EventHandler<EventArgs<IWebLink>> LinkAdded;

        [EventPublication("WebLinkChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs<IWebLink>> LinkChanged;

        [EventPublication("WebLinkDeleted", PublicationScope.Global)]
        public event EventHandler<EventArgs<WebLinkData>> LinkDeleted;

        /// <summary>
        /// Returns the data layer object
        /// </summary>
        [ServiceDependency]
        public IDataService DataService { get; set; }

        internal bool IsReadOnly
        {
            get { return DataService.IsReadOnly; }
        }

        internal IList<IWebLink> WebLinks
        {
            get { return _webLinks; }
        }

        internal bool HasWebLinks
        {
            // False both before any load and when the loaded list is empty.
            get { return _webLinks != null && _webLinks.Count > 0; }
        }

        internal IWebLink CurrentWebLink { get; set; }

        internal IPerson SelectedPerson
        {
            get
            {
                // The person is read from the root work item's state and fetched again from the
                // data service by ID, so callers get the data layer's object; a null state entry
                // makes person.ID throw.
                var person = (IPerson)WorkItem.RootWorkItem.State["SelectedPerson"];                
                return DataService.People.Get(person.ID);
            }
        }

        #region Constructor

        public WebLinksTabViewPresenter()
        {
        }

        /// <summary>
        /// The activation handler is attached here and detached in OnTearingDown, so a torn-down
        /// presenter no longer reloads.
        /// </summary>
        public override void OnBuiltUp(string id)
        {
            WorkItem.Activated += WorkItem_Activated;
            base.OnBuiltUp(id);
        }

        public override void OnTearingDown()
        {
            WorkItem.Activated -= WorkItem_Activated;
            base.OnTearingDown();
        }

        #endregion

        #region Subscriptions

        [EventSubscription("GlobalRefresh", ThreadOption.UserInterface)]
        public void OnGlobalRefresh(object sender, System.EventArgs args)
        {
            UpdateWebLinks(SelectedPerson as IWebLinkContainer);
        }

        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> args)
        {
            View.PreferencesChanged(args.Data);
        }

        [EventSubscription("WebLinkAdded", ThreadOption.UserInterface)]
        public void HandleLinksAdded(object sender, EventArgs<IWebLink> args)
        {
            // The new link is remembered before the reload, so it is already set when the view
            // refreshes.
            CurrentWebLink = args.Data;
            UpdateWebLinks(SelectedPerson as IWebLinkContainer);
        }

        [EventSubscription("WebLinkChanged", ThreadOption.UserInterface)]
        public void HandleLinksChanged(object sender, EventArgs<IWebLink> args)
        {
            CurrentWebLink = args.Data;
            UpdateWebLinks(SelectedPerson as IWebLinkContainer);
        }

        [EventSubscription("WebLinkDeleted", ThreadOption.UserInterface)]
        public void HandleLinksDeleted(object sender, EventArgs<WebLinkData> args)
        {
            // The deleted event carries WebLinkData rather than the link object, so the match is
            // made by ID.
            if (CurrentWebLink != null && CurrentWebLink.ID == args.Data.ID)
            {
                CurrentWebLink = null;
            }
            UpdateWebLinks(SelectedPerson as IWebLinkContainer);
        }

        #endregion

        #region Publications

        private void OnWebLinkAdded(IWebLink webLink)
        {
            // The null check skips raising the event when nothing is subscribed.
            if (LinkAdded != null)
            {
                LinkAdded(this, new EventArgs<IWebLink>(webLink));
            }
        }

        private void OnWebLinkChanged(IWebLink webLink)
        {
            if (LinkChanged != null)
            {
                LinkChanged(this, new EventArgs<IWebLink>(webLink));
            }
        }

        private void OnWebLinkDeleted(WebLinkData webLink)
        {
            if (LinkDeleted != null)
            {
                LinkDeleted(this, new EventArgs<WebLinkData>(webLink));
            }
        }

        #endregion

        #region Main

        internal void UpdateWebLinks(IWebLinkContainer container)
        {
            // When the selected person is not an IWebLinkContainer, the previous list stays in
            // place but the view is still refreshed.
            if (container != null)
            {
                _webLinks = container.WebLinks.GetAll();
            }

            View.RefreshLinks();
        }

        internal void CreateWebLink()
        {
            using (var dlg = new AddEditWebLinkDialog())
            {
                dlg.DialogTitle = string.Format(GlobalStrings.WebLinkAddDlgTitle, SelectedPerson.Name.ToString());
                // A cancelled dialog leaves the data untouched and publishes nothing.
                if (DialogResult.OK == dlg.ShowDialog())
                {
                    // The link is created inside the command object's scope, which is disposed
                    // when the block ends.
                    using (new CommandCreateWebLink())
                    {
                        var person = SelectedPerson as IWebLinkContainer;
                        if (person != null)
                        {
                            // The link is built from the dialog's data; the added event is raised
                            // only when the person can hold links.
                            var webLink = person.WebLinks.Create(dlg.WebLinkData);                            
                            OnWebLinkAdded(webLink);
                        }
                    }
                }
            }
        }

        internal void EditWebLink(IWebLink webLink)
        {
            using (var dlg = new AddEditWebLinkDialog())
            {
                dlg.DialogTitle = string.Format(GlobalStrings.WebLinkEditDlgTitle, SelectedPerson.Name.ToString());
                dlg.WebLink = webLink;
                if (DialogResult.OK == dlg.ShowDialog())
                {
                    using (new CommandEditWebLink())
                    {
                        var data = dlg.WebLinkData;
                        // Assignments and the changed event happen only on a real difference. For
                        // example, if only the URL is edited, the name and URL are both assigned
                        // and one event is raised.
                        if (!webLink.Name.Equals(data.Name) || !webLink.URL.Equals(data.URL))
                        {
                            webLink.Name = data.Name;
                            webLink.URL = data.URL;
                            OnWebLinkChanged(webLink);
                        }
                    }
                }
            }
        }

        internal void RemoveWebLink(IWebLink webLink)
        {
            using (new CommandDeleteWebLink())
            {
                // The cast is direct, and Delete returns the removed link's data, which becomes
                // the deleted event's payload.
                var webLinkData = ((IWebLinkContainer)SelectedPerson).WebLinks.Delete(webLink);
                OnWebLinkDeleted(webLinkData);
            }
        }

        internal void GotoWebLink(IWebLink webLink)
        {
            // A null link or an empty URL opens nothing.
            if (webLink != null && !string.IsNullOrEmpty(webLink.URL))
            {
                Utils.OpenUrlInBrowser(webLink.URL);
            }
        }

        #endregion

        #region Event Handlers

        private void WorkItem_Activated(object sender, System.EventArgs args)
        {
            // Reloading on activation lets the tab pick up the person selected while it was
            // inactive.
            UpdateWebLinks(SelectedPerson as IWebLinkContainer);
        }

        #endregion

    }
}
