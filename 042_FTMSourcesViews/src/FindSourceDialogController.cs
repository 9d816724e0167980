/*
 * Shows the find-source dialog modally and hands the chosen source back to the work item. Run
 * builds the dialog once, fills in the current source, person and media, shows it in the
 * "ModalWindows" workspace, then stores its source under "SelectedCitation" and keeps its media.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Collections;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace FTM.Sources.Views
{
  public class FindSourceDialogController : WorkItemController
  {
    private FindSourceDialog _sourceDialog;

    /// <summary>
    /// True to replace selected source with each source selected. False to Link
    /// sources.
    /// </summary>
    public bool Replacing
    {
      get;
      set;
    }

    [State("SelectedCitation")]
    public ICitation Source
    {
      get;
      set;
    }

    [State("SelectedPerson")]
    public IPerson SelectedPerson
    {
      get;
      set;
    }

		public IList<IMedia> Media
    {
      get;
      private set;
    }

    public override void Run()
    {
      try
      {
        // The dialog is built only on the first Run, so Replacing and Dock are set once; later
        // changes to Replacing do not reach it.
        if (this._sourceDialog == null)
        {
          this._sourceDialog = this.WorkItem.Items.AddNew<FindSourceDialog>();
          this._sourceDialog.Replacing = this.Replacing;
					this._sourceDialog.Dock = DockStyle.Fill;
				}
				this._sourceDialog.Source = this.Source;
				this._sourceDialog.SelectedPerson = this.SelectedPerson;
				// A source that holds media supplies its own list and clears any pending
				// "SelectedMedia"; otherwise the list comes from work item state, possibly null.
				IMediaContainer mediaContainer = this.Source as IMediaContainer;
				if (mediaContainer != null)
				{
					base.WorkItem.State["SelectedMedia"] = null;
					this._sourceDialog.Media = mediaContainer.Media.GetAll();
				}
				else
				{
					this._sourceDialog.Media = this.WorkItem.State["SelectedMedia"] as IList<IMedia>;
				}
				base.WorkItem.Workspaces["ModalWindows"].Show(_sourceDialog);
				base.WorkItem.State["SelectedCitation"] = _sourceDialog.Source;
				Source = _sourceDialog.Source;
				this.Media = this._sourceDialog.Media;
      }
      catch(TargetInvocationException)
      {
        // return without further action.
        return;
      }
    }
  }
}
