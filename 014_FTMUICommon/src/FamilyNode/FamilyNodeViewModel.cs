using FTM.Services.Research;
using FTM.Shared;
using FTM.Shared.ViewModels;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Input;
using System.Windows.Media;
using FTM.UI.Common;
using TaldaTor.Shared.Data;
using FontFamily = System.Drawing.FontFamily;

namespace FTM.UI.Common.FamilyNode
{
	/// <summary>
	/// Represents the View Model for a node. This is the base version. A more specific type will exist inside each of the tree views.
	/// </summary>
	public class FamilyNodeViewModel : BaseVM
	{
		#region Fields (private)

		private ISearchService _searchService;
		/// <summary>
		/// Convert the person ID into a person's name
		/// </summary>
		private Func<long, string> _personNameFunc;
		private IPerson _person;
		private int _recordHints = 0;
		private int _treeHints = 0;
		private int _familySearchRecordHints = 0;
		private int _familySearchTreeHints = 0;
		private bool _connected;
		private string _toolTipTextFullName;
		private bool _showFamily;
		private string _personImage;
		private Image _personImage2;
		private string _personName;
		private string _personDate;

		private string _birthDate;
		private string _deathDate;
		private SelectionState _selectionState = SelectionState.Normal;
		private Image _leafImage;
		private Image _leafFamilySearchImage;
		private Image _leafOfflineImage;
		private Image _leafFamilySearchOfflineImage;
		private Image _viewTreeImage;
		private bool _isCropImage;
		private PersonID _childId;
		private SolidColorBrush _imageBackground;
        private readonly List<IColorGroupInfo> _groupColors;
        private IColorGroupInfo _selectedGroupColor;
        private FamilyNodeToolTipViewModel _selectedGroupColorVM;

		#endregion
		/// <summary>
		/// A node with no search service, no show-more button and no colour groups (the family viewer's).
		/// </summary>
		public FamilyNodeViewModel(IPerson person, PersonID childId)
			: this(person, null, false, childId, null)
		{
		}

		/// <summary>
		/// Person.ID decides the mode: a value above zero is a stored person that gets a "more"
		/// button and hint lookups, and a value below zero is a placeholder node that starts in the
		/// AddNewNode state.
		/// </summary>
		public FamilyNodeViewModel(IPerson person, ISearchService searchService, bool showMore, PersonID childId, List<IColorGroupInfo> nodeGroupColors, Func<long, string> personNameFunc = null)
		{
			_searchService = searchService;
			IsShowFamily = showMore && person.ID > 0;
			if (person.ID < 0)
			{
				SelectionState = SelectionState.AddNewNode;
			}
			// The id is kept so that deleting this node can also reach the node it was created
			// from.
			ChildId = childId;//need to store this for when we delete nodes

			Person = person;


			_leafImage = GlobalResources.NewLeaf_hint;
			_leafFamilySearchImage = GlobalResources.FamilySearchLeaf_Large;
			_leafOfflineImage = UI.Common.Properties.Resources.Leaf_hint_offline;
		    _leafFamilySearchOfflineImage = UI.Common.Properties.Resources.FS_offline_icon;
			_viewTreeImage = GlobalResources.viewTree;
			_groupColors = nodeGroupColors;
			_personNameFunc = personNameFunc;
            // This must run after _groupColors and _personNameFunc are set. At this point
            // _selectedGroupColor is still null, so the tooltip view model starts empty until
            // SelectedGroupColor is assigned.
            SelectedGroupColorVM = new FamilyNodeToolTipViewModel(_selectedGroupColor, _personNameFunc);
		}

		#region Properties

		public int Index { get; set; }


		public IPerson Person
		{
			get { return _person; }
			set
			{
				// Everything shown on the node is derived again on each assignment. Cropping and
				// background are reset first so that values from a previous person do not carry
				// over.
				IsCropImage = false;
				_person = value;
				ImageBackground = new SolidColorBrush {Color=Colors.White};
				// Only stored people show their own photo. Placeholder nodes (ID at or below zero)
				// always get the placeholder image for their sex.
				if (_person.ID > 0 && _person.Photo != null)
				{
					// A stored thumbnail is preferred. The full media image is loaded only when
					// there is no thumbnail.
					PersonImage2 = _person.Photo.Thumbnail ?? FTM.Shared.Controls.ImageProcessing.ImageUtils.GetMediaImage(_person.Photo);

					if (FTM.Shared.Settings.Default.CropImages)
					{
						IsCropImage = true;
					}

				}
				else if (_person.Sex == Sex.Female)
				{
					PersonImage2 = GlobalResources.female_pink;
					ImageBackground = new SolidColorBrush { Color = System.Windows.Media.Color.FromRgb(250, 230, 236) };
				}
				else if (_person.Sex == Sex.Male)
				{
					PersonImage2 = GlobalResources.male_blue;
					ImageBackground = new SolidColorBrush { Color = System.Windows.Media.Color.FromRgb(228, 236, 249) };
				}
				else
				{
					PersonImage2 = GlobalResources.silhouette_unknown;
				}

                var name1 = new PersonName(_person.Name.GivenName, string.Empty, string.Empty);     
                var name2 = new PersonName(string.Empty, _person.Name.FamilyName, string.Empty);           
                // The given and family names are each compressed to width 54 on their own, then
                // the whole name to 108. This keeps one long part from pushing the other out of
                // the box.
                var personName = new PersonName(name1.ToString((new CompressedPersonNameFormatInfo(new Font(FontFamily.GenericSerif, 9), 54))), name2.ToString(new CompressedPersonNameFormatInfo(new Font(FontFamily.GenericSerif, 9), 54)), _person.Name.NameSuffix);
				ToolTipTextFullName = string.Format("{0} {1}", _person.Name.GivenName, _person.Name.FamilyName);
				PersonName = personName.ToString((new CompressedPersonNameFormatInfo(new Font(FontFamily.GenericSerif, 9), 108)));

				// Both dates give "birth-death". Only a birth gives "1850-", and only a death
				// gives "-1900". With no dates, PersonDate keeps its earlier value.
				if (_person.Birth != null && _person.Death != null && _person.Birth.Date != null && _person.Death.Date != null)
				{
					PersonDate = GetDateString2(_person.Birth.Date, _person.Death.Date);
				}
				else if (_person.Birth != null && _person.Birth.Date != null)
				{
					PersonDate = string.Format("{0}-", GetDateString(_person.Birth.Date));
				}
				else if (_person.Death != null && _person.Death.Date != null)
				{
					PersonDate = string.Format("-{0}", GetDateString(_person.Death.Date));
				}

				//Manage Hint Information
				if (_person.ID > 0)
				{
					// Source 1 fills the record and tree hint counts. The callback writes the
					// fields directly and raises the notifications itself. A failed lookup leaves
					// the previous counts as they are.
					_searchService.GetHint(1, _person, !Settings.Default.AutoSearchExcludeMemberTrees,
											delegate(bool success, Hint hint)
											{
												if (success)
												{
													_recordHints = hint.RecordCount;
													_treeHints = hint.TreeCount;
													RaisePropertyChanged("HintToolTipText");
													RaisePropertyChanged("HasHints");
												}
											});

					// Source 2 fills the FamilySearch counts in the same way, with its own change
					// notifications.
					_searchService.GetHint(2, _person, !Settings.Default.AutoSearchExcludeMemberTrees,
											delegate(bool success, Hint hint)
											{
												if (success)
												{
													_familySearchRecordHints = hint.RecordCount;
													_familySearchTreeHints = hint.TreeCount;
													RaisePropertyChanged("FamilySearchHintToolTipText");
													RaisePropertyChanged("FamilySearchHasHints");
												}
											});

				}
			}
		}

		/// <summary>
		/// GetDate
		/// </summary>
		/// <param name ="date"></param>
		/// <param name="isShortName"></param>
		/// <returns></returns>
		private string GetDateString(IDate date, bool isShortName = false)
		{
			// Rules: a known year shows the year only. A day or month without a year shows
			// nothing. Otherwise the date's own text is shown, and in short form text longer than
			// 5 characters is cut to its first 4 plus "...".
			var tempDate = string.Empty;

			if (date.Year.HasValue)
			{
				tempDate = date.Year.ToString();
			}
			else
			{
				if (date.Day.HasValue || date.Month.HasValue)
				{
					tempDate = string.Empty;
				}
				else
				{
					if (isShortName && date.ToString().Length > 5)
					{
						tempDate = string.Format("{0}...", date.ToString().Substring(0, 4));
					}else
					{
						tempDate = date.ToString();
					}
				}
			}

			return tempDate;
		}

		/// <summary>
		/// Any date without a year uses the short form, so that a long free-text date cannot make
		/// the range too wide for the node.
		/// </summary>
		private string GetDateString2(IDate birth, IDate death)
		{
			if (birth.Year.HasValue && death.Year.HasValue)
			{
				return string.Format("{0}-{1}", GetDateString(birth), GetDateString(death));
			}

			if (!birth.Year.HasValue && death.Year.HasValue)
			{
				return string.Format("{0}-{1}", GetDateString(birth, true), GetDateString(death));
			}

			if (birth.Year.HasValue && !death.Year.HasValue)
			{
				return string.Format("{0}-{1}", GetDateString(birth), GetDateString(death, true));
			}

			// Neither date has a year, so both sides are shortened.
			return string.Format("{0}-{1}", GetDateString(birth, true), GetDateString(death, true));
		}

		/// <summary>
		/// Gets/Sets the record Hints
		/// </summary>
		public Int32 RecordHints
		{
			get
			{
				return _recordHints;
			}
			set
			{
				_recordHints = value;
				RaisePropertyChanged("HintToolTipText");
				RaisePropertyChanged("HasHints");
			}
		}

		/// <summary>
		/// Gets/Sets the tree hints
		/// </summary>
		public Int32 TreeHints
		{
			get
			{
				return _treeHints;
			}
			set
			{
				_treeHints = value;
				RaisePropertyChanged("HintToolTipText");
				RaisePropertyChanged("HasHints");
			}
		}

		/// <summary>
		/// Helper to determine if there are any hints for this node
		/// </summary>
		public Boolean HasHints
		{
			get
			{
				return (_recordHints + _treeHints) > 0;
			}
		}

		/// <summary>
		/// Returns the hint tool tip as a text string. This is used from the child node in WPF or property eval in winform
		/// </summary>
		public String HintToolTipText
		{
			get
			{
				// The singular format string is used only for exactly 1. Zero uses the plural
				// form. The result is two lines: records, then trees.
				string recordText = RecordHints == 1 ? string.Format(GlobalStrings.AutoSearchRecordsCount, RecordHints) : string.Format(GlobalStrings.AutoSearchRecordsCountMultiple, RecordHints);
				string treeText = TreeHints == 1 ? string.Format(GlobalStrings.AutoSearchTreesCount, TreeHints) : string.Format(GlobalStrings.AutoSearchTreesCountMultiple, TreeHints);
				return string.Format("{0}{1}{2}", recordText, Environment.NewLine, treeText);
			}
		}

		/// <summary>
		/// Gets/Sets the FamilySearch record Hints
		/// </summary>
		public Int32 FamilySearchRecordHints
		{
			get
			{
				return _familySearchRecordHints;
			}
			set
			{
				_familySearchRecordHints = value;
				RaisePropertyChanged("FamilySearchHintToolTipText");
				RaisePropertyChanged("FamilySearchHasHints");
			}
		}

		/// <summary>
		/// Gets/Sets the FamilySearch tree hints
		/// </summary>
		public Int32 FamilySearchTreeHints
		{
			get
			{
				return _familySearchTreeHints;
			}
			set
			{
				_familySearchTreeHints = value;
				RaisePropertyChanged("FamilySearchHintToolTipText");
				RaisePropertyChanged("FamilySearchHasHints");
			}
		}

		/// <summary>
		/// Helper to determine if there are any FamilySearch hints for this node
		/// </summary>
		public Boolean FamilySearchHasHints
		{
			get
			{
				return (_familySearchRecordHints + _familySearchTreeHints) > 0;
			}
		}

		/// <summary>
		/// Returns the FamilySearch hint tool tip as a text string. This is used from the child node in WPF or property eval in winform
		/// </summary>
		public String FamilySearchHintToolTipText
		{
			get
			{
				// Only the tree count is shown here, even though FamilySearchHasHints also counts
				// record hints.
				return FamilySearchTreeHints == 1 ? string.Format(GlobalStrings.PossibleMatchCount, FamilySearchTreeHints) : string.Format(GlobalStrings.PossibleMatchCountMultiple, FamilySearchTreeHints);
			}
		}

		/// <summary>
		/// Gets/Sets the indicator that the node is connected to something else (spouse, mother etc...)
		/// </summary>
		public Boolean Connected
		{
			get
			{
				return _connected;
			}
			set
			{
				// Setting the same value again raises no notification.
				if (_connected == value)
				{
					return;
				}

				_connected = value;
				RaisePropertyChanged("Connected");
			}
		}

		/// <summary>
		/// Gets/Sets the tool tip for the full name (with family name etc...)
		/// </summary>
		public String ToolTipTextFullName
		{
			get
			{
				return _toolTipTextFullName;
			}
			set
			{
				_toolTipTextFullName = value;
				RaisePropertyChanged("ToolTipTextFullName");
			}
		}

		/// <summary>
		/// Gets/Sets the indicator that the more button should show
		/// </summary>
		public Boolean IsShowFamily
		{
			get
			{
				return _showFamily;
			}
			set
			{
				_showFamily = value;
				RaisePropertyChanged("IsShowFamily");
			}
		}

		/// <summary>
		/// Gets/Sets the person image
		/// </summary>
		public String PersonImage
		{
			get
			{
				return _personImage;
			}
			set
			{
				_personImage = value;
				RaisePropertyChanged("PersonImage");
			}
		}

		/// <summary>
		/// Gets/Sets the person image as a System.Drawing.Image
		/// </summary>
		public Image PersonImage2
		{
			get
			{
				return _personImage2;
			}
			set
			{
				_personImage2 = value;
				RaisePropertyChanged("PersonImage2");
			}
		}

		/// <summary>
		/// Gets/Sets the person name
		/// </summary>
		public String PersonName
		{
			get
			{
				return _personName;
			}
			set
			{
				_personName = value;
				RaisePropertyChanged("PersonName");
			}
		}

		/// <summary>
		/// Gets/Sets the person date
		/// </summary>
		public String PersonDate
		{
			get
			{
				return _personDate;
			}
			set
			{
				_personDate = value;
				RaisePropertyChanged("PersonDate");
			}
		}

		public int X { get; set; }
		public int Y { get; set; }
		/// <summary>
		/// Gets/Sets the person birth date for the tool tip
		/// </summary>
		public String BirthDate
		{
			get
			{
				return _birthDate;
			}
			set
			{
				_birthDate = value;
				RaisePropertyChanged("BirthDate");
			}
		}

		/// <summary>
		/// Gets/Sets the person death date for the tool tip
		/// </summary>
		public String DeathDate
		{
			get
			{
				return _deathDate;
			}
			set
			{
				_deathDate = value;
				RaisePropertyChanged("DeathDate");
			}
		}

		/// <summary>
		/// Gets/Sets the selection state
		/// </summary>
		public SelectionState SelectionState
		{
			get
			{
				return _selectionState;
			}
			set
			{
				_selectionState = value;
				RaisePropertyChanged("SelectionState");
			}
		}

		/// <summary>
		/// Gets/Sets the leaf image
		/// </summary>
		public Image LeafImage
		{
			get
			{
				return _leafImage;
			}
			set
			{
				_leafImage = value;
				RaisePropertyChanged("LeafImage");
			}
		}

		/// <summary>
		/// Gets/Sets the leaf FamilySearch image
		/// </summary>
		public Image LeafFamilySearchImage
		{
			get
			{
				return _leafFamilySearchImage;
			}
			set
			{
				_leafFamilySearchImage = value;
				RaisePropertyChanged("LeafFamilySearchImage");
			}
		}

		/// <summary>
		/// Gets/Sets the leaf Offline image
		/// </summary>
		public Image LeafOfflineImage
		{
			get
			{
				return _leafOfflineImage;
			}
			set
			{
				_leafOfflineImage = value;
				RaisePropertyChanged("LeafOfflineImage");
			}
		}

		/// <summary>
		/// Gets/Sets the leaf offline FamilySearch image
		/// </summary>
		public Image LeafFamilySearchOfflineImage
		{
			get
			{
				return _leafFamilySearchOfflineImage;
			}
			set
			{
				_leafFamilySearchOfflineImage = value;
				RaisePropertyChanged("LeafFamilySearchOfflineImage");
			}
		}

		/// <summary>
		/// Gets/Sets the view tree image
		/// </summary>
		public Image ViewTreeImage
		{
			get
			{
				return _viewTreeImage;
			}
			set
			{
				_viewTreeImage = value;
				RaisePropertyChanged("ViewTreeImage");
			}
		}

		/// <summary>
		/// Gets/Sets whether or not the image needs to be cropped
		/// </summary>
		public Boolean IsCropImage
		{
			get
			{
				return _isCropImage;
			}
			set
			{
				_isCropImage = value;
				RaisePropertyChanged("IsCropImage");
			}
		}

		/// <summary>
		/// Node ChildId:the PersonID from where the person node was created from 
		/// </summary>
		public PersonID ChildId
		{
			get
			{
				return _childId;
			}
			set
			{
				_childId = value;
				RaisePropertyChanged("ChildId");
			}
		}

		/// <summary>
		/// Gets/Sets the background color of the person image (UI Changed: since the image is different)
		/// </summary>
		public SolidColorBrush ImageBackground
		{
			get
			{
				return _imageBackground;
			}
			set
			{
				_imageBackground = value;
				RaisePropertyChanged("ImageBackground");
			}
		}

		#endregion

		#region Commands

		// The WPF version of this will need a proper command with the item passed as a parameter. For the Winform version which is consuming this
		// the global event class will be used to directly get the X and Y co-ordinates
		public ICommand NodeClicked
		{
			get
			{
				return EventCommands.NodeClicked;
			}
		}

		public ICommand ViewFamilyClicked
		{
			get
			{
				return EventCommands.ViewFamilyClicked;
			}
		}

		// The WPF version of this will need a proper command with the item passed as a parameter. For the Winform version which is consuming this
		// the global event class will be used to directly get the X and Y co-ordinates
		public ICommand HintLeafClicked
		{
			get
			{
				return EventCommands.HintLeafClicked;
			}
		}

		public ICommand NodeDoubleClicked
		{
			get
			{
				return EventCommands.NodeDoubleClicked;
			}
		}
		#endregion

        public IEnumerable<IColorGroupInfo> GroupColors
        {
            get { return _groupColors; }
        }

        public IColorGroupInfo SelectedGroupColor
        {
            get
            {
                return _selectedGroupColor;
            }
            set
            {
                // This compares references, not values, so an equal but different instance still
                // raises the notification and updates the tooltip view model.
                if (ReferenceEquals(_selectedGroupColor, value))
                {
                    return;
                }
                _selectedGroupColor = value;
                this.RaisePropertyChanged(() => SelectedGroupColor);
                // The tooltip view model created in the constructor is kept in step here.
                // Replacing SelectedGroupColorVM would break this link unless the new instance is
                // kept updated the same way.
                SelectedGroupColorVM.ColorGroupInfo = value;
            }
        }

        public FamilyNodeToolTipViewModel SelectedGroupColorVM
        {
            get
            {
                return _selectedGroupColorVM;
            }
            set
            {
                if (ReferenceEquals(_selectedGroupColorVM, value))
                {
                    return;
                }
                _selectedGroupColorVM = value;
                RaisePropertyChanged("SelectedGroupColorVM");
            }
        }

		public ICommand FamilySearchHintLeafClicked
		{
			get
			{
				return EventCommands.FamilySearchHintLeafClicked;
			}
		}
	}
}
