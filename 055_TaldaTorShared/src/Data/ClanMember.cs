/*
 * Pairs a kinship role string with a person ID; both are set once in the constructor and exposed
 * read-only, so a member cannot change after creation.
 */
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
    #region ClanMember Definition
    /// <summary>
    /// Summary description for ClanMember.
    /// </summary>
    public class ClanMember
    {
        #region Class Members

        private string _role;
        private PersonID _personId;

        #endregion

        #region Constructors

        public ClanMember(string role, PersonID person)
        {
            this._role = role;
            this._personId = person;
        }

        public string Role          { get { return this._role; } }
        public PersonID Person      { get { return this._personId; } }

        #endregion
    }
    #endregion
}
