/*
 * Host panel for the places edit area that shows one child view at a time: a links view for the
 * selected place or a person facts view for the selected person. The presenter decides when to
 * switch and creates the child views in its work item. This control docks the new view into
 * contentPanel and disposes the old one.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTM.UI.Common;
using FTM.Shared;
using TaldaTor.Shared;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using ProgramSettingsInfoChanged = FTM.UI.Common.ProgramSettingsInfoChanged;

namespace FTM.UI.PlaceModule
{
    [ToolboxItem(false)]
    [SmartPart]
    public partial class PlacesCollectionEditNavView : UserControl, IPlacesCollectionEditNavView
    {
        #region Members
        private Control _activeView;
        private PlacesCollectionEditNavViewPresenter _presenter;
        #endregion

        public PlacesCollectionEditNavView()
        {
            InitializeComponent();           

            // Double buffering limits flicker when child views are swapped.
            this.DoubleBuffered = true;
            this.AutoSize = true;
            SetDisplayColors();
        }

        void IPlacesCollectionEditNavView.PreferencesChanged(FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged info)
        {
            if (info.HasFlag(ProgramSettingsInfoChanged.SettingsChanged.Display))
            {
                SetDisplayColors();
            }
        }

        private void SetDisplayColors()
        {
            this.BackColor = Settings.Default.ControlLightColor;
        }

        [CreateNew]
        public PlacesCollectionEditNavViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        /// <summary>
        /// Does nothing if a links view is already shown, so repeated calls neither rebuild it nor
        /// pass it a new place.
        /// </summary>
        void IPlacesCollectionEditNavView.ShowLinksView()
        {
            if(!(_activeView is PlacesLinksView))
            {
                HideCurrentView();
                // This local shadows the field of the same name; the field is assigned a few lines
                // below, after the view has been added and filled.
                PlacesLinksView _activeView = _presenter.CreateLinksView();
                _activeView.Location = new Point(0, 0);
                _activeView.Dock = DockStyle.Fill;
                contentPanel.Controls.Add(_activeView);
                // The view receives the presenter's current place before it becomes visible, and
                // that place may still be null.
                _activeView.DisplayPersonLinks(_presenter.SelectedPlace);
                this._activeView = _activeView;
                _activeView.Visible = true;
            }
        }

        void IPlacesCollectionEditNavView.ShowPersonView()
        {
            if (!(_activeView is PlacesPersonFactsView))
            {
                HideCurrentView();
                PlacesPersonFactsView _activeView = _presenter.CreatePersonFactsView();
                _activeView.Location = new Point(0, 0);
                _activeView.Dock = DockStyle.Fill;
                contentPanel.Controls.Add(_activeView);
                // Unlike in ShowLinksView, the field is set before the person is passed in.
                this._activeView = _activeView;
                _activeView.HandlePersonSelected(_presenter.SelectedPerson);
                _activeView.Visible = true;
            }
        }
        /// <summary>
        /// Removes and disposes the current child, then clears the field so the type checks in the
        /// Show methods see no view.
        /// </summary>
        private void HideCurrentView()
        {
            if (_activeView != null)
            {
                _activeView.Visible = false;
                contentPanel.Controls.Remove(_activeView);
                _activeView.Dispose();
                _activeView = null;
            }
        }
    }
}
