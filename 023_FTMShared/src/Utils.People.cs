using System.Text;
using System.Windows.Forms;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Shared
{
    public static partial class Utils
    {
        /// <summary>
        /// The tooltip of a person box: the name, then a birth and a death line ("Birth: date, place")
        /// for the facts that have a date or place. A null person gives an empty text.
        /// </summary>
        public static string BuildBioString(IPerson person)
        {
            if (person == null)
                return string.Empty;
            var charsToTrim = new[] { ' ', ',' };
            var bio = new StringBuilder(person.ToString());
            string birth = string.Format("{0:d, p}", person.Birth).Trim(charsToTrim);
            if (birth.Length > 0)
                bio.Append('\n').Append(GlobalStrings.Birth).Append(": ").Append(birth);
            string death = string.Format("{0:d, p}", person.Death).Trim(charsToTrim);
            if (death.Length > 0)
                bio.Append('\n').Append(GlobalStrings.Death).Append(": ").Append(death);
            return bio.ToString();
        }

        /// <summary>
        /// Whether a person may be attached to the focus person in a role ("F"/"M" parent, "C" child,
        /// a spouse otherwise): never to themselves, nor a descendant as parent or an ancestor as child,
        /// since someone would become their own ancestor. A refusal is told to the user when showWarning is set.
        /// </summary>
        public static bool CanAttachPerson(string role, IKinshipManager kinshipManager, IPerson focusPerson, IPerson attachPerson, bool showWarning)
        {
            bool canAttach = !focusPerson.ID.Equals(attachPerson.ID);
            if (canAttach && kinshipManager != null && (role == "F" || role == "M" || role == "C"))
            {
                IKinship kinship = kinshipManager.CalculateKinship(focusPerson.ID, attachPerson.ID);
                if (kinship != null)
                    canAttach = role == "C" ? !kinshipManager.IsAncestor(kinship) : !kinshipManager.IsDescendant(kinship);
            }
            if (!canAttach && showWarning)
                MessageBox.Show(GlobalStrings.LinkToSelfWarning, GlobalStrings.LinkToSelfWarningTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return canAttach;
        }
    }
}
