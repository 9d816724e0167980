using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace FTM.UI.Common
{
    /// <summary>
    /// A simple, static fact summary block that can be displayed to explain to the user which fact is being
    /// edited in a given dialog box.
    /// </summary>
    [ToolboxItem(false)]
    public class StaticFactDatePlace : UserControl
    {
        private IContainer components;
        private Label lblFactType;
        private Label lblFactDate;
        private Label lblFactPlace;

        /// <summary>
        /// Shows the type, date and place of the given fact; without a fact an unknown type is shown.
        /// </summary>
        public StaticFactDatePlace(TaldaTor.Shared.Interfaces.IFact fact)
        {
            // Both branches overwrite all three labels, so designer resource text never shows.
            InitializeComponent();

            if (fact != null)
            {
                // A trailing colon is added, so a type of Birth shows as "Birth:".
                lblFactType.Text = string.Format("{0}:", fact.Type.ToString());
                // A missing date or place leaves its label empty.
                lblFactDate.Text = (fact.Date != null) ? fact.Date.ToString() : "";
                lblFactPlace.Text = fact.Place != null ? fact.Place.ToString() : "";
            }
            else
            {
                // Without a fact, only the unknown-type text shows and the date and place stay
                // blank.
                lblFactType.Text = FTM.Shared.GlobalStrings.UnknownColon;
                lblFactDate.Text = "";
                lblFactPlace.Text = "";
            }

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(StaticFactDatePlace));
            this.lblFactType = new Label();
            this.lblFactDate = new Label();
            this.lblFactPlace = new Label();
            this.SuspendLayout();
            // 
            // lblFactType
            // 
            resources.ApplyResources(this.lblFactType, "lblFactType");
            this.lblFactType.AutoEllipsis = true;
            this.lblFactType.Name = "lblFactType";
            // 
            // lblFactDate
            // 
            resources.ApplyResources(this.lblFactDate, "lblFactDate");
            this.lblFactDate.AutoEllipsis = true;
            this.lblFactDate.Name = "lblFactDate";
            // 
            // lblFactPlace
            // 
            resources.ApplyResources(this.lblFactPlace, "lblFactPlace");
            this.lblFactPlace.AutoEllipsis = true;
            this.lblFactPlace.Name = "lblFactPlace";
            // 
            // StaticFactDatePlace
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.lblFactPlace);
            this.Controls.Add(this.lblFactDate);
            this.Controls.Add(this.lblFactType);
            this.Name = "StaticFactDatePlace";
            this.ResumeLayout(false);
        }
    }
}
