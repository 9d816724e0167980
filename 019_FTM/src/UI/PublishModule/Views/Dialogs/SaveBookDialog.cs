/*
 * Asks for the name under which a book publication is saved or renamed, and lists existing saved
 * books to pick from. The detailed constructor stores the publication manager helper, the data to
 * save, the type and the rename flag, fills the list from the helper, and adjusts captions for the
 * book type. On OK the name must contain a word character. If a publication with the same name,
 * ignoring case, and the same type exists, the user may replace it, which deletes it at once. Then
 * a new publication is created through the helper, or in rename mode only the new name is
 * recorded, and the dialog closes with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using FTM.Shared.Controls;
using System.Text.RegularExpressions;
using FTM.Shared;
using FTM.Shared.Interfaces;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Views.Dialogs
{
    [ToolboxItem(false)]
    public partial class SaveBookDialog : Form
    {
        #region Variables

        /// <summary>
        /// Publication manager helper used to list, delete and create publications; set only by the
        /// detailed constructor.
        /// </summary>
        private readonly Utilities.PublicationManagerAssistant pubManAss;
        private readonly PublicationData pubData;

        /// <summary>
        /// Every publication from GetAll, not just the listed books; FindItemWithSameName searches
        /// all of them.
        /// </summary>
        private IList<IPublication> items;

        private string _type;
        private bool _rename;
        /// <summary>
        /// Stays null unless OK created a publication outside rename mode.
        /// </summary>
        IPublication newPublication;
        /// <summary>
        /// Set only when OK succeeds in rename mode.
        /// </summary>
        private string _newName;
        /// <summary>
        /// Baseline for the rename check in textBoxChartName_TextChanged.
        /// </summary>
        private string _oldName;
        
        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public SaveBookDialog()
        {
            InitializeComponent();
            helpProvider.HelpNamespace = Utils.GetHelpFilePath();
        }

        /// <summary>
        /// Constructor for dialog showing current published items.
        /// </summary>
        public SaveBookDialog(string suggestedChartName, Utilities.PublicationManagerAssistant pubManagerAssistant, 
            PublicationData pubData, string type, bool rename)
            : this()
        {
            // _oldName and _rename are assigned before the text box is filled, because setting
            // Text runs textBoxChartName_TextChanged; in rename mode the suggestion equals the old
            // name, so OK starts disabled.
            _oldName = suggestedChartName;
            _rename = rename;
            textBoxChartName.Text = suggestedChartName;
            pubManAss = pubManagerAssistant;
            this.pubData = pubData;
            _type = type;

            // Needs _type and pubManAss, so it runs after both are stored.
            InitSavedItemsList();
            if (_type.Equals(SavedPublicationsResources.K_SavedBooks.ToString()))
            {
                if (_rename)
                {
                    // Ampersands are stripped so the formatted title shows no mnemonic marks.
                    Text = string.Format(GlobalStrings.RenameCombined, GlobalStrings.BookType).Replace("&", "");
                    label1.Text = "";
                }
                else
                {
                    Text = string.Format(GlobalStrings.SaveReportChartTitle, GlobalStrings.BookType);
                }

                labelChartName.Text = string.Format(GlobalStrings.SavedReportChartNameLabel, GlobalStrings.BookType);
                labelChartNote.Text = string.Format(GlobalStrings.SavedReportsChartsLabel, GlobalStrings.BookType.ToLower());
            }
          
            // Binding the list can select its first entry, whose name the selection handler copies
            // into the text box; setting the text again restores the suggestion.
            textBoxChartName.Text = suggestedChartName;
            // FindStringExact matches the first item whose whole text equals the suggestion, ignoring
            // case, and selecting it copies that item's name into the text box. With no match the index
            // is -1 and nothing is selected.
            int index = listBox1.FindStringExact(suggestedChartName);
            listBox1.SelectedIndex = index;
        }
        #endregion

        /// <summary>
        /// F1 always opens help and is reported handled, whatever the base class returned.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool handled = base.ProcessCmdKey(ref msg, keyData);
            if (keyData == Keys.F1)
            {
                buttonHelp_Click(null, null);
                handled = true;
            }
            return handled;
        }
        
        #region Properties
        /// <summary>
        /// The new publication added to the publication manager.
        /// </summary>
        public IPublication NewPublication
        {
            get { return newPublication; }
        }

        public string NewName {
            get { return _newName; }
        }
        #endregion

        #region Methods

        private string SuggestChartName(string suggestedChartName)
        {
            string name = suggestedChartName;
            if (!string.IsNullOrEmpty(suggestedChartName))
            {
                foreach (IPublication p in items)
                {
                    if (string.Compare(p.Name, suggestedChartName, true) == 0)
                    {
                        int suggestIndicator = DetermineChartNameIndicator(p.Name);
                        name = suggestedChartName + suggestIndicator;
                        break;
                    }
                }

            }

            return name;
        }

        private int DetermineChartNameIndicator(string name)
        {
            List<string> leftChartName = new List<string>();
            foreach (IPublication p in items)
            {
                int findIndex = p.Name.IndexOf(name);
                if (findIndex != (-1))
                {
                    leftChartName.Add(p.Name.Remove(findIndex, name.Length));
                }
            }

            int maxIndicator = 0;
            foreach (string left in leftChartName)
            {
                if (!string.IsNullOrEmpty(left) && Char.IsDigit(left[0]))
                {
                    int leftValue = Convert.ToInt32(left); ;
                    if (leftValue > maxIndicator)
                    {
                        maxIndicator = leftValue;
                    }
                }
            }

            return maxIndicator + 1;
        }

        /// <summary>
        /// Only publications in the combined-publications folder are listed, and only when the
        /// dialog type is saved books; for any other type the list stays empty. The result is
        /// sorted by name and bound as the data source.
        /// </summary>
        private void InitSavedItemsList()
        {
            listBox1.Items.Clear();
            listBox1.BeginUpdate();

            items = pubManAss.GetAll();

            List<IPublication> listItems = new List<IPublication>();
            foreach (var item in items)
            {
                if (_type.Equals(SavedPublicationsResources.K_SavedBooks.ToString()) && item.Category == PublicationCategory.CombinedPublicationsFolder)
                    listItems.Add(item);                
            }

            // String CompareTo uses the current culture, so the order follows the user's locale.
            listItems.Sort(delegate(IPublication p1, IPublication p2) { return p1.Name.CompareTo(p2.Name); });
            listBox1.DataSource = listItems;

            listBox1.EndUpdate();
        }
        #endregion

        #region Event handlers

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The typed text goes into pubData.Name before validation, and both the duplicate
            // search and the created publication use that value.
            pubData.Name = textBoxChartName.Text;

            if (HasValidSavedPubName(textBoxChartName.Text))
            {
                bool proceed = true;
                
                IPublication duplicatedItem = FindItemWithSameName(pubData.Name);
                // A same-named item of a different type neither prompts nor blocks the save.
                if (duplicatedItem != null && duplicatedItem.Type.Equals(pubData.Type))
                {
                    string message = Properties.Resources.ReplaceItem;
                    string msg = string.Format(Properties.Resources.ReplaceItemQuestion, pubData.Name);
                    MessageBoxButtons buttons = MessageBoxButtons.OKCancel;

                    // Choosing OK deletes the existing item right away, before the new one is
                    // created below; Cancel leaves the dialog open with nothing changed.
                    if (MessageBox.Show(msg, message, buttons) == DialogResult.OK)
                    {
                        //Remove old one.
                        pubManAss.Delete(duplicatedItem);
                    }
                    else
                    {
                        //give up operation.
                        proceed = false;
                    }
                }
                if(proceed)
                {
                    // Rename mode creates nothing; it only records the text for NewName.
                    if (!_rename)
                    {
                        //Add new published report to Publication Manager.
                        newPublication = pubManAss.Create(pubData);
                    }
                    else
                    {
                        _newName = textBoxChartName.Text;
                    }
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
            else
            {
                MessageBox.Show(GlobalStrings.ValidNameRequest, GlobalStrings.InvalidValue, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Valid when the text holds at least one word character anywhere: "- a" passes, while "--"
        /// or only spaces fail.
        /// </summary>
        private static bool HasValidSavedPubName(string publicationName)
        {
            bool isValidName = true;
            string regexPattern = @"\w";

            if (!Regex.IsMatch(publicationName, regexPattern))
            {
                isValidName = false;
            }
            return isValidName;
        }

        /// <summary>
        /// The designer gives this button DialogResult.Cancel, so the dialog closes with that
        /// result.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
        
        /// <summary>
        /// Case-insensitive match over all publications; the first match is returned, or null if
        /// there is none.
        /// </summary>
        private IPublication FindItemWithSameName(string name)
        {
            IPublication foundItem = null;

            foreach (IPublication item in this.items)
            {
                if (string.Compare(item.Name, name, true) == 0)
                {
                    foundItem = item;
                    break;
                }
            }
            return foundItem;
        }

        /// <summary>
        /// Copies the chosen publication's name into the text box, which in rename mode reruns the
        /// OK check.
        /// </summary>
        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListBox listBox = sender as ListBox;
            if (listBox != null)
            {
                IPublication selectedPublication = listBox.SelectedItem as IPublication;
                if (selectedPublication != null)
                {
                    textBoxChartName.Text = selectedPublication.Name;
                }
            }
        }

        /// <summary>
        /// Only rename mode changes OK here: it is enabled when the text is non-empty and differs
        /// from the old name ignoring case. With old name "Family", typing "FAMILY" disables OK and
        /// "Family 2" enables it.
        /// </summary>
        private void textBoxChartName_TextChanged(object sender, EventArgs e)
        {
            if (_rename)
            {
                buttonOK.Enabled = !string.IsNullOrEmpty(textBoxChartName.Text) && _oldName.ToUpper() != textBoxChartName.Text.ToUpper();
            }
        }
        #endregion
    }
}
