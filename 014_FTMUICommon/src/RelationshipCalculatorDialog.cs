/*
 * Lets the user pick two people, asks the kinship manager for every kinship linking them, and
 * shows the chosen one as a path, a common relative and civil and canon degrees. On load, person 1
 * is the home person and person 2 the current person. Every change of either person goes through
 * UpdatePersonInfo and then reruns btnCalculate_Click. That method refills the kinship combo box
 * and sets its index, which raises comboBoxKinship_SelectedIndexChanged to build the path list and
 * the degree labels. Print publishes the selected kinship on a global event.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using System.Diagnostics;

#endregion

namespace FTM.UI.Common
{
    [ToolboxItem(false)]
    public partial class RelationshipCalculatorDialog : Form
    {
        /// <summary>
        /// Supplies people and the home and current person IDs; the constructor also needs it to be
        /// an FTM.Data.DataManager, because the result of the as-cast is dereferenced at once.
        /// </summary>
        private IDataService _dbManager;
        /// <summary>
        /// Used only to reach the work item activation service that hosts the find-person dialog.
        /// </summary>
        private WorkItem _workItem;
        private IKinshipManager _kinship;

        /// <summary>
        /// _person1 is passed first and _person2 second to CalculateKinships; both must be non-null
        /// whenever btnCalculate_Click runs, since their IDs are read directly.
        /// </summary>
        private IPerson _person1;
        private IPerson _person2;

        /// <summary>
        /// Raised by btnPrint_Click through the global event broker with the combo box's selected
        /// kinship.
        /// </summary>
        [EventPublication("Publish_RelationshipReport", PublicationScope.Global)]
        public event EventHandler<FTM.Shared.EventArgs<IKinship>> Publish_RelationshipReport;

        public RelationshipCalculatorDialog(IDataService dbManager, WorkItem workItem)
        {
            _dbManager = dbManager;
            _workItem = workItem;

            // InitializeComponent must run first, because it creates the buttons that receive
            // images below.
            InitializeComponent();
            btnIndex1.Image = GlobalResources.index_sm;
            btnHome1.Image = GlobalResources.Home;
            btnSelected1.Image = GlobalResources.Pointer;
            btnSwitch.Image = GlobalResources._switch;
            btnIndex2.Image = GlobalResources.index_sm;
            btnHome2.Image = GlobalResources.Home;
            btnSelected2.Image = GlobalResources.Pointer;

            _kinship = (_dbManager as FTM.Data.DataManager).Kinship;
            helpProvider.HelpNamespace = Utils.GetHelpFilePath();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Base processing runs first; F1 then always opens help and is reported as handled,
            // whatever the base call returned.
            bool handled = base.ProcessCmdKey(ref msg, keyData);
            if (keyData == Keys.F1)
            {
                btnHelp_Click(null, null);
                handled = true;
            }
            return handled;
        }

        private void RelationshipCalculatorDialog_Load(object sender, EventArgs e)
        {
            // The home person fills slot 1 and the current person fills slot 2 before the first
            // calculation.
            _person1 = _dbManager.People.Get(_dbManager.HomePerson);
            UpdatePersonInfo(personName1, lblFact1, _person1);

            _person2 = _dbManager.People.Get(_dbManager.CurrentPerson);
            UpdatePersonInfo(personName2, lblFact2, _person2);

            // The handler reads neither argument, so passing null event args is harmless.
            btnCalculate_Click(btnCalculate, null);

            // Gives the name column the width left after the relation column, the scroll bar and a
            // 4-pixel margin: a 400-pixel list with a 150-pixel relation column and a 17-pixel
            // scroll bar gives 400 - 150 - 17 - 4 = 229.
            colName.Width = lstPath.Width - colRelation.Width - SystemInformation.VerticalScrollBarWidth - 4;
        }

        private void btnIndex1_Click(object sender, EventArgs e)
        {
            // Opens the find-person dialog seeded with person 1 and reads its choice from the
            // controller after Run returns.
            WorkItemActivationService wias = _workItem.Services.Get<IWorkItemActivationService>(true) as WorkItemActivationService;
            ControlledWorkItem<FindPersonDialogController> aWorkItem = wias.ActiveWorkItem.WorkItems.AddNew<ControlledWorkItem<FindPersonDialogController>>();
            aWorkItem.Controller.Person = _person1;
            aWorkItem.Run();

            // A null result or the same ID leaves person 1 and the whole display unchanged, so no
            // recalculation runs.
            if (aWorkItem.Controller.Person != null && _person1.ID != aWorkItem.Controller.Person.ID)
            {
                _person1 = aWorkItem.Controller.Person;
                UpdatePersonInfo(personName1, lblFact1, _person1);
                btnCalculate_Click(sender, e);
            }
        }

        private void btnHome1_Click(object sender, EventArgs e)
        {
            _person1 = _dbManager.People.Get(_dbManager.HomePerson);
            UpdatePersonInfo(personName1, lblFact1, _person1);
            btnCalculate_Click(sender, e);
        }

        private void btnSelected1_Click(object sender, EventArgs e)
        {
            _person1 = _dbManager.People.Get(_dbManager.CurrentPerson);
            UpdatePersonInfo(personName1, lblFact1, _person1);
            btnCalculate_Click(sender, e);
        }

        /// <summary>
        /// Mirror of btnIndex1_Click for slot 2.
        /// </summary>
        private void btnIndex2_Click(object sender, EventArgs e)
        {
            WorkItemActivationService wias = _workItem.Services.Get<IWorkItemActivationService>(true) as WorkItemActivationService;
            ControlledWorkItem<FindPersonDialogController> aWorkItem = wias.ActiveWorkItem.WorkItems.AddNew<ControlledWorkItem<FindPersonDialogController>>();
            aWorkItem.Controller.Person = _person2;
            aWorkItem.Run();

            if (aWorkItem.Controller.Person != null && _person2.ID != aWorkItem.Controller.Person.ID)
            {
                _person2 = aWorkItem.Controller.Person;
                UpdatePersonInfo(personName2, lblFact2, _person2);
                btnCalculate_Click(sender, e);
            }
        }

        private void btnHome2_Click(object sender, EventArgs e)
        {
            _person2 = _dbManager.People.Get(_dbManager.HomePerson);
            UpdatePersonInfo(personName2, lblFact2, _person2);
            btnCalculate_Click(sender, e);
        }

        private void btnSelected2_Click(object sender, EventArgs e)
        {
            _person2 = _dbManager.People.Get(_dbManager.CurrentPerson);
            UpdatePersonInfo(personName2, lblFact2, _person2);
            btnCalculate_Click(sender, e);
        }

        private void btnCalculate_Click(object sender, EventArgs e)
        {
            // Every result display is blanked first, so nothing from the previous pair remains if
            // the steps below show less.
            lstPath.Items.Clear();

            commonAncestor.Text = string.Empty;
            lblFactCommon.Text = string.Empty;
            lblCivil.Text = string.Empty;
            lblCanon.Text = string.Empty;

            labelLeftPerson.Text = string.Empty;
            labelRightPerson.Text = string.Empty;

            IKinship[] kinships = _kinship.CalculateKinships(_person1.ID, _person2.ID);
            // The group title carries the kinship count, for example 0 when the two people are
            // unrelated.
            grpRelation.Text = string.Format(Properties.Resources.RelationshipGroupTitle, kinships.Length);
            comboBoxKinship.Items.Clear();

            // Fill kinship descriptions list
            if (kinships.Length > 0)
            {
                foreach (IKinship k in kinships)
                    comboBoxKinship.Items.Add(k);
            }
            else
            {
                // With no kinships, a single placeholder item is added, so index 0 below is always
                // valid.
                comboBoxKinship.Items.Add(KinshipFormatInfo.Default.Format(null, "", null));
            }

            // After Items.Clear the index is -1, so setting 0 always raises SelectedIndexChanged,
            // which fills the path list, common relative and degrees.
            comboBoxKinship.SelectedIndex = 0;

            // The left label names person 2 and the right label names person 1.
            labelLeftPerson.Text = string.Format(GlobalStrings.RelationshipReport_TypeRelated1, _person2.Name);
            labelRightPerson.Text = string.Format(GlobalStrings.RelationshipReport_TypeRelated2, _person1.Name);
        }


        /// <summary>
        /// Returns the first preferred fact found: Married for a relationship, or else Birth,
        /// Baptism, Residence and Occupation in that order for a person. Any other container,
        /// including null, and a container with none of these types both give null.
        /// </summary>
        private IFact GetPreferredFact(IFactContainer container)
        {
            IFact fact = null;

            if (container is IRelationship)
            {
                // Marriage : Married
                if (fact == null)
                    fact = container.Facts.GetPreferred(FactTypeID.Married);
            }
            else if (container is IPerson)
            {
                // Birth : Born
                if (fact == null)
                    fact = container.Facts.GetPreferred(FactTypeID.Birth);

                // Christener : Baptised
                if (fact == null)
                    fact = container.Facts.GetPreferred(FactTypeID.Baptism);

                // Estate : Live/Lived
                if (fact == null)
                    fact = container.Facts.GetPreferred(FactTypeID.Residence);

                // Occupation : Job/Occupation
                if (fact == null)
                    fact = container.Facts.GetPreferred(FactTypeID.Occupation);
            }

            return fact;
        }

        /// <summary>
        /// A relationship step adds one row per non-null partner, with the secondary partner
        /// indented; a person step adds one row; any other Other type adds nothing.
        /// </summary>
        private void AddKinshipItem(IKinship kinship, bool isApex)
        {
            if (kinship.Other is IRelationship)
            {
                IRelationship relationship = (IRelationship)kinship.Other;

                // Marriage partner(s)
                if (relationship.Primary != null)
                    AddKinshipPerson(kinship, relationship.Primary, false, isApex);
                if (relationship.Secondary != null)
                    AddKinshipPerson(kinship, relationship.Secondary, true, isApex);
            }
            else if (kinship.Other is IPerson)
            {
                // Person
                AddKinshipPerson(kinship, (IPerson)kinship.Other, false, isApex);
            }
        }

        /// <summary>
        /// Tag keeps the person so that lstPath_DoubleClick can read it back; the caller passes
        /// isApex true for the common relative, whose row is shown in bold.
        /// </summary>
        private void AddKinshipPerson(IKinship kinship, IPerson person, bool indent, bool isApex)
        {
            ListViewItem item = new ListViewItem(string.Format("{0}{1}", indent ? "   " : string.Empty, person.Name));
            item.Tag = person;
            if (isApex)
                item.Font = new Font(lstPath.Font.FontFamily, lstPath.Font.Size, lstPath.Font.Style | FontStyle.Bold);
            // The second column shows the kinship text for this step of the path.
            item.SubItems.Add(kinship.ToString());
            lstPath.Items.Add(item);
        }

        /// <summary>
        /// Swaps the two slots, refreshes both displays and recalculates in the new order.
        /// </summary>
        private void btnSwitch_Click(object sender, EventArgs e)
        {
            IPerson temp = _person1;
            _person1 = _person2;
            _person2 = temp;

            UpdatePersonInfo(personName1, lblFact1, _person1);
            UpdatePersonInfo(personName2, lblFact2, _person2);
            btnCalculate_Click(sender, e);
        }

        private void UpdatePersonInfo(Control name, Control fact, IPerson person)
        {
            IFact factItem = GetPreferredFact(person);
            name.Text = person.Name.ToString("G");
            // Both custom specifiers, Lf and DPT, format the same fact argument; a person without
            // a matching fact gets an empty line.
            fact.Text = (factItem == null) ? string.Empty : string.Format("{0:Lf} - {0:DPT}", factItem);
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            // Nothing is published when there are no subscribers; ik is null when the selected
            // item is not an IKinship, such as the placeholder.
            if (Publish_RelationshipReport != null)
            {
                IKinship ik = comboBoxKinship.SelectedItem as IKinship;
                Publish_RelationshipReport(this, new FTM.Shared.EventArgs<IKinship>(ik));
            }
        }

        private void btnHelp_Click(object sender, System.EventArgs e)
        {
            HelpUtility.ShowHelp(
                helpProvider.HelpNamespace,
                helpProvider.GetHelpNavigator(this),
                helpProvider.GetHelpKeyword(this));
        }

        /// <summary>
        /// The row's Tag holds the IPerson set by AddKinshipPerson; the clicked person replaces
        /// person 2 while person 1 stays as it is.
        /// </summary>
        private void lstPath_DoubleClick(object sender, EventArgs e)
        {
            IPerson person = (IPerson)lstPath.SelectedItems[0].Tag;
            _person2 = person;
            UpdatePersonInfo(personName2, lblFact2, _person2);
            btnCalculate_Click(sender, e);
        }

        private void comboBoxKinship_MouseHover(object sender, EventArgs e)
        {
            // Shows the selected item's full text as the combo box tooltip.
            this.toolTip.SetToolTip(comboBoxKinship, comboBoxKinship.SelectedItem.ToString());
        }

        [Conditional("DEBUG")] // called only if DEBUG is defined
        private void ReportKinship(IKinship k)
        {
            // Writes ego, target, kinship and role, then one line per path step giving the object,
            // its ID and the step's kinship in parentheses.
            if (k != null)
            {
                Trace.WriteLine("KINSHIP:");
                Trace.WriteLine(string.Format("  Ego: {0}" +
                    "\n  Target: {1}" +
                    "\n  Kinship: {2} ({3})", k.Ego, k.Other, k, k.Role));
                IKinship[] kinships = _kinship.GetKinshipPath(k, true);
                for (int i = 0; i < kinships.Length; i++)
                {
                    object obj = kinships[i].Other;
                    // The ID comes from the relationship or the person; for any other type it is
                    // null, which prints as empty.
                    int? id = (obj is IRelationship) ?
                        (int?)(int)((IRelationship)obj).ID : (obj is IPerson) ?
                        (int?)(int)((IPerson)obj).ID : null;
                    Trace.WriteLine(string.Format("  {0} - {2} ({1})",
                        obj, kinships[i], id));
                }
            }
        }

        private void comboBoxKinship_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The placeholder item is not an IKinship, so kinship is null here, the path stays
            // empty and both branches below fall to their defaults.
            IKinship kinship = comboBoxKinship.SelectedItem as IKinship;
            object apex = null;
            object common = null;

            lstPath.Items.Clear();

            if (kinship != null)
            {
                IKinship[] kinships = _kinship.GetKinshipPath(kinship, true);
                apex = _kinship.GetKinshipApex(kinship);
                common = _kinship.GetCommonRelative(kinship);
                // A row is bold when its step's Other is the same object as the common relative.
                for (int i = 0; i < kinships.Length; i++)
                    AddKinshipItem(kinships[i], kinships[i].Other == common);
            }

            if (common != null)
            {
                commonAncestor.Text = common.ToString();
                // The common relative can be a person or a relationship, so GetPreferredFact picks
                // Birth-type facts or Married accordingly.
                IFact fact = this.GetPreferredFact(common as IFactContainer);
                lblFactCommon.Text = (fact == null) ? string.Empty : string.Format("{0:Lf} - {0:DPT}", fact);
            }
            else
            {
                commonAncestor.Text = Properties.Resources.RelationshipCalculatorNoCommonRelative;
                lblFactCommon.Text = string.Empty;
            }

            // Degrees are shown only when an apex exists; the civil degree appears in Roman
            // numerals, so 3 shows as "III", and the canon degree as a plain integer.
            if (apex != null)
            {
                lblCivil.Text = RomanNumerals.FromInteger(_kinship.GetCivilDegree(kinship));
                lblCanon.Text = _kinship.GetCanonDegree(kinship).ToString();
            }
            else
            {
                lblCivil.Text = GlobalStrings.NotApplicable;
                lblCanon.Text = GlobalStrings.NotApplicable;
            }
        }
    }
}
