/*
 * Holds one person's entry in an ahnentafel report. It keeps the person, whether they appear as
 * the spouse of the preceding person, and their ahnentafel number. Generation and order are stored
 * through the GenealogyReportItem base properties.
 */
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Reports
{
    public sealed class AhnentafelReportItem : GenealogyReportItem
    {
        //Fields
        private IPerson person;

        private bool isSpouse;

        /// <summary>
        /// Set through the constructor and replaceable later through AhnentafelNumber; the person
        /// has no setter, so it stays fixed for the item's lifetime.
        /// </summary>
        private int ahnentafelNumber;

        //Constructors
        public AhnentafelReportItem(IPerson person, bool isSpouse, int generation, int order, int ahnentafelNumber)
        {
            this.person = person;
            this.isSpouse = isSpouse;
            base.Generation = generation;
            base.Order = order;
            this.ahnentafelNumber = ahnentafelNumber;
        }

        //Properties
        public override IPerson Person
        {
            get
            {
                return this.person;
            }
        }

        /// <summary>
        /// Get set whether Person is spouse of previous Person
        /// </summary>
        public bool IsSpouse
        {
            get
            {
                return this.isSpouse;
            }
            set
            {
                this.isSpouse = value;
            }
        }

        /// <summary>
        /// Set and get the ahnentafel number
        /// </summary>
        public int AhnentafelNumber
        {
            get
            {
                return this.ahnentafelNumber;
            }
            set
            {
                this.ahnentafelNumber = value;
            }
        }
    }
}
