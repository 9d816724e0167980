using FTM.Shared;
using FTM.Shared.PersonFormatUtilities;
using TaldaTor.Shared;

namespace FTM.UI.PublishModule.Models.Reports
{
    /// <summary>
    /// Spouse for a person on a FGS.
    /// </summary>
    public sealed class FGSSpouse : FGSPerson
    {
        #region Fields
        private SpouseType spouseType;
        private string name;
        private string mother;
        private string father;
        private int fatherId;
        private int motherId;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the spouse type displayable.
        /// </summary>
        /// <value>The spouse type displayable.</value>
        public string SpouseTypeDisplayable
        {
            get
            {
                // Any SpouseType value without a case below, including the enum default, yields an
                // empty string.
                string spouseTypeDisplayable = string.Empty;
                switch (this.spouseType)
                {
                    case SpouseType.Friend:
                        spouseTypeDisplayable = GlobalStrings.Friend;
                        break;
                    case SpouseType.Husband:
                        // Husband and Wife text comes from kinship codes through ToKinship and
                        // ToProper, while Friend, Partner and Spouse use GlobalStrings.
                        spouseTypeDisplayable = "H".ToKinship().ToProper();
                        break;
                    case SpouseType.Partner:
                        spouseTypeDisplayable = GlobalStrings.Partner;
                        break;
                    case SpouseType.Spouse:
                        spouseTypeDisplayable = GlobalStrings.Spouse;
                        break;
                    case SpouseType.Wife:
                        spouseTypeDisplayable = "W".ToKinship().ToProper();
                        break;
                }

                return spouseTypeDisplayable;
            }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// Gets or sets the mother.
        /// </summary>
        /// <value>
        /// The mother.
        /// </value>
        public string Mother
        {
            get { return this.mother; }
            set { this.mother = value; }
        }

        /// <summary>
        /// Gets or sets the father.
        /// </summary>
        /// <value>
        /// The father.
        /// </value>
        public string Father
        {
            get { return this.father; }
            set { this.father = value; }
        }

        /// <summary>
        /// Zero when never set, because int fields default to 0.
        /// </summary>
        public int FatherId
        {
            get { return this.fatherId; }
            set { this.fatherId = value; }
        }

        public int MotherId
        {
            get { return this.motherId; }
            set { this.motherId = value; }
        }

        /// <summary>
        /// Sets the type of the spouse.
        /// </summary>
        /// <value>The type of the spouse.</value>
        public SpouseType SpouseType
        {
            // Write-only; the stored value is read back only through SpouseTypeDisplayable.
            set { this.spouseType = value; }
        }
        #endregion Properties
    }
}
