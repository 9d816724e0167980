/*
 * Defines the one-letter kinship codes and converts between their gendered and neutral forms. Each
 * gendered code (F/M, S/D, H/W, B/Z) has a neutral code (P, C, E, G). Genderize, Neuterize and
 * ReverseGender map single codes and return any other string unchanged. Match accepts an exact
 * match or a gendered code against its neutral one. GetSex reads only the last letter of a role,
 * so longer code strings, which KinshipFormatInfo handles letter by letter, get the sex of their
 * final step.
 */
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    public static class KinshipRole
    {
        /// <summary>
        /// Empty string, so two unrelated roles Match each other.
        /// </summary>
        public const string Unrelated = "";
        /// <summary>
        /// Formatted via the "Kinship_I" resource key in KinshipFormatInfo.
        /// </summary>
        public const string Self = "I";     // INDIVIDUAL

        public const string Parent = "P";   // PARENT
        public const string Father = "F";
        public const string Mother = "M";

        public const string Child = "C";    // CHILD
        public const string Son = "S";
        public const string Daughter = "D";

        public const string Spouse = "E";   // spouSE
        public const string Husband = "H";
        public const string Wife = "W";
        /// <summary>
        /// The spouse role a new union gives a person; the neutral spouse code, so Genderize turns
        /// it into Husband or Wife.
        /// </summary>
        public const string PreferredSpouse = Spouse;

        public const string Sibling = "G";  // GROUP
        public const string Brother = "B";
        public const string Sister = "Z";

        public static bool Match(string role1, string role2)
        {
            // Null never matches anything, not even another null.
            if ((role1 == null) || (role2 == null))
            {
                return false;
            }

            // Lets perform strict matching first
            if (role1 == role2)
            {
                return true;
            }

            // Ok, gender-neutralized matching now
            if (role1 == Neuterize(role2))
            {
                return true;
            }

            if (Neuterize(role1) == role2)
            {
                return true;
            }

            return false;
        }

        public static Sex GetSex(string role)
        {
            // Guards the Substring below, which would throw on an empty string.
            if (string.IsNullOrEmpty(role))
            {
                return Sex.Unknown;
            }

            // Only the last letter counts: "FZ" gives Female and "MB" gives Male.
            switch (role.Substring(role.Length - 1))
            {
                case Father:
                case Brother:
                case Husband:
                case Son:
                    return Sex.Male;

                case Mother:
                case Sister:
                case Wife:
                case Daughter:
                    return Sex.Female;

                default:
                    return Sex.Unknown;
            }
        }

        /// <summary>
        /// Only the four neutral codes change. An unknown sex keeps them neutral, and gendered or
        /// multi-letter roles come back unchanged.
        /// </summary>
        public static string Genderize(string role, Sex sex)
        {
            switch (role)
            {
                case Child:
                    switch (sex)
                    {
                        case Sex.Male: return Son;
                        case Sex.Female: return Daughter;
                        default: return Child;
                    }

                case Parent:
                    switch (sex)
                    {
                        case Sex.Male: return Father;
                        case Sex.Female: return Mother;
                        default: return Parent;
                    }
                        
                case Sibling:
                    switch (sex)
                    {
                        case Sex.Male: return Brother;
                        case Sex.Female: return Sister;
                        default: return Sibling;
                    }

                case Spouse:
                    switch (sex)
                    {
                        case Sex.Male: return Husband;
                        case Sex.Female: return Wife;
                        default: return Spouse;
                    }
            }

            return role;
        }

        /// <summary>
        /// Works on whole single-letter roles only; "FB" is returned as is, unlike
        /// KinshipFormatInfo.Ungenderize.
        /// </summary>
        public static string Neuterize(string role)
        {
            switch(role)
            {
                case Father:
                case Mother:
                    return Parent;

                case Son:
                case Daughter:
                    return Child;

                case Husband:
                case Wife:
                    return Spouse;

                case Brother:
                case Sister:
                    return Sibling;

                default:
                    return role;
            }
        }

        /// <summary>
        /// Swaps each gendered code with its counterpart; neutral and multi-letter roles are
        /// returned unchanged.
        /// </summary>
        public static string ReverseGender(string role)
        {
            switch (role)
            {
                case Father:
                    return Mother;

                case Mother:
                    return Father;

                case Son:
                    return Daughter;

                case Daughter:
                    return Son;

                case Husband:
                    return Wife;

                case Wife:
                    return Husband;

                case Brother:
                    return Sister;

                case Sister:
                    return Brother;

                default:
                    return role;
            }
        }
    }
}
