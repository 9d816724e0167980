/*
 * Shows six ordinance indicators for one person as bordered labels, whose colours and tooltips
 * come from that person's preferred facts, plus an optional FamilySearch button whose image,
 * tooltip and drop-down menu reflect the person's link and ordinance status. A person arrives
 * through SelectedPerson or one of the event broker subscriptions, and each path ends in
 * RefreshOrdinances, which recolours the labels and picks a status entry from _fsStatuses. A
 * one-shot timer then calls CheckFamilySearchStatus, which fetches the person from the service in
 * the background and marshals the result back to compare it with the stored status.
 * CheckLoginStatus runs after most changes and appends at most one notice to the button tooltip,
 * first stripping any earlier notice with CleanToolTip.
 */
using FTM.Data;
using FTM.Services.FamilySearch;
using FTM.Shared;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library.Commands;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Settings = FTM.Shared.Settings;

namespace FTM.UI.Common
{
	[ToolboxItem(false)]
	public partial class LDSOrdinance : UserControl
	{
		/// <summary>
		/// One row of the status lookup: the button image for a settled status, the image shown
		/// when the service reports a status different from the stored one, the button tooltip, and
		/// the text for the view-ordinances menu item.
		/// </summary>
		private class FamilySearchStatus
		{
			internal Image StatusImage { get; set; }
			internal Image StatusChangeImage { get; set; }
			internal string StatusToolTip { get; set;  }
			internal string MenuStatus { get; set; }
		}

		private WorkItem _workItem;
		private IPerson _selectedPerson;
		private Orientation _orientation;
		private bool _showFamilySearch;
		/// <summary>
		/// Captured right after InitializeComponent so that every branch that clears a warning
		/// colour can put back the button's original colour.
		/// </summary>
		private readonly Color _defaultButtonBackColor;
		private bool _isLoggedIn;
		/// <summary>
		/// Built in the constructor and never rebuilt; the Connect and Unknown keys are indexed
		/// directly without ContainsKey, so both entries must always be present.
		/// </summary>
		private Dictionary<string, FamilySearchStatus> _fsStatuses;
		/// <summary>
		/// Replaced on each status request; disconnect, sign-out and person changes cancel it so an
		/// outstanding lookup for the previous person is abandoned.
		/// </summary>
		private CancellationTokenSource _fsCancellationTokenSource;
		/// <summary>
		/// Unchecked is a sentinel meaning the connection manager has not been asked yet; IsOnline
		/// caches the answer and only OnConnectivityChanged overwrites it afterwards.
		/// </summary>
		private FTM.Connectivity.ConnectionState _connectionState = FTM.Connectivity.ConnectionState.Unchecked;
		/// <summary>
		/// Set by SetFamilySearchStatus when the service status differs from the stored one and
		/// cleared by RefreshOrdinances; while it is set, CheckLoginStatus adds the changed notice
		/// and contextMenu_Opening leaves the menu text alone.
		/// </summary>
		private bool _isDifferentStatus;

		private const string FamilySearchConnect = "Connect";
		private const string FamilySearchUnknown = "Unknown";
	
		/// <summary>
		/// The lookup table is loaded after layout, because SizeControls does not use it but every
		/// refresh path does.
		/// </summary>
		public LDSOrdinance()
		{
			InitializeComponent();
			SizeControls();
			_defaultButtonBackColor = btnFamilySearch.BackColor;
			LoadLookupDictionary();
		}

		/// <summary>
		/// Injected by the composite UI container; until it arrives, methods that reach services
		/// either return early or use defaults.
		/// </summary>
		[ServiceDependency]
		public WorkItem WorkItem
		{
			set { _workItem = value; }
		}

		public IPerson SelectedPerson
		{
			get { return _selectedPerson; }
			// Assigning a person with the same ID as the current one does nothing, so callers
			// cannot force a redraw this way. OnPersonSelected with its second flag set is the
			// path that does force it.
			set
			{
				if(value == null)
				{
					_selectedPerson = null;
					ClearOrdinances();
				}
				else if(_selectedPerson == null || value.ID != _selectedPerson.ID)
				{
					_selectedPerson = value;
					RefreshOrdinances();
				}
			}
		}

		/// <summary>
		/// Joins the six label tooltips with newlines in the fixed order baptism, confirmation,
		/// initiatory, endowment, parents sealing, spouse sealing, giving one multi-line summary.
		/// </summary>
		public string BigToolTip
		{
			get
			{
				var bigToolTip = toolTip.GetToolTip(lblBaptismLDS) + "\n" +
						toolTip.GetToolTip(lblConfirmationLDS) + "\n" +
						toolTip.GetToolTip(lblInitiatoryLDS) + "\n" +
						toolTip.GetToolTip(lblEndowmentLDS) + "\n" +
						toolTip.GetToolTip(lblSealingParentsLDS) + "\n" +
						toolTip.GetToolTip(lblSealingSpouseLDS);
				return bigToolTip;
			}
		}

		[Category("_Layout")]
		public Orientation Orientation
		{
			// Changing orientation re-lays out the labels and resizes the control at once.
			set
			{
				_orientation = value;
				SizeControls();
			}
			get { return _orientation; }
		}

		[Category("_FamilySearch")]
		public bool ShowFamilySearch
		{
			get { return _showFamilySearch; }
			// Also drives layout: the button is placed only in horizontal orientation and when
			// this flag is set.
			set
			{
				_showFamilySearch = value;
				SizeControls();
			}
		}

		public bool IsOnline
		{
			// Only the first call with a WorkItem queries the connection manager. Later calls
			// return the cached state until a connectivity event updates it. Without a WorkItem
			// the answer is false and nothing is cached, so a later call can still ask.
			get
			{
				if (_connectionState != FTM.Connectivity.ConnectionState.Unchecked)
					return _connectionState == FTM.Connectivity.ConnectionState.Online;
				
				if (_workItem == null)
					return false;
			
				_connectionState = _workItem.Services.Get<FTM.Connectivity.IConnectionManager>().ConnectionState;
				return _connectionState == FTM.Connectivity.ConnectionState.Online;
			}
		}


		/// <summary>
		/// Every label goes back to its neutral colours with a bare "Label: " tooltip. When the
		/// button is shown it reverts to the Connect image and tooltip, and the login check then
		/// adds any offline or sign-in notice.
		/// </summary>
		public void ClearOrdinances()
		{
			if(!Settings.Default.LDSSupport)
				return;

			ClearOrdinance(lblBaptismLDS, (int)FactTypeID.BaptismLDS);
			ClearOrdinance(lblConfirmationLDS, (int)FactTypeID.ConfirmationLDS);
			ClearOrdinance(lblInitiatoryLDS, (int)FactTypeID.InitiatoryLds);
			ClearOrdinance(lblEndowmentLDS, (int)FactTypeID.EndowmentLDS);
			ClearOrdinance(lblSealingParentsLDS, (int)FactTypeID.SealToParentsLds);
			ClearOrdinance(lblSealingSpouseLDS, (int)FactTypeID.SealToSpouseLds);

			if (!_showFamilySearch)
				return;

			btnFamilySearch.Image = _fsStatuses[FamilySearchConnect].StatusImage;
			toolTip.SetToolTip(btnFamilySearch, _fsStatuses[FamilySearchConnect].StatusToolTip);
			CheckLoginStatus();
		}

		/// <summary>
		/// When there is no selected person, RefreshOrdinance first tries to load the current
		/// person. After the labels are refreshed, the button status is chosen as follows: a person
		/// that is not a FamilySearch person, or one without an Id, gets Connect; one with an Id
		/// but an empty Status gets Unknown; any other status string is used as the key.
		/// </summary>
		public void RefreshOrdinances()
		{
			if (!Settings.Default.LDSSupport)
				return;

			RefreshOrdinance(lblBaptismLDS, FactTypeID.BaptismLDS);
			RefreshOrdinance(lblConfirmationLDS, FactTypeID.ConfirmationLDS);
			RefreshOrdinance(lblInitiatoryLDS, FactTypeID.InitiatoryLds);
			RefreshOrdinance(lblEndowmentLDS, FactTypeID.EndowmentLDS);
			RefreshOrdinance(lblSealingParentsLDS, FactTypeID.SealToParentsLds);
			RefreshOrdinance(lblSealingSpouseLDS, FactTypeID.SealToSpouseLds);
			if (!_showFamilySearch)
				return;

			// Each refresh starts from "no difference", so the changed notice from an earlier
			// person does not carry over.
			_isDifferentStatus = false;
			var fsStatus = FamilySearchConnect;
			var fsPerson = _selectedPerson as IFamilySearchPerson;
			if (fsPerson != null)
			{
				if (String.IsNullOrEmpty(fsPerson.Id))
					fsStatus = FamilySearchConnect;
				else
					fsStatus = String.IsNullOrEmpty(fsPerson.Status) ? FamilySearchUnknown : fsPerson.Status;
			}
			
			// A status missing from the table, for example a value the service adds later, falls
			// back to the Unknown image and tooltip. An entry with an empty tooltip borrows
			// Unknown's tooltip text.
			if (_fsStatuses.ContainsKey(fsStatus))
			{
				var toolTipStatus = _fsStatuses[fsStatus].StatusToolTip;
				toolTip.SetToolTip(btnFamilySearch, String.IsNullOrEmpty(toolTipStatus) ? _fsStatuses[FamilySearchUnknown].StatusToolTip : toolTipStatus);
				btnFamilySearch.Image = _fsStatuses[fsStatus].StatusImage;
			}
			else
			{
				toolTip.SetToolTip(btnFamilySearch, _fsStatuses[FamilySearchUnknown].StatusToolTip);
				btnFamilySearch.Image = _fsStatuses[FamilySearchUnknown].StatusImage;
			}
			
			CheckLoginStatus();
		}

		/// <summary>
		/// Tries to recover a failed sign-in before showing the menu. The menu's x offset is the
		/// button width minus the menu width, so their right edges line up, and its top sits at the
		/// button's bottom edge.
		/// </summary>
		private void btnFamilySearch_Click(object sender, EventArgs e)
		{
			AuthenticateFamilySearch();
			contextMenu.Show(btnFamilySearch, btnFamilySearch.Width - contextMenu.Width, btnFamilySearch.Height);
			if (!contextMenu.Visible)
				contextMenu.Visible = true;
		}

		/// <summary>
		/// Re-reads the login flag from the service, then shows the connect item only for people
		/// not yet linked, and the linked-person items only for people with an Id. Sign-out appears
		/// only when logged in.
		/// </summary>
		private void contextMenu_Opening(object sender, CancelEventArgs e)
		{
			var fsPerson = _selectedPerson as IFamilySearchPerson;

			var fsStatus = fsPerson == null ? FamilySearchConnect : fsPerson.Status;
			var isPersonOnFs = fsPerson != null && !string.IsNullOrEmpty(fsPerson.Id);
			if (_workItem != null)
			{
				var fsService = _workItem.Services.Get<FTM.Shared.Services.IFamilySearchService>();
				if (fsService != null)
					_isLoggedIn = fsService.IsLoggedIn;
			}
			fsConnect.Visible = !isPersonOnFs;
			fsViewOrdinances.Visible = isPersonOnFs;
			fsViewDetails.Visible = isPersonOnFs;
			fsCompareDetails.Visible = isPersonOnFs;
			fsUpdateOrdinances.Visible = isPersonOnFs;
			fsAddRelatives.Visible = isPersonOnFs;
			fsSeparator.Visible = isPersonOnFs;
			fsDisconnect.Visible = isPersonOnFs;
			fsSignOut.Visible = _isLoggedIn;
			// Height is chosen from the two flags: logged in and linked gives 166, logged in and
			// not linked gives 48, linked but not logged in gives 144, and neither gives 26.
			contextMenu.Height = _isLoggedIn ? isPersonOnFs ? 166 : 48 : isPersonOnFs ? 144 : 26;

			if (!isPersonOnFs)
				fsStatus = FamilySearchConnect;
			else if (String.IsNullOrEmpty(fsPerson.Status))
				fsStatus = FamilySearchUnknown;

			// After a background lookup has set the menu to the service's newer status, that text
			// is kept here rather than being overwritten with the stored status.
			if (!_isDifferentStatus)
			{
				if (_fsStatuses.ContainsKey(fsStatus))
					SetFamilySearchMenu(fsStatus);
				else
				{
					fsViewOrdinances.Text = _fsStatuses[FamilySearchUnknown].MenuStatus;
					fsViewOrdinances.Image = _fsStatuses[FamilySearchUnknown].StatusImage;
				}
			}

			// The menu still opens while offline, but all of its items are disabled.
			contextMenu.Enabled = IsOnline;
		} 
		
		/// <summary>
		/// The designer gives the control a hand cursor; without the FamilySearch button it goes
		/// back to the default. Menu images and texts are applied here rather than in the designer.
		/// </summary>
		private void LDSOrdinance_Load(object sender, EventArgs e)
		{
			if (DesignMode)
				return;

			if (!_showFamilySearch)
			{
				Cursor = Cursors.Default;
				return;
			}

			fsConnect.Image = GlobalResources.FamilySearch;
			fsConnect.Text = GlobalStrings.FamilySearchConnectMenu;
			fsViewOrdinances.Image = GlobalResources.FamilySearchRequest;
			fsViewOrdinances.Text = GlobalStrings.FamilySearchRequestMenu;
			fsViewDetails.Image = GlobalResources.FamilySearchView;
			fsViewDetails.Text = GlobalStrings.FamilySearchViewMenu;
			fsCompareDetails.Image = GlobalResources.FamilySearchCompare;
			fsCompareDetails.Text = GlobalStrings.FamilySearchCompareMenu;
			fsUpdateOrdinances.Image = GlobalResources.FamilySearchUpdate;
			fsUpdateOrdinances.Text = GlobalStrings.FamilySearchUpdateMenu;
			fsAddRelatives.Image = GlobalResources.FamilySearchAddRelative;
			fsAddRelatives.Text = GlobalStrings.FamilySearchAddMenu;
			fsDisconnect.Image = GlobalResources.FamilySearchDisconnect;
			fsDisconnect.Text = GlobalStrings.FamilySearchDisconnectMenu;
			fsSignOut.Image = GlobalResources.FamilySearchLogout;
			fsSignOut.Text = GlobalStrings.FamilySearchSignOutMenu;
		}

		/// <summary>
		/// Runs on both show and hide. The timer tick later does nothing when the control is not
		/// visible.
		/// </summary>
		private void LDSOrdinance_VisibleChanged(object sender, EventArgs e)
		{
			if(_showFamilySearch)
				timer.Start();
		}

		/// <summary>
		/// Stopping first makes the timer one-shot: each Start yields a single status check about
		/// one second later.
		/// </summary>
		private void timer_Tick(object sender, EventArgs e)
		{
			timer.Stop();
			CheckFamilySearchStatus();
		}

		/// <summary>
		/// Adding first removes the same delegate, so subscribing a handler twice still invokes it
		/// only once per click.
		/// </summary>
		public event EventHandler OrdinanceClicked
		{
			add
			{
				if (OrdinanceClick != null)
					OrdinanceClick -= value;
				OrdinanceClick += value;
			}
			remove
			{
				if (OrdinanceClick != null)
					OrdinanceClick -= value;
			}
		}

		private event EventHandler OrdinanceClick;

		/// <summary>
		/// Label clicks are forwarded only when the FamilySearch button is enabled. The login check
		/// afterwards lets the tooltip reflect any sign-in the handler caused.
		/// </summary>
		private void lblOrdinance_Click(object sender, EventArgs e)
		{
			if (!_showFamilySearch || OrdinanceClick == null)
				return;

			OrdinanceClick(sender,e);
			CheckLoginStatus();
		}

		/// <summary>
		/// Acts only when online, when the service exists, and when a previous authentication has
		/// failed. It then tries one Login. If that throws or still fails, the red state stays as
		/// it is; on success the colour and tooltip notice are cleared and the status is fetched
		/// again.
		/// </summary>
		private void AuthenticateFamilySearch()
		{
			if (!IsOnline)
				return;

			var fsService = _workItem?.Services.Get<FTM.Shared.Services.IFamilySearchService>();
			if (fsService == null)
				return;

			// This is not really a good place to check (No more so than the ordinances buttons), but it will do for now.
			if (!fsService.AuthenticationFailed)
				return;

			// Try getting a token by logging on with reusable cookies
			try
			{
				fsService.Login();
			}
			catch
			{
				// Silently disregard this problem.
				// User will receive expected authentication failure messages in CheckFamilySearchStatus.
				return;
			}

			if (fsService.AuthenticationFailed)
				return;

			btnFamilySearch.BackColor = _defaultButtonBackColor;
			toolTip.SetToolTip(btnFamilySearch, CleanToolTip(toolTip.GetToolTip(btnFamilySearch)));
			CheckFamilySearchStatus();
		}

		/// <summary>
		/// Runs only for a visible, online control showing the button and for a person with an Id.
		/// The current image and tooltip are saved before the spinner goes up so either result path
		/// can restore them.
		/// </summary>
		private void CheckFamilySearchStatus()
		{
			if (!IsOnline || !_showFamilySearch || !Visible)
				return;

			var fsPerson = _selectedPerson as IFamilySearchPerson;
			if (fsPerson == null || String.IsNullOrEmpty(fsPerson.Id))
				return;

			var previousImage = btnFamilySearch.Image;
			var previousToolTip = toolTip.GetToolTip(btnFamilySearch);

			var fsService = _workItem.Services.Get<FTM.Shared.Services.IFamilySearchService>();
			if (fsService == null || fsService.AuthenticationFailed)
			{
				SetFailedAuthentication(previousImage, previousToolTip);
				return;
			}

			btnFamilySearch.BackColor = _defaultButtonBackColor;
			btnFamilySearch.Image = GlobalResources.loading_spinner;
			toolTip.SetToolTip(btnFamilySearch, Utils.WrapString(GlobalStrings.FamilySearchRetrievingStatusToolTip, 40));

			_fsCancellationTokenSource = new CancellationTokenSource();

			try
			{
				// The continuation may run off the UI thread, so each UI update is marshalled with
				// BeginInvoke when InvokeRequired. Any exception inside it is swallowed.
				fsService.GetPersonAsync(fsPerson.Id, _fsCancellationTokenSource.Token, PersonView.Full, 4).ContinueWith(t =>
				{
					try
					{
						if (fsService.AuthenticationFailed)
						{
							if (InvokeRequired)
								BeginInvoke(new Action<Image, string>(SetFailedAuthentication), previousImage, previousToolTip);
							else
								SetFailedAuthentication(previousImage, previousToolTip);
							return;
						}

						// The service status is the OrdinanceStatus of the first returned person
						// if it is an FsPerson. Otherwise it is null, which SetFamilySearchStatus
						// treats as "no change".
						var fsStatus = t.Result?.Data?.Persons?.Count > 0 && t.Result.Data.Persons[0] is FsPerson ? ((FsPerson) t.Result.Data.Persons[0]).OrdinanceStatus : null;
						if (InvokeRequired)
							BeginInvoke(new Action<string, string, Image, string>(SetFamilySearchStatus), fsStatus, fsPerson.Status, previousImage, previousToolTip);
						else
							SetFamilySearchStatus(fsStatus, fsPerson.Status, previousImage, previousToolTip);
					}
					catch
					{
					}
				});
			}
			catch
			{
				// Reached when starting the request throws synchronously; the saved image comes
				// back with the authentication-failed notice.
				SetFailedAuthentication(previousImage, previousToolTip);
			}
		}

		/// <summary>
		/// Rebuilds the button tooltip from its cleaned base plus at most one notice, checked in
		/// priority order: offline, then a linked person while signed out, then a status
		/// difference. The first two also colour the button and return. For example, when offline,
		/// "Base" becomes "Base" followed by two newlines and the wrapped offline text.
		/// </summary>
		private void CheckLoginStatus()
		{
			if (!_showFamilySearch)
				return;

			var toolTip2 = toolTip.GetToolTip(btnFamilySearch);
			toolTip2 = CleanToolTip(toolTip2);
			if (!IsOnline)
			{
				btnFamilySearch.BackColor = Color.FromArgb(247, 194, 128);
				toolTip2 = $"{toolTip2}{Environment.NewLine}{Environment.NewLine}{Utils.WrapString(GlobalStrings.WorkingOffline, 40)}";
				toolTip.SetToolTip(btnFamilySearch, toolTip2);
				return;
			}

			if (_workItem != null)
			{
				var fsService = _workItem.Services.Get<FTM.Shared.Services.IFamilySearchService>();
				if (fsService != null)
					_isLoggedIn = fsService.IsLoggedIn;
			}
			var fsPerson = _selectedPerson as IFamilySearchPerson;
			if (fsPerson != null && !String.IsNullOrEmpty(fsPerson.Id) && !_isLoggedIn)
			{
				btnFamilySearch.BackColor = Color.FromArgb(214, 160, 160);
				toolTip2 = $"{toolTip2}{Environment.NewLine}{Environment.NewLine}{Utils.WrapString(GlobalStrings.FamilySearchAuthenticationFailedToolTip, 40)}";
				toolTip.SetToolTip(btnFamilySearch, toolTip2);
				return;
			}

			if (_isDifferentStatus)
				toolTip2 = $"{toolTip2}{Environment.NewLine}{Environment.NewLine}{Utils.WrapString(GlobalStrings.FamilySearchStatusChangedToolTip, 40)}";
			
			btnFamilySearch.BackColor = _defaultButtonBackColor;
			toolTip.SetToolTip(btnFamilySearch, toolTip2);
		}

		/// <summary>
		/// If any of the three notices is present, everything from the first newline onward is
		/// dropped. Notices are always joined with newlines, so "Base" plus a notice becomes "Base"
		/// again. Text without a notice is returned unchanged.
		/// </summary>
		private static string CleanToolTip(string toolTipToClean)
		{
			if (toolTipToClean.Contains(Utils.WrapString(GlobalStrings.FamilySearchAuthenticationFailedToolTip, 40)) ||
				toolTipToClean.Contains(Utils.WrapString(GlobalStrings.WorkingOffline, 40)) ||
				toolTipToClean.Contains(Utils.WrapString(GlobalStrings.FamilySearchStatusChangedToolTip, 40)))
				toolTipToClean = toolTipToClean.Remove(toolTipToClean.IndexOf(Environment.NewLine, StringComparison.Ordinal));
			return toolTipToClean;
		}

		/// <summary>
		/// A null label is ignored. The tooltip is reduced to the fact type's label followed by ":
		/// ".
		/// </summary>
		private void ClearOrdinance(Label lblOrdinance, int factId)
		{
			if (lblOrdinance == null)
				return;

			lblOrdinance.ForeColor = Settings.Default.ControlTextColor;
			lblOrdinance.BackColor = Settings.Default.ControlLightColor;
			var toolTipText = string.Format("{0}: ", FactTypeData.GetDefault((FactTypeID) factId).Label);
			toolTip.SetToolTip(lblOrdinance, toolTipText);
		}

		/// <summary>
		/// True only for the six fact types shown on the labels. Fact events use it so unrelated
		/// facts do not trigger a refresh.
		/// </summary>
		private static bool IsOrdinanceLDS(FactTypeID factTypeId)
		{
			return ((int)FactTypeID.BaptismLDS == (int)factTypeId ||
					(int)FactTypeID.ConfirmationLDS == (int)factTypeId ||
					(int)FactTypeID.InitiatoryLds == (int)factTypeId ||
					(int)FactTypeID.EndowmentLDS == (int)factTypeId ||
					(int)FactTypeID.SealToSpouseLds == (int)factTypeId ||
					(int)FactTypeID.SealToParentsLds == (int)factTypeId);
		}

		/// <summary>
		/// Six entries: Connect, four service status strings and Unknown. Connect and Unknown have
		/// no change image. Connect has an empty menu text, so SetFamilySearchMenu uses Unknown's
		/// menu text for it.
		/// </summary>
		private void LoadLookupDictionary()
		{
			_fsStatuses = new Dictionary<string, FamilySearchStatus>
			{
				{ FamilySearchConnect, new FamilySearchStatus{StatusImage = GlobalResources.FamilySearch, StatusChangeImage = null, StatusToolTip = Utils.WrapString(GlobalStrings.FamilySearchConnectTooltip, 40), MenuStatus = string.Empty}},
				{ "COMPLETED", new FamilySearchStatus{StatusImage = GlobalResources.FamilySearchComplete, StatusChangeImage = GlobalResources.FamilySearchCompleteChanged, StatusToolTip = Utils.WrapString(GlobalStrings.FamilySearchCompleteTooltip, 40), MenuStatus = GlobalStrings.FamilySearchCompleteMenu } },
				{ "READY", new FamilySearchStatus{StatusImage = GlobalResources.FamilySearchRequest, StatusChangeImage = GlobalResources.FamilySearchRequestChanged, StatusToolTip = Utils.WrapString(GlobalStrings.FamilySearchRequestTooltip, 40), MenuStatus = GlobalStrings.FamilySearchRequestMenu } },
				{ "INPROGRESS", new FamilySearchStatus{StatusImage = GlobalResources.FamilySearchInProcess, StatusChangeImage = GlobalResources.FamilySearchInProgressChanged, StatusToolTip = Utils.WrapString(GlobalStrings.FamilySearchInProgressTooltip, 40), MenuStatus = GlobalStrings.FamilySearchInProgressMenu } },
				{ "NEEDSMOREINFO", new FamilySearchStatus{StatusImage = GlobalResources.FamilySearchNeedInfo, StatusChangeImage = GlobalResources.FamilySearchNeedInfoChanged, StatusToolTip = Utils.WrapString(GlobalStrings.FamilySearchNeedInfoTooltip, 40), MenuStatus = GlobalStrings.FamilySearchNeedInfoMenu } },
				{ FamilySearchUnknown, new FamilySearchStatus{StatusImage = GlobalResources.FamilySearchUnknown, StatusChangeImage = null, StatusToolTip = Utils.WrapString(GlobalStrings.FamilySearchUnknownTooltip, 40), MenuStatus = GlobalStrings.FamilySearchUnknownMenu}}
			};
		}

		/// <summary>
		/// Labels have three looks. With no preferred fact of this type, the label keeps light
		/// colours. With a fact but no date, the background turns dark. With a dated fact, it uses
		/// the darkest background with highlight text. The fact text is appended after "Label: " in
		/// the tooltip.
		/// </summary>
		private void RefreshOrdinance(Label lblOrdinance, FactTypeID factId)
		{
			try
			{
				// Loading the current person here also sets _selectedPerson, so the later labels
				// in the same refresh reuse it without another lookup.
				if (_selectedPerson == null)
				{
					if (_workItem != null)
						_selectedPerson = _workItem.Services.Get<IDataService>(true).People.Get(_workItem.Services.Get<IDataService>(true).CurrentPerson);
					else
						return;
				}

				var fgcolor = Settings.Default.ControlTextColor;
				var bgcolor = Settings.Default.ControlLightColor;
				var toolTipText = string.Format("{0}: ", FactTypeData.GetDefault(factId).Label);

				if (_selectedPerson != null)
				{
					var fact = _selectedPerson.Facts.GetPreferred(factId);
					if (fact != null)
					{
						bgcolor = Settings.Default.ControlDarkColor;
						toolTipText += fact.ToString("DPT");
						if (fact.Date != null)
						{
							fgcolor = Settings.Default.HighlightTextColor;
							bgcolor = Settings.Default.ControlDarkDarkColor;
						}
					}
				}

				if (lblOrdinance != null)
				{
					lblOrdinance.ForeColor = fgcolor;
					lblOrdinance.BackColor = bgcolor;
					toolTip.SetToolTip(lblOrdinance, toolTipText);
				}
			}
			catch (Exception)
			{
				// Any failure, such as a data service lookup error, leaves the label neutral with
				// an empty tooltip instead of propagating.
				if (lblOrdinance != null)
				{
					lblOrdinance.ForeColor = Settings.Default.ControlTextColor;
					lblOrdinance.BackColor = Settings.Default.ControlLightColor;
					toolTip.SetToolTip(lblOrdinance, string.Empty);
				}
			}
		}

		/// <summary>
		/// Puts back the image that was shown before the spinner and appends the
		/// authentication-failed notice to the cleaned tooltip. It uses the same button colour as
		/// CheckLoginStatus does for a signed-out linked person.
		/// </summary>
		private void SetFailedAuthentication(Image previousImage, string previousToolTip)
		{
			btnFamilySearch.BackColor = Color.FromArgb(214, 160, 160);
			btnFamilySearch.Image = previousImage;
			previousToolTip = CleanToolTip(previousToolTip);
			toolTip.SetToolTip(btnFamilySearch, $"{previousToolTip}{Environment.NewLine}{Environment.NewLine}{Utils.WrapString(GlobalStrings.FamilySearchAuthenticationFailedToolTip, 40)}");
		}

		/// <summary>
		/// The menu text falls back to Unknown's text when the entry's text is empty. The image
		/// always comes from the requested entry.
		/// </summary>
		private void SetFamilySearchMenu(string fsStatus)
		{
			var menuStatus = _fsStatuses[fsStatus].MenuStatus;
			fsViewOrdinances.Text = string.IsNullOrEmpty(menuStatus) ? _fsStatuses[FamilySearchUnknown].MenuStatus : menuStatus;
			fsViewOrdinances.Image = _fsStatuses[fsStatus].StatusImage;
		}

		/// <summary>
		/// Compares the service status with the stored one. If they are equal, or the service gave
		/// none, the pre-spinner image and tooltip come back. Otherwise the change image and
		/// changed notice are shown. For example, stored "READY" and service "COMPLETED" show the
		/// COMPLETED change image and COMPLETED menu text.
		/// </summary>
		private void SetFamilySearchStatus(string fsStatus, string ftmStatus, Image previousImage, string previousToolTip)
		{
			_isDifferentStatus = false;
			// A null stored status is normalised to empty so that Equals below compares strings
			// instead of failing.
			if (String.IsNullOrEmpty(ftmStatus))
				ftmStatus = string.Empty;

			if (String.IsNullOrEmpty(fsStatus) || fsStatus.Equals(ftmStatus))
			{
				if (previousImage != null)
					btnFamilySearch.Image = previousImage;
				if (!String.IsNullOrEmpty(previousToolTip))
					toolTip.SetToolTip(btnFamilySearch, previousToolTip);
				CheckLoginStatus();
				return;
			}
			_isDifferentStatus = true;
			if (_fsStatuses.ContainsKey(fsStatus))
			{
				btnFamilySearch.Image = _fsStatuses[fsStatus].StatusChangeImage;
				var toolTipImage = _fsStatuses[fsStatus].StatusToolTip;
				toolTipImage = String.IsNullOrEmpty(toolTipImage) ? _fsStatuses[FamilySearchUnknown].StatusToolTip : toolTipImage;
				toolTip.SetToolTip(btnFamilySearch, $"{toolTipImage}{Environment.NewLine}{Environment.NewLine}{Utils.WrapString(GlobalStrings.FamilySearchStatusChangedToolTip, 40)}");
				SetFamilySearchMenu(fsStatus);
			}
			else
			{
				btnFamilySearch.Image = _fsStatuses[FamilySearchUnknown].StatusImage;
				toolTip.SetToolTip(btnFamilySearch, _fsStatuses[FamilySearchUnknown].StatusToolTip);
			}
			// The login check cleans the notice just set and appends it again when signed in. When
			// signed out, the authentication notice replaces it instead.
			CheckLoginStatus();
		}

		/// <summary>
		/// Shows at most one warning, checked in order: person not created, then neither
		/// relationships nor sources, then relationships only, then sources only. The name comes
		/// from the first name of the first returned person when present.
		/// </summary>
		private static void ShowUpdateErrorMessages(CreatePersonResponse data)
		{
			string name = string.Empty;

			if (data.Data != null && data.Data.Persons != null && data.Data.Persons[0].Names != null)
				name = $"{data.Data.Persons[0].Names[0].Given} {data.Data.Persons[0].Names[0].Surname}";

			if (!data.PersonCreated)
			{
				MessageBox.Show(String.Format(GlobalStrings.FamilySearchPersonNoAddedMessage, name), String.Format(GlobalStrings.FamilySearchPersonNoAddedCaption, name), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			if (!data.RelationshipsCreated && !data.SourcesCreated)
			{
				MessageBox.Show(String.Format(GlobalStrings.FamilySearchRelationshipsNorSourcesAddedMessage, name),
					GlobalStrings.FamilySearchPersonAddedPartiallyCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			if (!data.RelationshipsCreated)
			{
				MessageBox.Show(String.Format(GlobalStrings.FamilySearchRelationshipNoAddedMessage, name), GlobalStrings.FamilySearchPersonAddedPartiallyCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			if (!data.SourcesCreated)
				MessageBox.Show(String.Format(GlobalStrings.FamilySearchSourcesNoAddedMessage, name), GlobalStrings.FamilySearchPersonAddedPartiallyCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		/// <summary>
		/// In horizontal orientation, each label starts one pixel left of the previous label's
		/// right edge, so adjacent borders overlap. When the button shows, labels are centred
		/// against it: a 24-pixel button and 18-pixel labels give a top of 3. The control is then
		/// sized to fit.
		/// </summary>
		private void SizeControls()
		{
			int width, height;

			if(Orientation == Orientation.Horizontal)
			{
				var top = _showFamilySearch ? (btnFamilySearch.Height - lblBaptismLDS.Height) / 2 : 0;
				lblBaptismLDS.Location = new Point(0, top);
				lblConfirmationLDS.Location = new Point(lblBaptismLDS.Right - 1, top);
				lblInitiatoryLDS.Location = new Point(lblConfirmationLDS.Right - 1, top);
				lblEndowmentLDS.Location = new Point(lblInitiatoryLDS.Right - 1, top);
				lblSealingParentsLDS.Location = new Point(lblEndowmentLDS.Right - 1, top);
				lblSealingSpouseLDS.Location = new Point(lblSealingParentsLDS.Right - 1, top);
				if (_showFamilySearch)
				{
					btnFamilySearch.Visible = true;
					btnFamilySearch.Location = new Point(lblSealingSpouseLDS.Right + 3, 0);
					width = btnFamilySearch.Right;
					height = btnFamilySearch.Height;
				}
				else
				{
					btnFamilySearch.Visible = false;
					width = lblSealingSpouseLDS.Right;
					height = lblSealingSpouseLDS.Height + 2;
				}
			}
			else
			{
				// Vertical stacking overlaps borders the same way. The button is always hidden in
				// this layout, whatever ShowFamilySearch says.
				lblBaptismLDS.Location = new Point(0, 0);
				lblConfirmationLDS.Location = new Point(0, lblBaptismLDS.Bottom - 1);
				lblInitiatoryLDS.Location = new Point(0, lblConfirmationLDS.Bottom - 1);
				lblEndowmentLDS.Location = new Point(0, lblInitiatoryLDS.Bottom - 1);
				lblSealingParentsLDS.Location = new Point(0, lblEndowmentLDS.Bottom - 1);
				lblSealingSpouseLDS.Location = new Point(0, lblSealingParentsLDS.Bottom - 1);
				btnFamilySearch.Visible = false;
				width = lblSealingSpouseLDS.Right;
				height = lblSealingSpouseLDS.Bottom;
			}	
			Size = new Size(width, height);
		}

		private void fsConnect_Click(object sender, EventArgs e)
		{
			ExecuteFamilySearchCommand("FamilySearchConnectPerson");
		}

		/// <summary>
		/// The pending status request is cancelled before disconnecting, so a late result cannot
		/// restyle the button for a person who is no longer linked.
		/// </summary>
		private void fsDisconnect_Click(object sender, EventArgs e)
		{
			if (_fsCancellationTokenSource != null)
				_fsCancellationTokenSource.Cancel(); 
			ExecuteFamilySearchCommand("FamilySearchDisconnectPerson");
		}

		private void fsViewDetails_Click(object sender, EventArgs e)
		{
			ExecuteFamilySearchCommand("FamilySearchViewPersonDetails");
		}

		private void fsViewOrdinances_Click(object sender, EventArgs e)
		{
			ExecuteFamilySearchCommand("FamilySearchViewPersonOrdinances");
		}

		private void fsUpdateOrdinances_Click(object sender, EventArgs e)
		{
			ExecuteFamilySearchCommand("FamilySearchUpdateOrdinances");
		}

		private void fsAddRelatives_Click(object sender, EventArgs e)
		{
			ExecuteFamilySearchCommand("FamilySearchAddRelatives");
		}

		private void fsCompareDetails_Click(object sender, EventArgs e)
		{
			ExecuteFamilySearchCommand("FamilySearchComparePersonDetails");
		}

		/// <summary>
		/// Cancels any pending status request for the same reason as disconnect, before the
		/// sign-out command runs.
		/// </summary>
		private void fsSignOut_Click(object sender, EventArgs e)
		{
			if (_fsCancellationTokenSource != null)
				_fsCancellationTokenSource.Cancel(); 
			ExecuteFamilySearchCommand("FamilySearchSignOut");
		}

		/// <summary>
		/// Looks the command up by name in the root WorkItem and runs it only if it is a MyCommand.
		/// The argument is the selected person as a FamilySearch person, which is null for other
		/// person types. The login check and tracing run either way.
		/// </summary>
		private void ExecuteFamilySearchCommand(string commandName)
		{
			var myCommand = _workItem.RootWorkItem.Commands[commandName] as MyCommand;
			if (myCommand != null)
				myCommand.Execute(new EventArgs<IFamilySearchPerson>(_selectedPerson as IFamilySearchPerson));
			CheckLoginStatus();

			AddInstrumentationActions(commandName);
		}

		/// <summary>
		/// Only the two view commands produce a trace event, named after the command itself; all
		/// other commands return without tracing.
		/// </summary>
		private static void AddInstrumentationActions(string commandName)
		{
			var eventName = string.Empty;
			switch (commandName)
			{
				case ("FamilySearchViewPersonOrdinances"):
					eventName = "FamilySearchViewPersonOrdinances";
					break;
				case ("FamilySearchViewPersonDetails"):
					eventName = "FamilySearchViewPersonDetails";
					break;
			}

			if (string.IsNullOrEmpty(eventName))
				return;

			Utils.InstrumentationTracer.TraceEvent(System.Diagnostics.TraceEventType.Information, 1, eventName, (Dictionary<string, object>)null);
		}

		#region WorkItem

		#region Event Subscriptions
		/// <summary>
		/// Item1 is the person and Item2 forces a refresh even when the ID is unchanged. The status
		/// timer is restarted unless the sender's full type name matches the one checked below. The
		/// person is re-read from the data service by ID.
		/// </summary>
		[EventSubscription("PersonSelected", Thread = ThreadOption.UserInterface)]
		public void OnPersonSelected(object sender, EventArgs<Tuple<IPerson, bool>> e)
		{
			if (e?.Data?.Item1 == null)
				return;

			CheckLoginStatus();
			_fsCancellationTokenSource?.Cancel();
			if(sender != null && !sender.GetType().FullName.Equals("FTM.People.PeopleModuleController"))
				timer.Start();
			var person = _workItem?.Services?.Get<IDataService>(true)?.People?.Get(e.Data.Item1.ID);
			if (person == null)
				return;

			if (_selectedPerson != null && _selectedPerson.ID == person.ID && !e.Data.Item2)
				return;

			_selectedPerson = person;
			RefreshOrdinances();
		}

		/// <summary>
		/// Focus-person changes always restart the status timer. A refresh happens only when the
		/// focus person differs from the current one.
		/// </summary>
		[EventSubscription("PersonSubSelected", Thread = ThreadOption.UserInterface)]
		public void OnPersonSubSelected(object sender, EventArgs<FamilyInfo> e)
		{
			if (e.Data == null)
				return;

			CheckLoginStatus();
			if(_fsCancellationTokenSource != null)
				_fsCancellationTokenSource.Cancel();
			timer.Start();
			var person = _workItem.Services.Get<IDataService>(true).People.Get(e.Data.FocusPerson.ID);
			if (_selectedPerson != null && _selectedPerson.ID == person.ID)
				return;

			_selectedPerson = person;
			RefreshOrdinances();
		}

		[EventSubscription("PersonAdded", Thread = ThreadOption.UserInterface)]
		public void OnPersonAdded(object sender, EventArgs<IPerson> e)
		{
			if (e.Data == null)
				return;

			var person = e.Data;
			if (_selectedPerson != null && _selectedPerson.ID == person.ID)
				return;

			_selectedPerson = _workItem.Services.Get<IDataService>(true).People.Get(e.Data.ID);
			RefreshOrdinances();
		}

		/// <summary>
		/// Falls back to the data service's current person. When that lookup returns null, the
		/// labels keep their last state.
		/// </summary>
		[EventSubscription("PersonDeleted", Thread = ThreadOption.UserInterface)]
		public void OnPersonDeleted(object sender, System.EventArgs e)
		{
			_selectedPerson = _workItem.Services.Get<IDataService>(true).People.Get(_workItem.Services.Get<IDataService>(true).CurrentPerson);
	
			if(_selectedPerson != null)
				RefreshOrdinances();
		}

		/// <summary>
		/// Person-type refreshes are skipped here, but any other refresh type, or arguments without
		/// a type, cause a full refresh.
		/// </summary>
		[EventSubscription("GlobalRefresh", Thread = ThreadOption.UserInterface)]
		public void OnGlobalRefresh(object sender, EventArgs e)
		{
			var eventArgs = e as EventArgs<RefreshType>;
			if (eventArgs != null && eventArgs.Data == RefreshType.Person)
				return;

			RefreshOrdinances();
		}

		[EventSubscription("PersonFactAdded", Thread = ThreadOption.UserInterface)]
		public void OnPersonFactAdded(object sender, EventArgs<IFact> e)
		{
			if (e.Data == null)
				return;

			if (IsOrdinanceLDS(e.Data.Type.ID))
				RefreshOrdinances();
		}

		[EventSubscription("FactChanged", Thread = ThreadOption.UserInterface)]
		public void OnPersonFactChanged(object sender, EventArgs<IFact> e)
		{
			if (e.Data == null)
				return;

			if (IsOrdinanceLDS(e.Data.Type.ID))
				RefreshOrdinances();
		}

		[EventSubscription("PersonFactDeleted", Thread = ThreadOption.UserInterface)]
		public void OnPersonFactDeleted(object sender, EventArgs<Tuple<FactData, IFactContainer>> e)
		{
			if (e.Data.Item1 == null)
				return;

			if (IsOrdinanceLDS(e.Data.Item1.Type.ID))
				RefreshOrdinances();
		}

		/// <summary>
		/// Ignored unless the updated person is the one shown, compared by ID.
		/// </summary>
		[EventSubscription("FamilySearchStatusUpdated", Thread = ThreadOption.UserInterface)]
		public void OnFamilySearchStatusUpdated(object sender, EventArgs<IFamilySearchPerson> e)
		{
			var person = e.Data as IPerson;
			if (person == null || _selectedPerson == null || _selectedPerson.ID != person.ID)
				return;

			RefreshOrdinances();
		}

		/// <summary>
		/// Warnings appear only when at least one of person, relationships or sources was not
		/// created.
		/// </summary>
		[EventSubscription("FamilySearchPersonCreated", Thread = ThreadOption.UserInterface)]
		public void OnFamilySearchPersonCreated(object sender, EventArgs< CreatePersonResponse> e)
		{
			var data = e.Data;
			if (data == null || data.Data == null)
				return;
	
			if (!data.PersonCreated || !data.RelationshipsCreated || !data.SourcesCreated)
				ShowUpdateErrorMessages(data);
		}

		[EventSubscription("FamilySearchErrorAddingPerson", Thread = ThreadOption.UserInterface)]
		public void OnFamilySearchErrorAddingPerson(object sender, EventArgs<IFamilySearchPerson> e)
		{
			var person = e.Data as IPerson;
			if (person == null || _selectedPerson == null || _selectedPerson.ID != person.ID)
				return;

			MessageBox.Show(string.Format(GlobalStrings.FamilySearchPersonNoAddedMessage, person.Name.ToString()), string.Format(GlobalStrings.FamilySearchPersonNoAddedCaption, person.Name.ToString()), MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		/// <summary>
		/// Stores the new state so IsOnline stops using the old cached value. Then it re-evaluates
		/// the tooltip and colour, and refetches the status when back online.
		/// </summary>
		[EventSubscription("ConnectivityChanged", Thread = ThreadOption.UserInterface)]
		public void OnConnectivityChanged(object sender, FTM.Connectivity.ConnectionStateChangedEventArgs e)
		{
			_connectionState = e.CurrentState;
			CheckLoginStatus();
			CheckFamilySearchStatus();	
		}
		#endregion
		#endregion
	}
}
