/*
 * Runs a small dialog for adding a person, either by typing a name or by choosing an existing
 * person. Initialize must be called before the form loads: it supplies the role, the related
 * person, a suggested surname and a task that later fills the surname list. Name suggestions come
 * from two places. For role "C" the suggested surname is appended while typing; for other roles
 * matching surnames from the list feed the text box's autocomplete. On validation the typed text
 * is parsed into the PersonData that callers read. Choosing an existing person through the find
 * dialog locks the name box, and from then on the handlers skip parsing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TaldaTor.Shared;
using FTM.Shared;
using FTM.Shared.Controls;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.SmartClient.Library;
using System.Threading.Tasks;

namespace FTM.UI.Common
{
	[ToolboxItem(false)]
	public partial class AddPersonDialog : Form
	{

		FTM.Shared.Controls.HiddenMenuManager _hiddenMenu;
		string _role;
		TaldaTor.Shared.Interfaces.IPerson _selectedPerson;
		TaldaTor.Shared.Interfaces.PersonData _pData = new TaldaTor.Shared.Interfaces.PersonData();
		bool _updateUI = false;
		bool _lastNameDisplayed = false;
		AutoCompleteStringCollection _data = null;
		private List<string> _surnameList;
		private string _suggestedSurname;
		private string _autoCompleteStart;
		private WorkItem _workitem;
		/// <summary>
		/// First-run guidance timer; it is started only by the WorkItem constructor, and only when
		/// FirstTime is true.
		/// </summary>
		private System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
		bool _firstTimeToolTipActive = false;
		int tickCounter = 0;
		bool _attaching = false;

		/// <summary>
		/// Static, so a single parser is shared by every dialog instance.
		/// </summary>
		static NameAuthority s_nauth = new NameAuthority();

		public AddPersonDialog()
		{
			InitializeComponent();
			_hiddenMenu = new FTM.Shared.Controls.HiddenMenuManager(this);
            HideHelpButton();
		}

        private void HideHelpButton()
        {
            this.btnHelp.Visible = false;
        }

		void t_Tick(object sender, EventArgs e)
		{
			tickCounter++;

			if (FirstTime())
			{
				if (!_firstTimeToolTipActive)
				{
					_firstTimeToolTipActive = true;
					ToolTip tip = new ToolTip() { ShowAlways = true };
					// Shown once on the first tick for 5000 ms; with a 500 ms interval, stopping
					// at tick 10 ends the guidance after the same 5 seconds.
					tip.Show(GlobalStrings.AddPersonTooltipText, buttonSelectPerson, 5000);
				}
				if (tickCounter == 10)
				{
					_firstTimeToolTipActive = false;
					// ORs in the same 1L value that FirstTime tests, so the guidance is not shown
					// again.
					Settings.Default.GuidanceSettingShown = Settings.Default.GuidanceSettingShown | 1L;
					t.Stop();
				}
			}
		}

		public AddPersonDialog(WorkItem workItem)
		{
			_workitem = workItem;
			InitializeComponent();
			_hiddenMenu = new FTM.Shared.Controls.HiddenMenuManager(this);
			toolTip2.SetToolTip(this.buttonSelectPerson, GlobalStrings.AddPersonTooltipText);

			if (FirstTime())
			{
				// Together with the tick-10 stop in t_Tick, this gives about 5 seconds of
				// guidance.
				t.Interval = 500;
				t.Tick += new EventHandler(t_Tick);
				t.Start();
			}
            HideHelpButton();
		}

		public TaldaTor.Shared.Interfaces.IPerson AttachPerson { get; set; }

		public WorkItem WorkItem
		{
			set { _workitem = value; }
		}

		public event EventHandler<FTM.Shared.EventArgs<TaldaTor.Shared.NameParseError>> NameParseFailure;
		private void OnNameParseError(TaldaTor.Shared.NameParseError error)
		{
			if (NameParseFailure != null)
			{
				NameParseFailure(this, new FTM.Shared.EventArgs<NameParseError>(error));
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (!this.DesignMode)
			{
				// _role is read without a null check, so Initialize has to run before the form
				// loads.
				if (!_role.Equals("") && _selectedPerson != null)
				{
					string name = _selectedPerson.Name.ToString(new CompressedPersonNameFormatInfo(this.Font, this.Width - 162));
					this.Text = string.Format(GlobalStrings.AddCompound, _role.ToKinship().ToProper(), name);
				}
				if (_role.Equals(""))
				{
					buttonSelectPerson.Visible = false;
					//code to compensate removing unused button "Select person"
					textBoxName.Width = textBoxName.Width + buttonSelectPerson.Width + (buttonSelectPerson.Location.X - textBoxName.Location.X - textBoxName.Width);
					t.Stop();
				}

				BindingSource source = new BindingSource();
				source.DataSource = _pData;
				comboBoxSex.DataSource = Enum.GetValues(typeof(TaldaTor.Shared.Interfaces.Sex));
				// Binds the combo to _pData.Sex, so the sex Initialize derives from the role is
				// preselected and the user's choice flows back into PersonData.
				comboBoxSex.DataBindings.Add("SelectedItem", source, "Sex", true);
				textBoxName.ReadyForFastFill += new EventHandler<FTM.Shared.EventArgs<FastFillInfo>>(textBoxName_ReadyForFastFill);
			}
		}

		bool FirstTime()
		{
			bool firstTime = !Settings.Default.GuidanceSettingShown.ContainsBitmapValue(1L);
			return firstTime;
		}

		public void Initialize(Task<List<string>> surnames, string role, TaldaTor.Shared.Interfaces.IPerson selectedPerson, string suggestedSurname)
		{
			_pData.Sex = TaldaTor.Shared.KinshipRole.GetSex(role);
			_role = role;
			_selectedPerson = selectedPerson;
			_suggestedSurname = suggestedSurname;

			// _surnameList stays null until the task finishes; until then GetFastFillSurnames
			// finds nothing.
			surnames.ContinueWith(x => _surnameList = x.Result);
		}

		void textBoxName_ReadyForFastFill(object sender, FTM.Shared.EventArgs<FTM.Shared.Controls.FastFillInfo> e)
		{
			if (_attaching)
			{
				return;
			}

			if (Settings.Default.DisplayFastFieldsForNames && !_role.Equals("C"))
			{
				// The suggestions are rebuilt only when there is no cache, the cache is empty or
				// no start text was recorded; otherwise the first non-empty set is kept.
				if (_data == null || _data.Count == 0 || string.IsNullOrEmpty(_autoCompleteStart))
				{
					_autoCompleteStart = e.Data.FillPart;
					_data = new AutoCompleteStringCollection();
					GetFastFillSurnames(e.Data, ref _data);
				}
				if (_data.Count > 0)
				{
					textBoxName.AutoCompleteCustomSource = _data;
				}
			}
		}

		private void GetFastFillSurnames(FTM.Shared.Controls.FastFillInfo info, ref AutoCompleteStringCollection data)
		{
			// Copied to a local because a lambda cannot capture a ref parameter.
			AutoCompleteStringCollection myData = data;
			Predicate<string> find = (s) =>
			{
				if (s != null && s.StartsWith(info.FillPart, StringComparison.OrdinalIgnoreCase))
				{
					myData.Add(info.CreateFillSuggestion(s));
					return true;
				}
				else
				{
					return false;
				}
			};
			// FindAll serves only as a loop. The predicate adds each surname that starts with the
			// fill part, ignoring case, and the returned list is discarded.
			_surnameList?.FindAll(find);
		}

		private void textBoxName_TextChanged(object sender, EventArgs e)
		{
			buttonOK.Enabled = textBoxName.Text.Trim().Length > 0;
			if (_attaching)
			{
				return;
			}

			if (_role.Equals("C"))
			{
				int selectionStart = textBoxName.SelectionStart;

				if (selectionStart == 0 && textBoxName.Text.Length == 0)
				{
					_lastNameDisplayed = false;
				}

				// _updateUI guards against re-entry, because setting Text below raises TextChanged
				// again.
				if (!_lastNameDisplayed && !_updateUI && Settings.Default.DisplayFastFieldsForNames)
				{
					_updateUI = true;

					if (textBoxName.Text.Length > 0 && !_lastNameDisplayed)
					{
						textBoxName.Select(0, selectionStart);
						if (!string.IsNullOrEmpty(_suggestedSurname))
							textBoxName.Text = textBoxName.SelectedText + " " + _suggestedSurname;
						textBoxName.Select(selectionStart, 0);
						_lastNameDisplayed = true;
					}
					_updateUI = false;
				}
			}
		}

		private void textBoxName_Validating(object sender, CancelEventArgs e)
		{
			if (_attaching)
			{
				return;
			}

			TextBox textBox = sender as TextBox;
			// Blank text cancels validation, so the name cannot be left empty.
			if (string.IsNullOrEmpty(textBox.Text.Trim()))
			{
				e.Cancel = true;
			}
			else
			{
				try
				{
					this._pData.Name = s_nauth.ParseName(textBox.Text);
				}
				catch (NameParseException ex)
				{
					// A failed parse still stores the partial name and reports the error through
					// NameParseFailure.
					this._pData.Name = ex.Error.ParsedName;
					OnNameParseError(ex.Error);
				}
			}
		}

		private void button1_Click(object sender, EventArgs e)
		{
			var child = _workitem.Services.Get<IWorkItemActivationService>(true) as WorkItemActivationService;
			var item = child.ActiveWorkItem.WorkItems.AddNew<ControlledWorkItem<FindPersonDialogController>>();
			if (AttachPerson != null)
			{
				item.Controller.FindText = AttachPerson.Name.ToString("LFM");
			}
			else if (!string.IsNullOrEmpty(this.textBoxName.Text.Trim()))
			{
				item.Controller.FindText = this._pData.Name.ToString("LFM");
			}
			else
			{
				item.Controller.FindText = _suggestedSurname;
			}
			item.Controller.Person = _selectedPerson;
			item.Run();
			if (item.Controller.Person != null)
			{
				// A person is attached only if one was picked in the find dialog.
				SetAttachPerson(item.Controller.Person);
			}
		}

		public TaldaTor.Shared.Interfaces.PersonData PersonData
		{
			get { return this._pData; }
		}

		private void SetAttachPerson(TaldaTor.Shared.Interfaces.IPerson person)
		{
			// Set before Text changes, so the TextChanged, ReadyForFastFill and Validating
			// handlers return early; it is never cleared afterwards.
			_attaching = true;
			this.textBoxName.Text = person.Name.ToString();
			this.textBoxName.Enabled = false;
			this.comboBoxSex.Visible = false;
			this.labelLifespan.Visible = true;
			this.labelLifespan.Text = person.ToString("ls");
			AttachPerson = person;
		}

		private void toolTip2_Popup(object sender, PopupEventArgs e)
		{
			if (_firstTimeToolTipActive)
				e.Cancel = true;
		}

		private void btnHelp_Click(object sender, EventArgs e)
		{
			try
			{
				// Any failure to open help is ignored.
				HelpUtility.ShowHelp(Utils.GetHelpFilePath(), HelpNavigator.Topic, "y_popups/popup__pedigree_navigation_bar_add.htm");
			}
			catch (Exception)
			{
			}
		}
	}
}
