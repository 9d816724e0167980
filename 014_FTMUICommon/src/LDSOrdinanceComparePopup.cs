using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Fenbera.PersonModel;
using FTM.Connectivity;
using FTM.Data;
using FTM.Services.FamilySearch;
using FTM.Shared;
using FTM.Shared.Services;
using FTM.UI.Converters;
using FTM.UI.Extensions;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Translators;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using MASDTO = Fenbera.PersonModel;
using FTMModels = FTM.UI.Models;
using Settings = FTM.Shared.Settings;
using FTM.UI.Controls;
using Microsoft.Practices.SmartClient.Library.Commands;

namespace FTM.UI.Common
{
    /// <summary>
    /// Displays either a plain window with a connect button for unconnected persons
    /// or a form with the two ordinance sets (FTM and FS) rendered side-by-side.
    /// </summary>
    public sealed partial class LDSOrdinanceComparePopup : Form
    {
        /// <summary>
        /// Indicates if this is a form with ordinance comparisons vs a plain window.
        /// </summary>
        private readonly bool _isPersonFS;

        /// <summary>
        /// Convenience holder for the selected person.
        /// </summary>
        private readonly Person _person;

        /// <summary>
        /// Convenience holder for the FamilySearch ID value.
        /// </summary>
        private readonly IFamilySearchPerson _fsPerson;

        /// <summary>
        /// Active workItem instance.
        /// </summary>
        private readonly WorkItem _workItem;

        /// <summary>
        /// Lookup of the FTM ordinances and associated control labels.
        /// </summary>
        private Dictionary<EventType, OrdinanceLabels> _ordinanceLabels;

        /// <summary>
        /// Reusable version of the ordinance dropdown lookup style for each of the FS item renderings.
        /// </summary>
        private Dictionary<string, FamilySearchOrdinanceStatusImage> _fsOrdinanceStatusImages;

        /// <summary>
        /// Reusable version of the ordinance rollup dropdown lookup style for each of the top level FS rollup informational image and text.
        /// </summary>
        private Dictionary<string, FamilySearchRollUpStatusImage> _fsRollUpStatusImages;

        /// <summary>
        /// Convenience holder for the system translator.
        /// </summary>
        private readonly IEntityTranslatorService _translator;

        /// <summary>
        /// Threading support for asynchronous FS ordinance retrieval.
        /// </summary>
        private CancellationTokenSource _fsCancellationTokenSource;

        /// <summary>
        /// Rotating timer while the FS ordinances are being retrieved.
        /// </summary>
        private PictureBox _working;

        /// <summary>
        /// Convenience flag that indicates if the user has an active FS connection.
        /// </summary>
        private readonly bool _isOnLine;

        /// <summary>
        /// Boolean flags to see if the tooltip is currently open.
        /// </summary>
        private bool _toolTipIsOpenFTM;

        /// <summary>
        /// Boolean flags to see if the tooltip is currently open.
        /// </summary>
        private bool _toolTipIsOpenFS;

        /// <summary>
        /// Boolean flags to see if the tooltip is currently open.
        /// </summary>
        private bool _toolTipIsOpenLoading;

        /// <summary>
        /// FamilySearch ordinances comparison form constructor to show ordinance comparisons between FTM and FS.
        /// </summary>
        /// <param name="person">Person with current ordinances to compare.</param>
        /// <param name="workItem">Currently active WorkItem.</param>
        public LDSOrdinanceComparePopup(IPerson person, WorkItem workItem)
        {
            // set local state
            if (person == null || workItem == null)
            {
                throw new ArgumentNullException();
            }
            // This must come before LoadLookupDictionaries, which stores references to the labels
            // created here; called later, the lookups would hold nulls.
            InitializeComponent();
            _workItem = workItem;

            // determine translator
            _translator = _workItem.Services.Get<IEntityTranslatorService>(true);

            // holder for caller input data
            _person = _translator.Translate<Person>(person);

            // determine connection state
            _isOnLine = _workItem.Services.Get<IConnectionManager>().ConnectionState == ConnectionState.Online;

            // set ordinance flag
            _fsPerson = person as IFamilySearchPerson;
            // Only a person that implements IFamilySearchPerson and has a non-empty Id gets the
            // two-column comparison. Anything else gets the plain connect layout.
            if (_fsPerson != null && !string.IsNullOrEmpty(_fsPerson.Id))
            {
                _isPersonFS = true;
            }

            // display initial data
            LoadLookupDictionaries();
            // LoadLookupDictionaries must run first, because SetOrdinancesFTM, SetOfflineStatus
            // and the FS rendering all iterate _ordinanceLabels.
            SetFormColors();

            // display the compare layout
            SetOrdinancesFTM();

            // set the FS ordinance button text
            this.btnUpdateOrdinances.Text = GlobalStrings.FamilySearchUpdateButton;

            // switch to a plain layout and make a connect button for the individual if person is not connected to FS
            if (!_isPersonFS)
            {
                // remove FS ordinance labels
                this.lblFS.Visible = false;
                this.panelOrdinancesFS.Visible = false;
                this.lblDivider.Visible = false;
                // Spanning all three columns lets the FTM side use the full width once the FS
                // column and divider are hidden. Otherwise the 50% column would leave half the
                // form empty.
                this.panelLayout.SetColumnSpan(this.lblFTM, 3);
                this.panelLayout.SetColumnSpan(this.panelOrdinancesFTM, 3);

                // correct the button to the right caption
                this.btnUpdateOrdinances.Text = GlobalStrings.FamilySearchConnectButton;
            }

            // enable based on the current online state
            btnUpdateOrdinances.Enabled = _isOnLine;
        }

        /// <summary>
        /// Fires an event when a person has their FS connection changed.  The text will change and pedigree card needs to be redrawn.
        /// </summary>
        [EventPublication("FamilySearchStatusUpdated", PublicationScope.Global)]
        public event EventHandler<EventArgs<IFamilySearchPerson>> FamilySearchStatusUpdated;

        /// <summary>
        /// Handle the button to manage the FS connection.  If the person is connected and and the FTM and FS ordinances are different
        /// then the dialog should open to a window where the user can choose the merge options desired.
        /// </summary>
        /// <param name="sender">UI control sender.</param>
        /// <param name="e">Event parameters.</param>
        private void btnUpdateOrdinances_Click(object sender, EventArgs e)
        {
            // stop processing the form
            this.Visible = false;

            // support connection of a plain window connected from the FamilySearchView
            var commandKey = _isPersonFS ? "FamilySearchUpdateOrdinances" : "FamilySearchConnectPerson";
            // If the command is missing or not a MyCommand, nothing runs, but the form stays
            // hidden and is then closed.
            var cmd = _workItem.RootWorkItem.Commands[commandKey] as MyCommand;
            if (cmd != null)
            {
                // _fsPerson is null when the person does not implement IFamilySearchPerson, and
                // its Id may be empty on the connect path.
                cmd.Execute(new EventArgs<IFamilySearchPerson>(_fsPerson));
            }
        }

        /// <summary>
        /// Handle the closing of the form.
        /// </summary>
        /// <param name="sender">UI control sender.</param>
        /// <param name="e">Event parameters.</param>
        private void LDSOrdinanceComparePopup_FormClosing(object sender, FormClosingEventArgs e)
        {
            // if the form is closing, dispose any running tasks
            if (_fsCancellationTokenSource != null)
            {
                // The token source is only created in GetFamilySearchInfo. It stays null when no
                // retrieval started: not an FS person, offline, or no service registered.
                _fsCancellationTokenSource.Dispose();
            }
        }

        /// <summary>
        /// Trap the mouse capture loss, then check if where the user clicked was on the Update Ordinances.
        /// </summary>
        /// <param name="e">Event parameters.</param>
        protected override void OnMouseCaptureChanged(EventArgs e)
        {
            // While the form holds capture, the button never receives its own click. So the cursor
            // is hit-tested here in screen coordinates: RectangleToScreen turns the button's
            // display area into screen space to match Cursor.Position.
            if (btnUpdateOrdinances.RectangleToScreen(btnUpdateOrdinances.DisplayRectangle).Contains(Cursor.Position))
            {
                btnUpdateOrdinances.PerformClick();
            }
            // Any loss of capture ends the popup, whether or not the button was hit. When it was
            // hit, the click handler has already hidden the form.
            Close();
        }

        /// <summary>
        /// Once the form is shown, capture the mouse and start retrieving the FS ordinances.
        /// </summary>
        /// <param name="e">Event parameters.</param>
        protected override void OnShown(EventArgs e)
        {
            // focus the button so it does not get focused when the mouse moves
            btnUpdateOrdinances.Focus();

            // if not an FS person do not do any additional work
            if (!_isPersonFS)
            {
                // use a global mouse capture
                SetMouseCapture();
                // A person not linked to FS needs no retrieval; only capture is needed so an
                // outside click closes the form.
                return;
            }

            // if not online do not start the wait image rotating
            if (!_isOnLine)
            {
                // use a global mouse capture
                SetMouseCapture();

                // make FS ordinances inaccessible
                SetOfflineStatus();
                // Offline, no timer is shown and no request is made.
                return;
            }

            // where to start the rotating timer
            _working = new PictureBox
            {
                Image = GlobalResources.timer,
                SizeMode = PictureBoxSizeMode.CenterImage,
                Size = new Size(panelOrdinancesFS.Width, panelOrdinancesFS.Height - 10),
                Location = panelOrdinancesFS.Location
            };
            toolTip.SetToolTip(_working, GlobalStrings.FamilySearchRetrievingStatusToolTip.WrapString(40));

            // show the timer in place of the ordinances
            panelLayout.Controls.Add(_working);
            // The FS panel stays hidden until SetVisibleFS runs on every completion path.
            panelOrdinancesFS.Visible = false;
            // Refresh paints at once, so the timer appears before the service calls start.
            Refresh();

            // evaluate if the user is online
            var fsService = _workItem.Services.Get<IFamilySearchService>();
            // Without a registered FS service, the unknown state is shown immediately in place of
            // the timer.
            if (fsService == null)
            {
                // Capture is taken before returning so a click outside still closes the popup.
                SetMouseCapture();
                SetOrdinancesFS(null);
                return;
            }

            // re-connect if the user previously timed out
            if (fsService.AuthenticationFailed)
            {
                var loginTokenSource = new CancellationTokenSource();
                try
                {
                    // The continuation is not given a scheduler, so it may run off the UI thread.
                    // Every control update inside it goes through InvokeRequired and BeginInvoke.
                    fsService.LoginAsync(loginTokenSource.Token)
                        .ContinueWith(loginTask => 
                        {
                            // if the user is successfully logged in, update any open panels and request ordinances
                            if (loginTask.Status == TaskStatus.RanToCompletion && loginTask.Result)
                            {
                                // notify any form waiting to process the person connected
                                FamilySearchStatusUpdated.Raise(this, new EventArgs<IFamilySearchPerson>(_fsPerson));

                                // set data
                                if (InvokeRequired)
                                {
                                    // BeginInvoke posts to the UI thread without blocking the
                                    // continuation.
                                    BeginInvoke(new Action(SetMouseCapture));
                                }
                                else
                                {
                                    SetMouseCapture();
                                }
                                // This may run on the continuation thread; GetFamilySearchInfo
                                // marshals its own UI updates.
                                GetFamilySearchInfo(fsService);
                            }
                            // if not close the dialog
                            else
                            {
                                if (InvokeRequired)
                                {
                                    // A failed login closes the popup instead of showing the
                                    // comparison.
                                    BeginInvoke(new Action(Close));
                                }
                                else
                                {
                                    Close();
                                }
                            }
                        });
                }
                catch
                {
                    // This catch only sees exceptions thrown while starting the login. A failure
                    // inside the login task surfaces in the continuation as a failed login
                    // instead.
                    loginTokenSource.Cancel();
                    Close();
                }

                // On the re-login path, mouse capture and the ordinance request both happen in the
                // continuation, not below.
                return;
            }

            // use a global mouse capture
            SetMouseCapture();

            // go retrieve the FS ordinances
            GetFamilySearchInfo(fsService);
        }

        /// <summary>
        /// Use the service client to retrieve the FS person object with the ordinances and the roll-up status.
        /// </summary>
        /// <param name="fsService">Service proxy client.</param>
        private void GetFamilySearchInfo(IFamilySearchService fsService)
        {
            // retrieve data
            _fsCancellationTokenSource = new CancellationTokenSource();
            // The try covers only exceptions thrown while starting the request. Errors from the
            // request itself arrive in the continuation.
            try
            {
                // The Id is non-empty here, because OnShown only gets this far when _isPersonFS is
                // true.
                fsService.GetPersonAsync(_fsPerson.Id, _fsCancellationTokenSource.Token, PersonView.Ordinances, 4, false)
                    .ContinueWith(new Action<Task<GetPersonResponse>>(task =>
                        {
                            // task.Result throws when the retrieval faulted or was cancelled. The
                            // catch below then renders the unknown status, which also removes the
                            // timer.
                            try
                            {
                                // set the ordinances
                                if (InvokeRequired)
                                {
                                    BeginInvoke(new Action<Container>(SetOrdinancesFS), task.Result.Data);
                                }
                                else
                                {
                                    // This branch runs when the continuation is already on the UI
                                    // thread.
                                    SetOrdinancesFS(task.Result.Data);
                                }
                            }
                            catch
                            {
                                if (InvokeRequired)
                                {
                                    // The argument is wrapped in an object array so that
                                    // BeginInvoke receives one null argument. A bare null would be
                                    // taken as a null argument array instead.
                                    BeginInvoke(new Action<Container>(SetOrdinancesFS), new object[] { null });
                                }
                                else
                                {
                                    SetOrdinancesFS(null);
                                }
                            }
                        }));
            }
            catch
            {
                if (_fsCancellationTokenSource != null)
                {
                    // Cancel signals the token; the token source is disposed later in FormClosing.
                    _fsCancellationTokenSource.Cancel();
                }
            }
        }

        /// <summary>
        /// Lookup dictionaries for each of the roll-up and ordinance labels.
        /// </summary>
        private void LoadLookupDictionaries()
        {
            // map the rollup status icon/text to the FS rollup possibilities
            _fsRollUpStatusImages = new Dictionary<string, FamilySearchRollUpStatusImage>
                {
                    {
                        "READY", new FamilySearchRollUpStatusImage()
                            {
                                StatusImage = GlobalResources.FamilySearchRequest,
                                StatusText = GlobalStrings.FamilySearchRequestStatus,
                                StatusToolTipFS = GlobalStrings.FamilySearchRequestTooltip.WrapString(40),
                                StatusToolTipFTM = GlobalStrings.FamilySearchRequestTooltip.WrapString(40)
                            }
                    },
                    {
                        "COMPLETED", new FamilySearchRollUpStatusImage()
                            {
                                StatusImage = GlobalResources.FamilySearchComplete,
                                StatusText = GlobalStrings.FamilySearchCompleteStatus,
                                StatusToolTipFS = GlobalStrings.FamilySearchCompleteTooltip.WrapString(40),
                                StatusToolTipFTM = GlobalStrings.FamilySearchCompleteTooltip.WrapString(40)
                            }
                    },
                    {
                        "INPROGRESS", new FamilySearchRollUpStatusImage()
                            {
                                StatusImage = GlobalResources.FamilySearchInProcess,
                                StatusText = GlobalStrings.FamilySearchInProgressStatus,
                                StatusToolTipFS = GlobalStrings.FamilySearchInProgressTooltip.WrapString(40),
                                StatusToolTipFTM = GlobalStrings.FamilySearchInProgressTooltip.WrapString(40)
                            }
                    },
                    {
                        "NEEDSMOREINFO", new FamilySearchRollUpStatusImage()
                            {
                                StatusImage = GlobalResources.FamilySearchNeedInfo,
                                StatusText = GlobalStrings.FamilySearchNeedInfoStatus,
                                StatusToolTipFS = GlobalStrings.FamilySearchNeedInfoTooltip.WrapString(40),
                                StatusToolTipFTM = GlobalStrings.FamilySearchNeedInfoTooltip.WrapString(40)
                            }
                    }
                };

            // dictionary to look up the ordinance status icon to the FS ordinance possibilities
            _fsOrdinanceStatusImages = new Dictionary<string, FamilySearchOrdinanceStatusImage>
                {
                    {
                        "READY", new FamilySearchOrdinanceStatusImage()
                            {
                                StatusImage = Properties.Resources.FamilySearchFactRequest,
                                StatusForeColor = Settings.Default.ControlTextColor,
                                StatusText = GlobalStrings.FamilySearchRequestStatus
                            }
                    },
                    {
                        "Waiting", new FamilySearchOrdinanceStatusImage()
                            {
                                StatusImage = Properties.Resources.FamilySearchFactWaiting,
                                StatusForeColor = Settings.Default.HighlightTextColor,
                                StatusText = GlobalStrings.FamilySearchWaitingStatus
                            }
                    },
                    {
                        "Shared", new FamilySearchOrdinanceStatusImage()
                            {
                                StatusImage = Properties.Resources.FamilySearchFactShared,
                                StatusForeColor = Settings.Default.HighlightTextColor,
                                StatusText = GlobalStrings.FamilySearchSharedStatus
                            }
                    },
                    {
                        "SharedPrinted", new FamilySearchOrdinanceStatusImage()
                            {
                                StatusImage = Properties.Resources.FamilySearchFactSharedPrinted,
                                StatusForeColor = Settings.Default.HighlightTextColor,
                                StatusText = GlobalStrings.FamilySearchSharedPrintedStatus
                            }
                    },
                    {
                        "Printed", new FamilySearchOrdinanceStatusImage()
                            {
                                StatusImage = Properties.Resources.FamilySearchFactPrinted,
                                StatusForeColor = Settings.Default.HighlightTextColor,
                                StatusText = GlobalStrings.FamilySearchPrintedStatus
                            }
                    },
                    {
                        "NotPrinted", new FamilySearchOrdinanceStatusImage()
                            {
                                StatusImage = Properties.Resources.FamilySearchFactNotPrinted,
                                StatusForeColor = Settings.Default.ControlTextColor,
                                StatusText = GlobalStrings.FamilySearchNotPrintedStatus
                            }
                    },
                    {
                        "COMPLETED", new FamilySearchOrdinanceStatusImage()
                            {
                                StatusImage = Properties.Resources.FamilySearchFactComplete,
                                StatusForeColor = Settings.Default.ControlTextColor,
                                StatusText = GlobalStrings.FamilySearchCompleteStatus
                            }
                    },
                    {
                        "NOTAVAILABLE", new FamilySearchOrdinanceStatusImage()
                            {
                                StatusImage = Properties.Resources.FamilySearchFactNotReady,
                                StatusForeColor = Settings.Default.ControlTextColor,
                                StatusText = GlobalStrings.FamilySearchNotAvailableStatus
                            }
                    },
                    {
                        "NOTNEEDED", new FamilySearchOrdinanceStatusImage()
                            {
                                StatusImage = Properties.Resources.FamilySearchFactNotNeeded,
                                StatusForeColor = Settings.Default.ControlTextColor,
                                StatusText = GlobalStrings.FamilySearchNotNeededStatus
                            }
                    }
                };

            // set a dictionary for control lookup and assignment
            _ordinanceLabels = new Dictionary<EventType, OrdinanceLabels>
                {
                    {
                        EventType.BaptismLDS, new OrdinanceLabels
                            {
                                LabelFTM = lblBapFTM, 
                                LabelDataFTM = lblBaptDataFTM, 
                                ToolTipFTM = false,
                                LabelFS = lblBapFS , 
                                LabelDataFS = lblBapDataFS, 
                                ToolTipFS = false
                            }
                    },
                    {
                        EventType.ConfirmationLDS, new OrdinanceLabels
                            {
                                LabelFTM = lblConfFTM, 
                                LabelDataFTM = lblConfDataFTM, 
                                ToolTipFTM = false,
                                LabelFS = lblConfFS , 
                                LabelDataFS = lblConfDataFS, 
                                ToolTipFS = false
                            }
                    },
                    {
                        EventType.InitiatoryLDS, new OrdinanceLabels
                            {
                                LabelFTM = lblInitFTM, 
                                LabelDataFTM = lblInitDataFTM, 
                                ToolTipFTM = false,
                                LabelFS = lblInitFS , 
                                LabelDataFS = lblInitDataFS, 
                                ToolTipFS = false
                            }
                    },
                    {
                        EventType.EndowmentLDS, new OrdinanceLabels
                            {
                                LabelFTM = lblEndowFTM, 
                                LabelDataFTM = lblEndowDataFTM, 
                                ToolTipFTM = false,
                                LabelFS = lblEndowFS , 
                                LabelDataFS = lblEndowDataFS, 
                                ToolTipFS = false
                            }
                    },
                    {
                        EventType.SealChildLDS, new OrdinanceLabels
                            {
                                LabelFTM = lblSealParFTM, 
                                LabelDataFTM = lblSealParDataFTM, 
                                ToolTipFTM = false,
                                LabelFS = lblSealParFS , 
                                LabelDataFS = lblSealParDataFS, 
                                ToolTipFS = false
                            }
                    },
                    {
                        EventType.SealSpouseLDS, new OrdinanceLabels
                            {
                                LabelFTM = lblSealSpFTM, 
                                LabelDataFTM = lblSealSpDataFTM, 
                                ToolTipFTM = false,
                                LabelFS = lblSealSpFS ,
                                LabelDataFS = lblSealSpDataFS,
                                ToolTipFS = false
                            }
                    }
                };
        }

        /// <summary>
        /// Mappings to the style constants.
        /// </summary>
        private void SetFormColors()
        {
            //form colors
            panel1.BackColor = Settings.Default.ControlColor;
            // These settings override the colors assigned in InitializeComponent, so they must run
            // after it.
            panel1.BorderColor = Settings.Default.ControlDarkDarkColor;
            panel1.CaptionGradientBegin = Settings.Default.ControlDarkDarkColor;
            panel1.CaptionGradientEnd = Settings.Default.ControlDarkDarkColor;

            // label colors
            lblFTM.ForeColor = Settings.Default.HighlightTextColor;
            lblFS.ForeColor = Settings.Default.HighlightTextColor;
            // The dividers are 1-pixel labels, so their BackColor is the visible line. lblDivider
            // fills the 1-pixel column and lblDivider2 the 1-pixel row.
            lblDivider.BackColor = Settings.Default.ControlDarkDarkColor;
            lblDivider2.BackColor = Settings.Default.ControlDarkDarkColor;
            lblDividerFS.BackColor = Settings.Default.ControlDarkDarkColor;
            lblDividerFTM.BackColor = Settings.Default.ControlDarkDarkColor;
        }

        /// <summary>
        /// Use the mouse capture property to detect if the user clicked on the open form, but not specifically the update ordinances button.
        /// </summary>
        private void SetMouseCapture()
        {
            // Capture routes every mouse event to the form, including clicks outside it. The next
            // click anywhere releases capture and reaches OnMouseCaptureChanged, which closes the
            // popup. While capture is held, child labels get no mouse events, which is why
            // tooltips are shown by hand from the form's MouseMove.
            this.Capture = true;
        }

        /// <summary>
        /// Set the FS ordinances as inactive and unusable for this display.
        /// </summary>
        private void SetOfflineStatus()
        {
            // Offline, the roll-up row shows the offline text and icon instead of a retrieved
            // status.
            lblRollUpDataFS.Text = GlobalStrings.WorkingOffline;
            lblRollUpFS.Image = GlobalResources.FamilySearchDisconnect;
            toolTip.SetToolTip(lblRollUpFS, GlobalStrings.WorkingOffline);

            // clear the FS ordinance labels
            foreach (var ordinanceType in _ordinanceLabels.Keys)
            {
                // This clears the letter labels (B, C, I, ...) in the FS column; the FS data
                // labels keep whatever text they already have.
                _ordinanceLabels[ordinanceType].LabelFS.Text = string.Empty;
            }
        }

        /// <summary>
        /// Format the attribute so that the date appears in front of the location.
        /// </summary>
        /// <param name="ldsFact">Ordinance details to format.</param>
        /// <returns>Date in front of Location.</returns>
        private static string FormatLdsFact(AttributeBase ldsFact)
        {
            // nothing will return an empty string
            if (ldsFact == null || (string.IsNullOrEmpty(ldsFact.Date) && string.IsNullOrEmpty(ldsFact.Place)))
            {
                // A null fact, or one with neither date nor place, yields an empty string, never
                // null.
                return string.Empty;
            }

            // no date will return just the place
            if (string.IsNullOrEmpty(ldsFact.Date))
            {
                return string.Format(CultureInfo.CurrentCulture, "{0} {1}", GlobalStrings.In, ldsFact.Place);
            }

            // BIC (born in covenant) help tip adjustment
            if (ldsFact.Date.Equals("BIC"))
            {
                // This replaces the "BIC" marker on the passed fact itself, so the caller's object
                // keeps the localized text afterwards. The match is exact and case-sensitive.
                ldsFact.Date = GlobalStrings.FamilySearchBornInTheCovenant;
            }

            // will have both date and location
            if (!string.IsNullOrEmpty(ldsFact.Place))
            {
                // With both values the date leads, for example "<date> <In> <place>". With only a
                // place the result is "<In> <place>", and with only a date it is the date alone.
                return string.Format(CultureInfo.CurrentCulture, "{0} {1} {2}", ldsFact.Date, GlobalStrings.In,
                                     ldsFact.Place);
            }

            // when only date is provided
            return ldsFact.Date;
        }

        /// <summary>
        /// Render the ordinances into the FS panel, correctly colored by state.
        /// </summary>
        /// <param name="container">Person with ordinances.</param>
        private void SetOrdinancesFS(Container container)
        {
            // looks for missing person data
            if (container == null || container.Persons == null || container.Persons.Count == 0 || !(container.Persons[0] is FsPerson))
            {
                // A null container, no persons, or a first person that is not FsPerson all show
                // the unknown state. Only Persons[0] is ever read.
                SetUnknownStatusFS();
                // SetVisibleFS must still run on this path, otherwise the timer stays in place of
                // the panel.
                SetVisibleFS();
                return;
            }

            // use the FS person
            var fsPerson = (FsPerson)container.Persons[0];

            // set the top level drop-down rollup info
            if (!string.IsNullOrEmpty(fsPerson.OrdinanceStatus) && _fsRollUpStatusImages.ContainsKey(fsPerson.OrdinanceStatus))
            {
                // The dictionary uses the default case-sensitive comparer, so the status must
                // match a key exactly. For example, "Ready" misses "READY" and falls through to
                // the unknown branch.
                lblRollUpFS.Image = _fsRollUpStatusImages[fsPerson.OrdinanceStatus].StatusImage;
                lblRollUpDataFS.Text = _fsRollUpStatusImages[fsPerson.OrdinanceStatus].StatusText;
                toolTip.SetToolTip(lblRollUpFS, _fsRollUpStatusImages[fsPerson.OrdinanceStatus].StatusToolTipFS);
            }
            else
            {
                lblRollUpFS.Image = GlobalResources.FamilySearchUnknown;
                lblRollUpDataFS.Text = GlobalStrings.FamilySearchUnknownStatus;
                toolTip.SetToolTip(lblRollUpFS, GlobalStrings.FamilySearchUnknownTooltip.WrapString(40));
            }

            // translate the FS person for easy sort by event type
            var ftmPerson = _translator.Translate<FTMModels.Container>(container).Root;

            // display the ordinances
            foreach (EventType ldsOrdinance in _ordinanceLabels.Keys)
            {
                // get the date/place for this ordinance (if any)
                var ordinanace = ftmPerson.Events.FirstOrDefault(f => f.Type == ldsOrdinance);

                // to display the data
                var data = FormatLdsFact(ordinanace);

                // for the tooltip
                var ordinanceType = new PMEventConverter().Convert(new MASDTO.Event { Type = ldsOrdinance }, typeof(string),
                                                                   "L", Application.CurrentCulture);

                // assign the value to be displayed to the ordinance (even if no status exists)
                _ordinanceLabels[ldsOrdinance].LabelDataFS.Text = data;

                // set default if there is not custom FS information available for this ordinance
                if (ordinanace == null)
                {
                    // Only the first event of each type is used; further events of the same type
                    // are ignored. A missing event still gets the NOTAVAILABLE icon and tooltip.
                    SetDefaultOrdinanceStatusFS(ldsOrdinance, data);
                    continue;
                }

                // for extended ordinance type casting
                var ftmOrdinance = ordinanace as FTMModels.Event;

                // if there is no valid data with which to show custom ordinance status...
                if (ftmOrdinance == null || string.IsNullOrEmpty(ftmOrdinance.Status) || !_fsOrdinanceStatusImages.ContainsKey(ftmOrdinance.Status))
                {
                    // Events that are not FTMModels.Event, or whose Status is empty or not a key
                    // (the keys mix case, e.g. "Waiting" vs "READY"), get the NOTAVAILABLE look.
                    // Their date and place text is kept.
                    SetDefaultOrdinanceStatusFS(ldsOrdinance, data);
                    continue;
                }

                // set custom ordinance status...
                _ordinanceLabels[ldsOrdinance].LabelFS.Image = _fsOrdinanceStatusImages[ftmOrdinance.Status].StatusImage;
                _ordinanceLabels[ldsOrdinance].LabelFS.ForeColor = _fsOrdinanceStatusImages[ftmOrdinance.Status].StatusForeColor;

                // assign a message
                var ldsdata = string.Format(CultureInfo.CurrentCulture, "[{0}] {1}: {2}", _fsOrdinanceStatusImages[ftmOrdinance.Status].StatusText,
                                            ordinanceType, data);
                // The tooltip reads "[<status text>] <ordinance name>: <date and place>", with the
                // data part empty when there is no date or place.
                toolTip.SetToolTip(_ordinanceLabels[ldsOrdinance].LabelFS, ldsdata.WrapString(40));
            }

            // show the rendered form and hide the timer
            SetVisibleFS();
        }

        /// <summary>
        /// Render the tree's own ordinances into the FTM panel: each ordinance's date and place,
        /// and the roll-up status the person's FamilySearch link last recorded.
        /// </summary>
        private void SetOrdinancesFTM()
        {
            var status = _fsPerson?.Status;
            if (!string.IsNullOrEmpty(status) && _fsRollUpStatusImages.ContainsKey(status))
            {
                lblRollUpFTM.Image = _fsRollUpStatusImages[status].StatusImage;
                lblRollUpDataFTM.Text = _fsRollUpStatusImages[status].StatusText;
                toolTip.SetToolTip(lblRollUpFTM, _fsRollUpStatusImages[status].StatusToolTipFTM);
            }
            else
            {
                lblRollUpFTM.Image = GlobalResources.FamilySearchUnknown;
                lblRollUpDataFTM.Text = GlobalStrings.FamilySearchUnknownStatus;
                toolTip.SetToolTip(lblRollUpFTM, GlobalStrings.FamilySearchUnknownTooltip.WrapString(40));
            }

            foreach (EventType ldsOrdinance in _ordinanceLabels.Keys)
            {
                var data = FormatLdsFact(_person.Events.FirstOrDefault(f => f.Type == ldsOrdinance));
                var ordinanceType = new PMEventConverter().Convert(new MASDTO.Event { Type = ldsOrdinance }, typeof(string),
                                                                   "L", Application.CurrentCulture);
                _ordinanceLabels[ldsOrdinance].LabelDataFTM.Text = data;
                toolTip.SetToolTip(_ordinanceLabels[ldsOrdinance].LabelFTM,
                                   string.Format(CultureInfo.CurrentCulture, "{0}: {1}", ordinanceType, data).WrapString(40));
            }
        }

        /// <summary>
        /// Set the roll-up status as unknown and each ordinance as not available when no FS data could be retrieved.
        /// </summary>
        private void SetUnknownStatusFS()
        {
            // display unknown, but be clear about the status
            lblRollUpFS.Image = GlobalResources.FamilySearchUnknown;
            lblRollUpDataFS.Text = GlobalStrings.FamilySearchUnknownStatus;
            toolTip.SetToolTip(lblRollUpFS, GlobalStrings.FamilySearchUnknownTooltip.WrapString(40));

            // clear each ordinance
            foreach (var ordinanceType in _ordinanceLabels.Keys)
            {
                // No data is passed here, so each tooltip carries the status and ordinance name
                // only.
                SetDefaultOrdinanceStatusFS(ordinanceType);
            }
        }

        /// <summary>
        /// Set the visible panel (vs. the loading panel) and discard resources to the progress wheel.
        /// </summary>
        private void SetVisibleFS()
        {
            // dispose the progress wheel
            if (!_working.IsDisposed)
            {
                // Disposing the control also removes it from panelLayout. _working is always
                // created before any path that reaches here.
                _working.Dispose();
            }

            // reveal the rendered form
            panelOrdinancesFS.Visible = true;
        }

        /// <summary>
        /// When no guidance is available from FS, use a default assignment for the image/style. Neutralize any empty data value.
        /// </summary>
        /// <param name="ldsOrdinance">Ordinance to set.</param>
        /// <param name="ldsData">Optional date/location data of the ordinance.</param>
        private void SetDefaultOrdinanceStatusFS(EventType ldsOrdinance, string ldsData = null)
        {
            // display the NotAvailable
            _ordinanceLabels[ldsOrdinance].LabelFS.Image = _fsOrdinanceStatusImages["NOTAVAILABLE"].StatusImage;
            // This relies on the "NOTAVAILABLE" key in _fsOrdinanceStatusImages. Renaming that key
            // makes this indexer throw KeyNotFoundException.
            _ordinanceLabels[ldsOrdinance].LabelFS.ForeColor = _fsOrdinanceStatusImages["NOTAVAILABLE"].StatusForeColor;

            // assign a message
            var ordinanceType = new PMEventConverter().Convert(new MASDTO.Event { Type = ldsOrdinance }, typeof(string),
                                                               "L", Application.CurrentCulture);
            // A null ldsData becomes empty, so the tooltip ends at ": " when no date or place is
            // known.
            var ldsdata = string.Format(CultureInfo.CurrentCulture, "[{0}] {1}: {2}", _fsOrdinanceStatusImages["NOTAVAILABLE"].StatusText,
                                        ordinanceType, ldsData ?? string.Empty);
            toolTip.SetToolTip(_ordinanceLabels[ldsOrdinance].LabelFS, ldsdata.WrapString(40));
        }

        /// <summary>
        /// Set up the mouse movement to display tooltips as they are replaced by the mouse.
        /// </summary>
        /// <param name="sender">UI event caller.</param>
        /// <param name="e">Event parameters.</param>
        private void LDSOrdinanceComparePopup_MouseMove(object sender, MouseEventArgs e)
        {
            // for the progress wheel
            if (_working != null && !_working.IsDisposed)
            {
                // Close runs before open on every move so leaving a control clears its flag first.
                // One move from one label onto another hides the old tooltip and shows the new
                // one.
                CloseToolTip(ref _toolTipIsOpenLoading, _working);
                OpenToolTip(ref _toolTipIsOpenLoading, _working);
            }

            // for the roll-up images
            CloseToolTip(ref _toolTipIsOpenFTM, lblRollUpFTM);
            // Each tooltip keeps its own open flag, so several controls can be tracked
            // independently during one move.
            OpenToolTip(ref _toolTipIsOpenFTM, lblRollUpFTM);
            CloseToolTip(ref _toolTipIsOpenFS, lblRollUpFS);
            OpenToolTip(ref _toolTipIsOpenFS, lblRollUpFS);

            // for each ordinance
            foreach (var ordinanceType in _ordinanceLabels.Keys)
            {
                // Properties cannot be passed by ref, so the flag is copied to a local, updated,
                // and written back below. Dropping the write-back would leave the stored flag
                // stale, and the tooltip would reopen or never close.
                var openFTM = _ordinanceLabels[ordinanceType].ToolTipFTM;
                CloseToolTip(ref openFTM, _ordinanceLabels[ordinanceType].LabelFTM);
                OpenToolTip(ref openFTM, _ordinanceLabels[ordinanceType].LabelFTM);
                _ordinanceLabels[ordinanceType].ToolTipFTM = openFTM;

                var openFS = _ordinanceLabels[ordinanceType].ToolTipFS;
                CloseToolTip(ref openFS, _ordinanceLabels[ordinanceType].LabelFS);
                OpenToolTip(ref openFS, _ordinanceLabels[ordinanceType].LabelFS);
                _ordinanceLabels[ordinanceType].ToolTipFS = openFS;
            }
        }

        /// <summary>
        /// Close the current tooltip if currently opened.
        /// </summary>
        /// <param name="toolTipIsOpen">Flag of if the tooltip was open.</param>
        /// <param name="toolTipControl">Parent control of the opened tooltip.</param>
        private void CloseToolTip(ref bool toolTipIsOpen, Control toolTipControl)
        {
            // The tooltip is hidden only when it is marked open and the cursor has left the
            // control.
            if (!toolTipIsOpen || toolTipControl.RectangleToScreen(toolTipControl.DisplayRectangle).Contains(Cursor.Position))
            {
                return;
            }

            toolTip.Hide(toolTipControl);
            toolTipIsOpen = false;
        }

        /// <summary>
        /// If not already open, display the new tooltip.
        /// </summary>
        /// <param name="toolTipIsOpen">Flag of if the tooltip was open.</param>
        /// <param name="toolTipControl">Parent control of the open tooltip.</param>
        private void OpenToolTip(ref bool toolTipIsOpen, Control toolTipControl)
        {
            // The tooltip is shown only when it is not already open and the cursor is over the
            // control.
            if (toolTipIsOpen || !toolTipControl.RectangleToScreen(toolTipControl.DisplayRectangle).Contains(Cursor.Position))
            {
                return;
            }

            var text = toolTip.GetToolTip(toolTipControl);
            // With no text set, the flag stays false, so the check repeats on the next move.
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            // The offsets are relative to the control, which places the tooltip at its centre.
            toolTip.Show(text, toolTipControl, toolTipControl.Width / 2, toolTipControl.Height / 2);
            toolTipIsOpen = true;
        }

        /// <summary>
        /// Used for the informational roll-up status as well as the movement of mouse clicks over the ordinance text.
        /// </summary>
        private class FamilySearchRollUpStatusImage
        {
            /// <summary>
            /// Details to display in the product icon/font.
            /// </summary>
            internal Image StatusImage { get; set; }

            /// <summary>
            /// Details to display alongside the image describing the status..
            /// </summary>
            internal string StatusText { get; set; }

            /// <summary>
            /// Details for the FS specific tooltip.
            /// </summary>
            internal string StatusToolTipFS { get; set; }

            /// <summary>
            /// Details for the FTM specific tooltip.
            /// </summary>
            internal string StatusToolTipFTM { get; set; }
        }

        /// <summary>
        /// Used to create an association for the ordinance image dropdown list item.
        /// </summary>
        private class FamilySearchOrdinanceStatusImage
        {
            /// <summary>
            /// Details to display in the product icon/font.
            /// </summary>
            internal Image StatusImage { get; set; }

            /// <summary>
            /// Color for the ordinance text.
            /// </summary>
            internal Color StatusForeColor { get; set; }

            /// <summary>
            /// Details to display alongside the image describing the status..
            /// </summary>
            internal string StatusText { get; set; }
        }

        /// <summary>
        /// Used to hold a reference between each label for each person/FTM ordinance.
        /// </summary>
        private class OrdinanceLabels
        {
            /// <summary>
            /// FTM ordinance label for tooltip and color changes.
            /// </summary>
            internal Label LabelFTM { get; set; }

            /// <summary>
            /// FTM ordinance date and location.
            /// </summary>
            internal Label LabelDataFTM { get; set; }

            /// <summary>
            /// Tooltip open/close flag.
            /// </summary>
            internal bool ToolTipFTM { get; set; }

            /// <summary>
            /// FS ordinance label for tooltip and color changes.
            /// </summary>
            internal Label LabelFS { get; set; }

            /// <summary>
            /// FS ordinance notes and date and location.
            /// </summary>
            internal Label LabelDataFS { get; set; }

            /// <summary>
            /// Tooltip open/close flag.
            /// </summary>
            internal bool ToolTipFS { get; set; }
        }
    }
}
