using System;
using System.Text.RegularExpressions;

namespace FTM.Data.Kinship
{
    /// <summary>
    /// Reduces a formatted kinship (as IKinship.ToString gives it) to the role an invitation
    /// e-mail greets with: a parent or grandparent of any degree is greeted by the role alone
    /// ("Grandmother"); an uncle, aunt or cousin of any degree by the role and the first name
    /// ("Uncle John", "Cousin Ann"). Any other kinship, or a chain through other people
    /// ("father's brother's wife", "husband of ..."), gives null.
    /// </summary>
    public static class KinshipRoleReducerForEmails
    {
        private static readonly Regex s_greatPrefix = new Regex(@"^((great|grand)[- ]?|\d+(st|nd|rd|th)[- ]great[- ]?)+", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        public static string ReduceKinshipString(string kinship, out bool isKinshipOnly)
        {
            isKinshipOnly = false;
            if (string.IsNullOrWhiteSpace(kinship))
                return null;

            string role = kinship.Trim().ToLowerInvariant();
            if (role.Contains("'s ") || role.Contains(" of "))
                return null;

            switch (role)
            {
                case "father":
                case "mother":
                    isKinshipOnly = true;
                    return role;
            }

            // "cousin", "first cousin", "second cousin twice removed", "3rd cousin"...
            if (Regex.IsMatch(role, @"(^|\s)cousin(\s|$)"))
                return "cousin";

            string stem = s_greatPrefix.Replace(role, string.Empty);
            bool hadPrefix = stem.Length != role.Length;
            switch (stem)
            {
                case "father":
                case "mother":
                    // "grandfather", "great-grandmother", "2nd great-grandfather"...
                    if (hadPrefix)
                    {
                        isKinshipOnly = true;
                        return "grand" + stem;
                    }
                    break;
                case "uncle":
                case "aunt":
                    return stem;
            }
            return null;
        }
    }
}
