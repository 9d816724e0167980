/*
 * Presents publication categories and their items in a list view, passing queries and selections
 * to an injected PublicationTypesList. The last category passed to SelectItem is kept so that a
 * saved-book title change can repeat that selection. Settings-change and focus events are passed
 * on to the view on the UI thread.
 */
using System;
using System.Collections.Generic;
using FTM.UI.Common;
using FTM.UI.PublishModule.Models;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.SmartClient.Library;
using FTM.Shared;


namespace FTM.UI.PublishModule {
    public class PublishCollectionListViewPresenter : Presenter<IPublishCollectionListView> {
        PublicationTypesList pubTypesList;
        string _selectedCategory = "";
        ~PublishCollectionListViewPresenter() {
            Dispose(false);
        }
        [Dependency]
        public PublicationTypesList PubTypesList {
            set {
                pubTypesList = value;
            }
        }

        public void DeselectItem() {
            // Only clears the shared BookMode flag; the remembered category stays as it is.
            WorkItem.RootWorkItem.State["BookMode"] = false;
        }

        public void SelectItem(string text) {
            // Stored first so that later title-change events can repeat the selection.
            _selectedCategory = text;
            pubTypesList.Select(text);
        }

        internal List<string> GetPublicationTypes() {
            return pubTypesList.GetPublicationTypes();
        }
        internal List<string> GetPublicationTypeItems(string header) {
            return pubTypesList.GetPublicationTypeItems(header);
        }

        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged> e) {
            View.PreferencesChanged(e.Data);
        }

        [EventSubscription("FocusPublishCollectionLeftView", ThreadOption.UserInterface)]
        public void OnFocusPublishCollectionLeftView(object sender, EventArgs eventArgs) {
            View.ReceiveFocus();
        }

        [EventSubscription("SavedBookTitleChanged", ThreadOption.UserInterface)]
        public void OnSavedBookTitleChanged(object sender, EventArgs eventArgs) {
            // Re-running Select for the saved-books category reloads its list; events for any
            // other category are ignored.
            if (_selectedCategory.Equals(SavedPublicationsResources.K_SavedBooks)) {
                pubTypesList.Select(_selectedCategory);
            }
        }
    }
}
