/*
 * Source view that inherits its display from CollectionView and is paired with its own presenter
 * when the ObjectBuilder container builds it.
 */
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

namespace FTM.UI.SourceModule
{
    [SmartPart]
    public class SourceCollectionView : CollectionView, ISourceCollectionView
    {
        private SourceCollectionViewPresenter _presenter;
        private System.ComponentModel.IContainer components;

        public SourceCollectionView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// CreateNew has the container inject a new presenter instead of a shared one; the setter
        /// then sets that presenter's View back to this view.
        /// </summary>
        [CreateNew]
        public SourceCollectionViewPresenter Presenter
        {
            set
            {
                this._presenter = value;
                this._presenter.View = this;
            }
        }

        private void InitializeComponent()
        {
        }
    }
}
