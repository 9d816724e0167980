/*
 * Maps kinship role codes, short letter strings such as "S", "FS" or "MF", onto a
 * ReducedKinshipRole through a static table that the static constructor fills before first use.
 * Reduce first checks the kinship text for the cousin word, then looks the code up. An unknown
 * code falls back to its last one or two letters, recursing until it finds a match or reaches an
 * empty string, and each new answer is stored in the same table. The paternal and maternal checks
 * test only the code's first letter.
 */
using System.Collections.Generic;

using FTM.UI.PublishModule.Properties;
using TaldaTor.Shared;

namespace FTM.UI.PublishModule.Models.Reports
{
    /// <summary>
    /// This class provides kinship reduction from long-form to short-form.
    /// </summary>
    public static class KinshipRoleReducer
    {
        /// <summary>
        /// Shared by every call: it holds the fixed entries from InitLookup plus each unknown code
        /// that Reduce has resolved, so it grows as new codes are met.
        /// </summary>
        private static Dictionary<string, ReducedKinshipRole> _reducedKinshipLookup;

        /// <summary>
        /// Initialize lookup dictionaries.
        /// </summary>
        static KinshipRoleReducer()
        {
            if (_reducedKinshipLookup == null)
            {
                InitLookup();
            }
        }

        private static void InitLookup()
        {
            // Several codes share one role: "FS" and "MS" both give BrotherHalf, and the
            // two-letter codes "FF" and "MF" give Father just as "F" does.
            _reducedKinshipLookup = new Dictionary<string, ReducedKinshipRole>
                                    {
                                        {"S", ReducedKinshipRole.Son},
                                        {"D", ReducedKinshipRole.Daughter},
                                        {"C", ReducedKinshipRole.Child},
                                        {"B", ReducedKinshipRole.Brother},
                                        {"Z", ReducedKinshipRole.Sister},
                                        {"G", ReducedKinshipRole.Sibling},
                                        {"FS", ReducedKinshipRole.BrotherHalf},
                                        {"MS", ReducedKinshipRole.BrotherHalf},
                                        {"FD", ReducedKinshipRole.SisterHalf},
                                        {"MD", ReducedKinshipRole.SisterHalf},
                                        {"BS", ReducedKinshipRole.Nephew},
                                        {"ZS", ReducedKinshipRole.Nephew},
                                        {"BD", ReducedKinshipRole.Niece},
                                        {"ZD", ReducedKinshipRole.Niece},
                                        {"SS", ReducedKinshipRole.NephewHalf},
                                        {"DS", ReducedKinshipRole.NephewHalf},
                                        {"SD", ReducedKinshipRole.NieceHalf},
                                        {"DD", ReducedKinshipRole.NieceHalf},
                                        {"FB", ReducedKinshipRole.Uncle},
                                        {"MB", ReducedKinshipRole.Uncle},
                                        {"FZ", ReducedKinshipRole.Aunt},
                                        {"MZ", ReducedKinshipRole.Aunt},
                                        {"F", ReducedKinshipRole.Father},
                                        {"FF", ReducedKinshipRole.Father},
                                        {"MF", ReducedKinshipRole.Father},
                                        {"M", ReducedKinshipRole.Mother},
                                        {"FM", ReducedKinshipRole.Mother},
                                        {"MM", ReducedKinshipRole.Mother},
                                        {"P", ReducedKinshipRole.Parent}
                                    };
        }

        /// <summary>
        /// Reduce the specified kinship role to simple form (e.g. "Mother","Father").
        /// </summary>
        /// <param name="role">The role.</param>
        /// <returns>Reduced kinship role.</returns>
        public static ReducedKinshipRole Reduce(string role, IKinship kinship)
        {
            ReducedKinshipRole reducedKinshipRole = ReducedKinshipRole.Undefined;
            if (kinship != null)
            {
                // The cousin test runs before any lookup, so a kinship whose text holds the cousin
                // word returns Cousin whatever the role code is, and no table entry is added for
                // it.
                if (kinship.ToString().IndexOf(Resources.Cousin, 0, System.StringComparison.InvariantCultureIgnoreCase) != -1)
                {
                    return ReducedKinshipRole.Cousin;
                }
            }

            if (_reducedKinshipLookup.ContainsKey(role))
            {
                reducedKinshipRole = _reducedKinshipLookup[role];
            }
            else
                if (role.Length > 0)
                {
                    // role lookup not found
                    // reduce to 2 character variant and try that
                    int reduceRequestIndex = role.Length > 2 ? role.Length - 2 : 1;
                    // A code longer than two letters keeps its last two, so "FFS" becomes "FS" and
                    // gives BrotherHalf. A two-letter code keeps only its last letter, and a
                    // one-letter code becomes the empty string.
                    string reducedRequest = role.Substring(reduceRequestIndex);
                    // An unmatched remainder is reduced again. For example, "XY" goes to "Y" and
                    // then to the empty string, which returns Undefined without caching, so "Y"
                    // and then "XY" are each stored as Undefined.
                    reducedKinshipRole = _reducedKinshipLookup.ContainsKey(reducedRequest) ? _reducedKinshipLookup[reducedRequest] : Reduce(reducedRequest, kinship);

                    // add lookup for role and reduced role
                    _reducedKinshipLookup.Add(role, reducedKinshipRole);
                }

            return reducedKinshipRole;
        }

        /// <summary>
        /// Checks whether kinship is paternal or not
        /// </summary>
        /// <param name="role">The role.</param>
        /// <returns></returns>
        public static bool KinshipIsPaternal(string role)
        {
            var paternal = false;
            // An empty role gives false; otherwise the first character is compared
            // case-sensitively with "F", so "FB" is paternal and "MB" is not.
            if (role.Length > 0)
                if (string.Compare("F", role.Substring(0, 1)) == 0)
                {
                    paternal = true;
                }

            return paternal;
        }

        /// <summary>
        /// Checks whether kinship is maternal or not
        /// </summary>
        /// <param name="role">The role.</param>
        /// <returns></returns>
        public static bool KinshipIsMaternal(string role)
        {
            var maternal = false;
            // Same test as KinshipIsPaternal but against "M"; a code such as "P" is neither
            // paternal nor maternal.
            if (role.Length > 0)
                if (string.Compare("M", role.Substring(0, 1)) == 0)
                {
                    maternal = true;
                }

            return maternal;
        }

    }
}
