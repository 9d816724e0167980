/*
 * A WinForms user control, shown as a modal window through the smart-part framework, lists fact
 * types and lets the user add, edit, delete and inspect them. All data access and event publishing
 * go through the presenter, which the Presenter setter injects and links back to this view. On
 * load the list is filled from the presenter, each item's Tag keeps its IFactType, and selection
 * changes feed DisplayFactType. Deleting a type that still has facts goes through a move/delete
 * dialog that can copy those facts to another type first. The hosting window's size is saved to
 * settings once InitializeComponent has finished.
 */
using System;
using System.Collections.Generic;

using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.SmartClient.Library.Workspaces;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Data;
using FTM.Data.DB;
using FTM.Data.NextDB;
using FTM.Shared;
using Settings = FTM.Shared.Settings;

namespace FTM.UI.Common
{
	/// <summary>
	/// The Master Facts view enables the user to create, edit, and delete custom facts.
	/// </summary>
	[ToolboxItem(false)]
	[SmartPart]
	public class MasterFactsView : UserControl, IMasterFactsView, ISmartPartInfoProvider
	{
		/// <summary>
		/// Set only through the Presenter setter; every handler dereferences it, so a presenter
		/// must be injected before Load runs.
		/// </summary>
		MasterFactsViewPresenter _presenter;
		/// <summary>
		/// Stays false while InitializeComponent applies resource sizes, so SizeChanged events
		/// raised then do not overwrite the saved window size.
		/// </summary>
		bool _initialized;

		/// <summary>
		/// Initializes a new instance of the <see cref="MasterFactsView"/> class.
		/// </summary>
		public MasterFactsView()
		{
			_initialized = false;
			InitializeComponent();
			_initialized = true;

			// Initialize the help provider.
			helpProvider.HelpNamespace = FTM.Shared.Utils.GetHelpFilePath();
		}

		/// <summary>
		/// The base class handles the key first; F1 then opens help and reports the key as handled,
		/// whatever the base returned.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			bool result = base.ProcessCmdKey(ref msg, keyData);

			if (keyData == Keys.F1)
			{
				btnHelp_Click(null, null);
				result = true;
			}

			return result;
		}

		/// <summary>
		/// Initializes the presenter.
		/// </summary>
		/// <value>The presenter.</value>
		[CreateNew]
		public MasterFactsViewPresenter Presenter
		{
			// The [CreateNew] attribute has ObjectBuilder supply a new presenter, and the setter
			// points that presenter's View back at this control.
			set
			{
				_presenter = value;
				_presenter.View = this;
			}
		}

		/// <summary>
		/// Gets the smart part info.
		/// </summary>
		/// <param name="smartPartInfoType">Type of the smart part info.</param>
		/// <returns></returns>
		public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
		{
			ISmartPartInfo spInfo;
			// Window info is built when the requested type is WindowSmartPartInfo or one of its
			// base types; any other type is created through its parameterless constructor.
			if (smartPartInfoType.IsAssignableFrom(typeof(WindowSmartPartInfo)))
			{
				WindowSmartPartInfo wspInfo = new WindowSmartPartInfo();

				wspInfo.Modal = true;
				wspInfo.MinimizeBox = false;
				wspInfo.MaximizeBox = false;
				wspInfo.ControlBox = true;
				// The saved size is the one MasterFactsView_SizeChanged writes from the parent
				// window, so the window reopens at its last size.
				wspInfo.Width = Settings.Default.MasterFactsViewSize.Width;
				wspInfo.Height = Settings.Default.MasterFactsViewSize.Height;

				wspInfo.Keys["FormBorderStyle"] = FormBorderStyle.Sizable;
				// Enter and Esc both map to btnClose, whose DialogResult is Cancel.
				wspInfo.Keys["AcceptButton"] = btnClose;
				wspInfo.Keys["CancelButton"] = btnClose;
				wspInfo.Keys["FormStartPosition"] = FormStartPosition.CenterParent;
				wspInfo.Keys["ShowInTaskBar"] = false;
				// This minimum applies to the hosting window and is separate from the control's
				// own 304x320 minimum set in InitializeComponent.
				wspInfo.Keys["MinimumSize"] = new System.Drawing.Size(400, 438);
				wspInfo.Keys["SizeGripStyle"] = SizeGripStyle.Show;
				wspInfo.Keys["ShowIcon"] = false;

				spInfo = wspInfo;
			}
			else
			{
				spInfo = Activator.CreateInstance(smartPartInfoType) as ISmartPartInfo;
			}

			// Title and description are set on whichever info object was built.
			spInfo.Description = GlobalStrings.ManageFactsDescription;
			spInfo.Title = GlobalStrings.ManageFactsTitle;

			return spInfo;
		}

		/// <summary>
		/// Loads the fact types list with all of the fact types.
		/// </summary>
		/// <param name="sender">The control that initiated this event.</param>
		/// <param name="e">Arguments supplied by the event.</param>
		private void MasterFactsView_Load(object sender, EventArgs e)
		{
			this.lstFacts.Items.Clear();

			foreach (IFactType ft in _presenter.GetFactTypes())
			{
				// Types with the Name and Inncom IDs are never listed.
				if (ft.ID != FactTypeID.Name && ft.ID != FactTypeID.Inncom)
				{
					// The usage column checks flags in order: a type with both UsagePerson and
					// UsageShared shows Person, and one with neither shows Place.
					ListViewItem item = this.lstFacts.Items.Add(ft.ToString());

					// Display the fact type usage location
					if ((ft.Info & FactTypeInfo.UsagePerson) != 0)
					{
						item.SubItems.Add(GlobalStrings.FactTypePerson);
					}
					else if ((ft.Info & FactTypeInfo.UsageShared) != 0)
					{
						item.SubItems.Add(GlobalStrings.FactTypeShared);
					}
					else
					{
						item.SubItems.Add(GlobalStrings.FactTypePlace);
					}

					// Every other handler reads the fact type back from this Tag.
					item.Tag = ft;
				}
			}

			// select the first item in the list
			lstFacts.Items[0].Selected = true;

			// Selecting the first item above raises SelectedIndexChanged, which fills the detail
			// labels; this call then sizes the name column for the loaded list.
			lstFacts_SizeChanged(this, null);
		}

		/// <summary>
		/// Opens the custom fact dialog for adding a new fact.
		/// </summary>
		/// <param name="sender">The control that initiated this event.</param>
		/// <param name="e">Arguments supplied by the event.</param>
		private void btnAdd_Click(object sender, EventArgs e)
		{
			// Passing null as the fact type opens the dialog for a new type; the result is read
			// from dialog.IFactType only when OK is returned.
			using (CustomFactDialog dialog = new CustomFactDialog(_presenter.DataManager, null))
			{
				if (DialogResult.OK == dialog.ShowDialog())
				{
					this.Cursor = Cursors.WaitCursor;

					// Add the new fact type to the list and select the new item
					ListViewItem item = this.lstFacts.Items.Add(dialog.IFactType.ToString());

					// Display the fact type usage location
					if ((dialog.IFactType.Info & FactTypeInfo.UsagePerson) != 0)
					{
						item.SubItems.Add(GlobalStrings.FactTypePerson);
					}
					else if ((dialog.IFactType.Info & FactTypeInfo.UsageShared) != 0)
					{
						item.SubItems.Add(GlobalStrings.FactTypeShared);
					}
					else
					{
						item.SubItems.Add(GlobalStrings.FactTypePlace);
					}

					item.Tag = dialog.IFactType;
					// Re-sorting places the new item in order before it is selected and scrolled
					// into view.
					this.lstFacts.Sort();
					item.Selected = true;
					item.EnsureVisible();

					this.Cursor = Cursors.Default;
				}
			}
		}

		/// <summary>
		/// Opens the custom fact dialog for editing the selected fact.
		/// </summary>
		/// <param name="sender">The control that initiated this event.</param>
		/// <param name="e">Arguments supplied by the event.</param>
		private void btnEdit_Click(object sender, EventArgs e)
		{
			if (lstFacts.SelectedItems.Count > 0)
			{
                using (CustomFactDialog dialog = new CustomFactDialog(_presenter.DataManager, lstFacts.SelectedItems[0].Tag as IFactType))
				{
					if (DialogResult.OK == dialog.ShowDialog())
					{
						this.Cursor = Cursors.WaitCursor;

						// The change is published before the list and detail labels are refreshed.
						_presenter.SendFactTypeChanged(new EventArgs<IFactType>(dialog.IFactType));

						ListViewItem li = lstFacts.SelectedItems[0];
						// Only the name column is rewritten; the usage column keeps its earlier
						// text.
						li.SubItems[0].Text = dialog.IFactType.ToString();
						li.Tag = dialog.IFactType;
						// A rename can move the item, so the list is re-sorted; the li reference
						// stays valid across the sort.
						lstFacts.Sort();
						li.Selected = true;
						li.EnsureVisible();

						// Redisplay the fact type
						DisplayFactType(dialog.IFactType);

						// Get a list of facts of this type.
						IList<IFact> facts = _presenter.GetFacts(dialog.IFactType.ID);
						// Every fact of the edited type gets its own change notification, so views
						// showing those facts can pick up the new labels.
						foreach (IFact fact in facts)
							_presenter.OnFactChanged(new EventArgs<IFact>(fact));

						this.Cursor = Cursors.Default;
					}
				}
			}
		}

		/// <summary>
		/// Deletes the selected fact type.
		/// </summary>
		/// <param name="sender">The control that initiated this event.</param>
		/// <param name="e">Arguments supplied by the event.</param>
		private void btnDelete_Click(object sender, EventArgs e)
		{
			if (lstFacts.SelectedItems.Count > 0)
			{
				IFactType factType = lstFacts.SelectedItems[0].Tag as IFactType;

				// for each IFactContainer with this Fact Type, we need to change the
				// fact to have the new fact type.
				IList<IFact> facts = _presenter.GetFacts(factType.ID);

				// If we found one or more facts, open the move and delete dialog
				if (facts.Count != 0)
				{
					// The wait cursor covers building the dialog and is reset before it is shown.
					this.Cursor = Cursors.WaitCursor;

					using (CustomFactMoveDeleteDialog dialog = new CustomFactMoveDeleteDialog(this._presenter.DataManager, factType, facts))
					{
						// The dialog's GlobalRefresh is forwarded to the presenter through
						// OnGlobalRefresh.
						dialog.GlobalRefresh += new EventHandler<EventArgs>(OnGlobalRefresh);

						this.Cursor = Cursors.Default;

						if (DialogResult.OK == dialog.ShowDialog())
						{

							// When no target type was chosen this block is skipped, and only the
							// type deletion below runs.
							if (dialog.NewFactType != null)
							{

								// We want to move all of the facts to the new type
								DataManager dataManager = this._presenter.DataManager as DataManager;
								// The move needs the concrete DataManager for its NextDB managers;
								// if the cast fails no facts are moved, yet the type is still
								// deleted below.
								if (dataManager != null)
								{
									foreach (IFact fact in facts)
									{
										// get the original DB fact
										IDbFact dbFact = ((IDbManagersProvider)dataManager.NextDB).DbFactManager.Get((int)fact.ID);

										if (dbFact != null)
										{
											//create the new fact.
											IDbFact newFact = (IDbFact)(((IDbManagersProvider)dataManager.NextDB).DbFactManager.CreateFactByOriginalWithNewFactType(dbFact, (int)dialog.NewFactType.ID));

											// save the new fact, the original fact will be deleted as part of the move.
											if (newFact != null)
												newFact.Save();
										}
									}

									// Now go through each of the facts and remove them from their containers
									foreach (IFact fact in facts)
									{
										// Old facts are removed from their owners only after every
										// copy has been saved in the loop above.
										IFactContainer factContainer = (IFactContainer)(fact as IOwned).Owner;

										if (factContainer != null)
										{
											// Each delete runs inside its own PublishBehavior
											// scope, disposed right after that delete.
											using (new PublishBehavior(this, null, null))
											{
												factContainer.Facts.Delete(fact);
											}
										}
									}
								}

								// A global refresh is sent after the move, in addition to any the
								// dialog raised itself.
								OnGlobalRefresh(dialog, new System.EventArgs());
							}

							this.Cursor = Cursors.WaitCursor;
							// The type is deleted, the deletion is published, and then the list
							// item is removed, in that order.
							this._presenter.DeleteFactType(factType);
							
							_presenter.SendFactTypeDeleted(new EventArgs<IFactType>(factType));

							this.lstFacts.Items.Remove(this.lstFacts.SelectedItems[0]);
							// After removal the list's focused item is selected, which raises
							// SelectedIndexChanged and redisplays its details.
							this.lstFacts.FocusedItem.Selected = true;
							this.lstFacts.FocusedItem.EnsureVisible();

							this.Cursor = Cursors.Default;
						}
					}
				}
				else
				{
					string title = GlobalStrings.DeleteFactTypeTitle;
					string message = String.Format(GlobalStrings.DeleteFactTypeMessage, factType.ToString());

					// With no facts of this type, a yes/no prompt replaces the move dialog, and
					// the same deletion steps follow.
					if (DialogResult.Yes == MessageBox.Show(message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
					{
						this.Cursor = Cursors.WaitCursor;
						this._presenter.DeleteFactType(factType);
						
						_presenter.SendFactTypeDeleted(new EventArgs<IFactType>(factType));

						this.lstFacts.Items.Remove(this.lstFacts.SelectedItems[0]);
						this.lstFacts.FocusedItem.Selected = true;
						this.lstFacts.FocusedItem.EnsureVisible();

						this.Cursor = Cursors.Default;
					}
				}
			}
		}

		/// <summary>
		/// Used both as the dialog's GlobalRefresh handler and called directly after a move.
		/// </summary>
		void OnGlobalRefresh(object sender, EventArgs e)
		{
			_presenter.SendGlobalRefresh();
		}

		/// <summary>
		/// Displays the fact properties for the selected fact type.
		/// </summary>
		/// <param name="sender">The control that initiated this event.</param>
		/// <param name="e">Arguments supplied by the event.</param>
		private void lstFacts_SelectedIndexChanged(object sender, EventArgs e)
		{
			// SelectedIndexChanged also fires when the old item is deselected, with no item
			// selected; the guard ignores that call.
			if (lstFacts.SelectedItems.Count > 0)
			{
				DisplayFactType(lstFacts.SelectedItems[0].Tag as IFactType);
			}
		}

		/// <summary>
		/// Displays the fact type.
		/// </summary>
		/// <param name="factType">The fact type.</param>
		private void DisplayFactType(IFactType factType)
		{
			// Only user-defined types can be deleted.
			this.btnDelete.Enabled = (factType.Info & FactTypeInfo.UserDefined) != 0;

			txtLabel.Text = factType.Label;
			txtShortLabel.Text = factType.ShortLabel;
			txtAbbreviation.Text = factType.AbbreviatedLabel;

			if ((factType.Info & FactTypeInfo.UsagePerson) != 0)
			{
				txtType.Text = GlobalStrings.FactTypePerson;
			}
			else if ((factType.Info & FactTypeInfo.UsageShared) != 0)
			{
				txtType.Text = GlobalStrings.FactTypeShared;
			}
			else
			{
				txtType.Text = GlobalStrings.FactTypePlace;
			}

			// The type text is the usage followed by ", " and either FactTypeCustom or
			// FactTypePreDefined, for example FactTypeShared plus FactTypeCustom for a shared
			// user-defined type.
			if ((factType.Info & FactTypeInfo.UserDefined) != 0)
			{
				this.txtType.Text += string.Format(", {0}", GlobalStrings.FactTypeCustom);
			}
			else
			{
				this.txtType.Text += string.Format(", {0}", GlobalStrings.FactTypePreDefined);
			}

			// The three attribute checks run in order and later matches overwrite earlier ones.
			// All three flags give FactTypeDatePlaceDesc, and HasDescription alone gives
			// FactTypeDesc. Date alone or place alone matches none, and the label keeps its
			// earlier text.
			if (FactTypeInfo.HasDescription == (factType.Info & FactTypeInfo.HasDescription))
			{
				this.txtAttributes.Text = GlobalStrings.FactTypeDesc;
			}

			FactTypeInfo datePlace = FactTypeInfo.HasDate | FactTypeInfo.HasPlace;
			if (datePlace == (factType.Info & datePlace))
			{
				this.txtAttributes.Text = GlobalStrings.FactTypeDatePlace;
			}

			FactTypeInfo datePlaceDesc = FactTypeInfo.HasDescription | FactTypeInfo.HasDate | FactTypeInfo.HasPlace;
			if (datePlaceDesc == (factType.Info & datePlaceDesc))
			{
				this.txtAttributes.Text = GlobalStrings.FactTypeDatePlaceDesc;
			}
		}

		private void lstFacts_SizeChanged(object sender, EventArgs e)
		{
			// The name column fills the space left by the usage column, the scroll bar and a
			// 4-pixel margin: a 400-wide list with a 100-wide usage column and a 17-wide scroll
			// bar gives 400-100-17-4 = 279.
			this.colFacts.Width = this.lstFacts.Width - this.colShared.Width - SystemInformation.VerticalScrollBarWidth - 4;
		}

		private void MasterFactsView_SizeChanged(object sender, EventArgs e)
		{
			// Don't set the size until initialization is complete.
			if (_initialized && this.Parent != null)
			{
				// The parent window's size is stored, not this control's, which matches the Width
				// and Height read in GetSmartPartInfo.
				Settings.Default.MasterFactsViewSize = this.Parent.Size;
			}
		}

		private void btnHelp_Click(object sender, EventArgs e)
		{
			FTM.Shared.HelpUtility.ShowHelp(
				helpProvider.HelpNamespace,
				helpProvider.GetHelpNavigator(this),
				helpProvider.GetHelpKeyword(this));
		}

		/// <summary>
		/// This handler is the one wired to btnHelp's Click; btnHelp_Click, with the same body,
		/// serves the F1 key.
		/// </summary>
		private void btnHelp_Click_1(object sender, EventArgs e)
		{
			FTM.Shared.HelpUtility.ShowHelp(
				helpProvider.HelpNamespace,
				helpProvider.GetHelpNavigator(this),
				helpProvider.GetHelpKeyword(this));
		}

		private void btnEditData_Click(object sender, EventArgs e)
		{
			if (lstFacts.SelectedItems.Count > 0)
			{
				IFactType factType = lstFacts.SelectedItems[0].Tag as IFactType;
				// Editing the data is left entirely to the presenter, which is given the selected
				// fact type.
				this._presenter.EditFactData(factType);
			}
		}

		/// <summary>
		/// Clean up any resources associated with this view.
		/// </summary>
		/// <param name="disposing">Non-zero if Dispose has been called</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_presenter != null)
				{
					// The presenter is disposed together with the view.
					_presenter.Dispose();
				}

				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Private Methods

		private void lstFacts_DoubleClick(object sender, EventArgs e)
		{
			// A double-click runs the same path as the Edit button, including its no-selection
			// guard.
			btnEdit_Click(this, e);
		}

		#endregion

		#region Component Designer generated code

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ListView lstFacts;
		private System.Windows.Forms.ColumnHeader colFacts;
		private System.Windows.Forms.ColumnHeader colShared;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnEdit;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnHelp;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Label lblType;
		private System.Windows.Forms.Label lblLabel;
		private System.Windows.Forms.Label lblShortLabel;
		private System.Windows.Forms.Label lblAbbreviation;
		private System.Windows.Forms.Label lblAttributes;
		private System.Windows.Forms.Label txtType;
		private System.Windows.Forms.Label txtLabel;
		private System.Windows.Forms.Label txtShortLabel;
		private System.Windows.Forms.Label txtAbbreviation;
		private System.Windows.Forms.Label txtAttributes;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.Button btnEditData;

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MasterFactsView));
			this.lstFacts = new System.Windows.Forms.ListView();
			this.colFacts = new System.Windows.Forms.ColumnHeader();
			this.colShared = new System.Windows.Forms.ColumnHeader();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnEdit = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnHelp = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.lblType = new System.Windows.Forms.Label();
			this.lblLabel = new System.Windows.Forms.Label();
			this.lblShortLabel = new System.Windows.Forms.Label();
			this.lblAbbreviation = new System.Windows.Forms.Label();
			this.lblAttributes = new System.Windows.Forms.Label();
			this.txtType = new System.Windows.Forms.Label();
			this.txtLabel = new System.Windows.Forms.Label();
			this.txtShortLabel = new System.Windows.Forms.Label();
			this.txtAbbreviation = new System.Windows.Forms.Label();
			this.txtAttributes = new System.Windows.Forms.Label();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.btnEditData = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lstFacts
			// 
			resources.ApplyResources(this.lstFacts, "lstFacts");
			this.lstFacts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.colFacts,
				this.colShared});
			this.lstFacts.FullRowSelect = true;
			this.lstFacts.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
				((System.Windows.Forms.ListViewGroup)(resources.GetObject("lstFacts.Groups"))),
				((System.Windows.Forms.ListViewGroup)(resources.GetObject("lstFacts.Groups1")))});
			this.lstFacts.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.helpProvider.SetHelpKeyword(this.lstFacts, resources.GetString("lstFacts.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.lstFacts, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lstFacts.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.lstFacts, resources.GetString("lstFacts.HelpString"));
			this.lstFacts.HideSelection = false;
			this.lstFacts.MultiSelect = false;
			this.lstFacts.Name = "lstFacts";
			this.lstFacts.ShowGroups = false;
			this.helpProvider.SetShowHelp(this.lstFacts, ((bool)(resources.GetObject("lstFacts.ShowHelp"))));
			this.lstFacts.ShowItemToolTips = true;
			this.lstFacts.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.lstFacts.UseCompatibleStateImageBehavior = false;
			this.lstFacts.View = System.Windows.Forms.View.Details;
			this.lstFacts.SelectedIndexChanged += new System.EventHandler(this.lstFacts_SelectedIndexChanged);
			this.lstFacts.SizeChanged += new System.EventHandler(this.lstFacts_SizeChanged);
			this.lstFacts.DoubleClick += new System.EventHandler(this.lstFacts_DoubleClick);
			// 
			// colFacts
			// 
			resources.ApplyResources(this.colFacts, "colFacts");
			// 
			// colShared
			// 
			resources.ApplyResources(this.colShared, "colShared");
			// 
			// btnDelete
			// 
			resources.ApplyResources(this.btnDelete, "btnDelete");
			this.helpProvider.SetHelpKeyword(this.btnDelete, resources.GetString("btnDelete.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.btnDelete, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnDelete.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.btnDelete, resources.GetString("btnDelete.HelpString"));
			this.btnDelete.Name = "btnDelete";
			this.helpProvider.SetShowHelp(this.btnDelete, ((bool)(resources.GetObject("btnDelete.ShowHelp"))));
			this.btnDelete.UseVisualStyleBackColor = true;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnEdit
			// 
			resources.ApplyResources(this.btnEdit, "btnEdit");
			this.helpProvider.SetHelpKeyword(this.btnEdit, resources.GetString("btnEdit.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.btnEdit, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnEdit.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.btnEdit, resources.GetString("btnEdit.HelpString"));
			this.btnEdit.Name = "btnEdit";
			this.helpProvider.SetShowHelp(this.btnEdit, ((bool)(resources.GetObject("btnEdit.ShowHelp"))));
			this.btnEdit.UseVisualStyleBackColor = true;
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
			// 
			// btnAdd
			// 
			resources.ApplyResources(this.btnAdd, "btnAdd");
			this.helpProvider.SetHelpKeyword(this.btnAdd, resources.GetString("btnAdd.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.btnAdd, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnAdd.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.btnAdd, resources.GetString("btnAdd.HelpString"));
			this.btnAdd.Name = "btnAdd";
			this.helpProvider.SetShowHelp(this.btnAdd, ((bool)(resources.GetObject("btnAdd.ShowHelp"))));
			this.btnAdd.UseVisualStyleBackColor = true;
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnHelp
			// 
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.helpProvider.SetHelpKeyword(this.btnHelp, resources.GetString("btnHelp.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.btnHelp, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnHelp.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.btnHelp, resources.GetString("btnHelp.HelpString"));
			this.btnHelp.Name = "btnHelp";
			this.helpProvider.SetShowHelp(this.btnHelp, ((bool)(resources.GetObject("btnHelp.ShowHelp"))));
			this.btnHelp.UseVisualStyleBackColor = true;
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click_1);
			// 
			// btnClose
			// 
			resources.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.helpProvider.SetHelpKeyword(this.btnClose, resources.GetString("btnClose.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.btnClose, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnClose.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.btnClose, resources.GetString("btnClose.HelpString"));
			this.btnClose.Name = "btnClose";
			this.helpProvider.SetShowHelp(this.btnClose, ((bool)(resources.GetObject("btnClose.ShowHelp"))));
			this.btnClose.UseVisualStyleBackColor = true;
			// 
			// lblType
			// 
			resources.ApplyResources(this.lblType, "lblType");
			this.helpProvider.SetHelpKeyword(this.lblType, resources.GetString("lblType.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.lblType, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblType.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.lblType, resources.GetString("lblType.HelpString"));
			this.lblType.Name = "lblType";
			this.helpProvider.SetShowHelp(this.lblType, ((bool)(resources.GetObject("lblType.ShowHelp"))));
			// 
			// lblLabel
			// 
			resources.ApplyResources(this.lblLabel, "lblLabel");
			this.helpProvider.SetHelpKeyword(this.lblLabel, resources.GetString("lblLabel.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.lblLabel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblLabel.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.lblLabel, resources.GetString("lblLabel.HelpString"));
			this.lblLabel.Name = "lblLabel";
			this.helpProvider.SetShowHelp(this.lblLabel, ((bool)(resources.GetObject("lblLabel.ShowHelp"))));
			// 
			// lblShortLabel
			// 
			resources.ApplyResources(this.lblShortLabel, "lblShortLabel");
			this.helpProvider.SetHelpKeyword(this.lblShortLabel, resources.GetString("lblShortLabel.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.lblShortLabel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblShortLabel.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.lblShortLabel, resources.GetString("lblShortLabel.HelpString"));
			this.lblShortLabel.Name = "lblShortLabel";
			this.helpProvider.SetShowHelp(this.lblShortLabel, ((bool)(resources.GetObject("lblShortLabel.ShowHelp"))));
			// 
			// lblAbbreviation
			// 
			resources.ApplyResources(this.lblAbbreviation, "lblAbbreviation");
			this.helpProvider.SetHelpKeyword(this.lblAbbreviation, resources.GetString("lblAbbreviation.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.lblAbbreviation, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblAbbreviation.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.lblAbbreviation, resources.GetString("lblAbbreviation.HelpString"));
			this.lblAbbreviation.Name = "lblAbbreviation";
			this.helpProvider.SetShowHelp(this.lblAbbreviation, ((bool)(resources.GetObject("lblAbbreviation.ShowHelp"))));
			// 
			// lblAttributes
			// 
			resources.ApplyResources(this.lblAttributes, "lblAttributes");
			this.helpProvider.SetHelpKeyword(this.lblAttributes, resources.GetString("lblAttributes.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.lblAttributes, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblAttributes.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.lblAttributes, resources.GetString("lblAttributes.HelpString"));
			this.lblAttributes.Name = "lblAttributes";
			this.helpProvider.SetShowHelp(this.lblAttributes, ((bool)(resources.GetObject("lblAttributes.ShowHelp"))));
			// 
			// txtType
			// 
			resources.ApplyResources(this.txtType, "txtType");
			this.txtType.AutoEllipsis = true;
			this.helpProvider.SetHelpKeyword(this.txtType, resources.GetString("txtType.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.txtType, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("txtType.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.txtType, resources.GetString("txtType.HelpString"));
			this.txtType.Name = "txtType";
			this.helpProvider.SetShowHelp(this.txtType, ((bool)(resources.GetObject("txtType.ShowHelp"))));
			// 
			// txtLabel
			// 
			resources.ApplyResources(this.txtLabel, "txtLabel");
			this.txtLabel.AutoEllipsis = true;
			this.helpProvider.SetHelpKeyword(this.txtLabel, resources.GetString("txtLabel.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.txtLabel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("txtLabel.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.txtLabel, resources.GetString("txtLabel.HelpString"));
			this.txtLabel.Name = "txtLabel";
			this.helpProvider.SetShowHelp(this.txtLabel, ((bool)(resources.GetObject("txtLabel.ShowHelp"))));
			// 
			// txtShortLabel
			// 
			resources.ApplyResources(this.txtShortLabel, "txtShortLabel");
			this.txtShortLabel.AutoEllipsis = true;
			this.helpProvider.SetHelpKeyword(this.txtShortLabel, resources.GetString("txtShortLabel.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.txtShortLabel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("txtShortLabel.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.txtShortLabel, resources.GetString("txtShortLabel.HelpString"));
			this.txtShortLabel.Name = "txtShortLabel";
			this.helpProvider.SetShowHelp(this.txtShortLabel, ((bool)(resources.GetObject("txtShortLabel.ShowHelp"))));
			// 
			// txtAbbreviation
			// 
			resources.ApplyResources(this.txtAbbreviation, "txtAbbreviation");
			this.txtAbbreviation.AutoEllipsis = true;
			this.helpProvider.SetHelpKeyword(this.txtAbbreviation, resources.GetString("txtAbbreviation.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.txtAbbreviation, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("txtAbbreviation.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.txtAbbreviation, resources.GetString("txtAbbreviation.HelpString"));
			this.txtAbbreviation.Name = "txtAbbreviation";
			this.helpProvider.SetShowHelp(this.txtAbbreviation, ((bool)(resources.GetObject("txtAbbreviation.ShowHelp"))));
			// 
			// txtAttributes
			// 
			resources.ApplyResources(this.txtAttributes, "txtAttributes");
			this.txtAttributes.AutoEllipsis = true;
			this.helpProvider.SetHelpKeyword(this.txtAttributes, resources.GetString("txtAttributes.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.txtAttributes, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("txtAttributes.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.txtAttributes, resources.GetString("txtAttributes.HelpString"));
			this.txtAttributes.Name = "txtAttributes";
			this.helpProvider.SetShowHelp(this.txtAttributes, ((bool)(resources.GetObject("txtAttributes.ShowHelp"))));
			// 
			// helpProvider
			// 
			resources.ApplyResources(this.helpProvider, "helpProvider");
			// 
			// btnEditData
			// 
			resources.ApplyResources(this.btnEditData, "btnEditData");
			this.helpProvider.SetHelpKeyword(this.btnEditData, resources.GetString("btnEditData.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.btnEditData, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnEditData.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.btnEditData, resources.GetString("btnEditData.HelpString"));
			this.btnEditData.Name = "btnEditData";
			this.helpProvider.SetShowHelp(this.btnEditData, ((bool)(resources.GetObject("btnEditData.ShowHelp"))));
			this.btnEditData.UseVisualStyleBackColor = true;
			this.btnEditData.Click += new System.EventHandler(this.btnEditData_Click);
			// 
			// MasterFactsView
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.btnEditData);
			this.Controls.Add(this.txtAttributes);
			this.Controls.Add(this.lblAttributes);
			this.Controls.Add(this.txtAbbreviation);
			this.Controls.Add(this.lblAbbreviation);
			this.Controls.Add(this.txtShortLabel);
			this.Controls.Add(this.lblShortLabel);
			this.Controls.Add(this.txtLabel);
			this.Controls.Add(this.lblLabel);
			this.Controls.Add(this.txtType);
			this.Controls.Add(this.lblType);
			this.Controls.Add(this.lstFacts);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.btnEdit);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.btnClose);
			this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.helpProvider.SetHelpString(this, resources.GetString("$this.HelpString"));
			this.MinimumSize = new System.Drawing.Size(304, 320);
			this.Name = "MasterFactsView";
			this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.Load += new System.EventHandler(this.MasterFactsView_Load);
			this.SizeChanged += new System.EventHandler(this.MasterFactsView_SizeChanged);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
