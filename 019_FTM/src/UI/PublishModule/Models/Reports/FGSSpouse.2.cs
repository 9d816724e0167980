/*
 * Extends the report person model with spouse data: a name, the parents' names and ids, and a
 * relationship kind. The kind can only be set from outside and is read back as a display label
 * built on each access.
 */
using FTM.Shared;
using TaldaTor.Shared;

namespace FTM.UI.PublishModule.Models.Reports
{
    public sealed class FGSSpouse : FGSPerson
    {
        #region -- Member Variables --
        
        /// <summary>
        /// This can only be read through SpouseTypeDisplayable, because the SpouseType property has
        /// no getter.
        /// </summary>
        private SpouseType spouseType;
        private string name;
        private string mother;
        private string father;
        private int fatherId;
        private int motherId;

        #endregion

        public string SpouseTypeDisplayable
        {
            get
            {
                // This stays empty for any kind not matched below, so callers can receive an empty
                // label.
                string spouse = string.Empty;

                switch (spouseType)
                {
                    case SpouseType.Friend:
                        spouse = GlobalStrings.Friend;
                        break;
                    case SpouseType.Husband:
                        // Husband and wife labels are built from kinship codes passed through
                        // ToKinship and ToProper, while the other kinds take GlobalStrings entries
                        // directly.
                        spouse = "H".ToKinship().ToProper();
                        break;
                    case SpouseType.Partner:
                        spouse = GlobalStrings.Partner;
                        break;
                    case SpouseType.Spouse:
                        spouse = GlobalStrings.Spouse;
                        break;
                    case SpouseType.Wife:
                        spouse = "W".ToKinship().ToProper();
                        break;
                }

                return spouse;
            }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Mother
        {
            get { return mother; }
            set { mother = value; }
        }

        public string Father
        {
            get { return father; }
            set { father = value; }
        }

        public int FatherId
        {
            get { return fatherId; }
            set { fatherId = value; }
        }

        public int MotherId
        {
            get { return motherId; }
            set { motherId = value; }
        }

        public SpouseType SpouseType
        {
            set { spouseType = value; }
        }
    }
}
