/*
 * Turns relationships, relationship natures and relationship statuses into display text from
 * resource strings. Any other object goes to the base FormatInfo. The static Format helpers use
 * the shared Default instance with no format provider.
 */
using System;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Properties;

namespace TaldaTor.Shared
{
    public class RelationshipFormatInfo : FormatInfo
    {
        /// <summary>
        /// These codes match the literal cases in FormatRelationship; changing one here does not
        /// change the switch.
        /// </summary>
        public const string Reverse = "R";
        public const string Info = "I";
        public const string Nature = "n";
        public const string Status = "s";

        /// <summary>
        /// Relationships take no cache key from the base; every other object keeps the base key.
        /// </summary>
        protected override string GetCacheKey(object obj)
        {
            if (obj is IRelationship)
                return null;

            return base.GetCacheKey(obj);
        }

        /// <summary>
        /// Natures and statuses ignore the format string and always give their resource text.
        /// </summary>
        protected override string InnerFormat(string format, object obj, IFormatProvider formatProvider)
        {
            if (obj is IRelationship)
                return FormatRelationship(format, (IRelationship)obj, formatProvider);

            if (obj is RelationshipNature)
                return FormatNature((RelationshipNature)obj);

            if (obj is RelationshipStatus)
                return FormatStatus((RelationshipStatus)obj);

            return base.InnerFormat(format, obj, formatProvider);
        }

        /// <summary>
        /// Codes outside G, R, I, n and s go back to the base with the relationship itself.
        /// </summary>
        private string FormatRelationship(string format, IRelationship arg, IFormatProvider formatProvider)
        {
            string res = string.Empty;

            switch (format)
            {
                case "G":
                    // G and R only pick the format passed on to each person's ToString.
                    res = FormatPeople(arg, "G");
                    break;

                case "R":
                    res = FormatPeople(arg, RelationshipFormatInfo.Reverse);
                    break;

                case "I":
                    res = string.Format(formatProvider, "{0} - {1}", FormatNature(arg.Nature), FormatStatus(arg.Status));
                    break;

                case "n":
                    res = FormatNature(arg.Nature);
                    break;

                case "s":
                    res = FormatStatus(arg.Status);
                    break;

                default:
                    return base.InnerFormat(format, arg, formatProvider);
            }
            return res;
        }

        /// <summary>
        /// Each missing person is replaced by the UnknownSpouse text in its own place. With no
        /// Primary and a present Secondary, UnknownSpouse comes first and the Secondary's text
        /// second.
        /// </summary>
        private static string FormatPeople(IRelationship r, string personFormat)
        {
            if (r.Primary != null && r.Secondary != null)
                return string.Format(Resources.RelationshipPersonFormat, r.Primary.ToString(personFormat), r.Secondary.ToString(personFormat));
            else if (r.Primary != null && r.Secondary == null)
                return string.Format(Resources.RelationshipPersonFormat, r.Primary.ToString(personFormat), Resources.UnknownSpouse);
            else if (r.Primary == null && r.Secondary != null)
                return string.Format(Resources.RelationshipPersonFormat, Resources.UnknownSpouse, r.Secondary.ToString(personFormat));
            return string.Format(Resources.RelationshipPersonFormat, Resources.UnknownSpouse, Resources.UnknownSpouse);
        }

        /// <summary>
        /// Maps each nature to its resource text.
        /// </summary>
        private static string FormatNature(RelationshipNature nature)
        {
            switch (nature)
            {
                case RelationshipNature.Adopted:
                    return Resources.RelationshipNatureAdopted;
                case RelationshipNature.Foster:
                    return Resources.RelationshipNatureFoster;
                case RelationshipNature.Friend:
                    return Resources.RelationshipNatureFriend;
                case RelationshipNature.Guardian:
                    return Resources.RelationshipNatureGuardian;
                case RelationshipNature.Natural:
                    return Resources.RelationshipNatureNatural;
                case RelationshipNature.Other:
                    return Resources.RelationshipNatureOther;
                case RelationshipNature.Partner:
                    return Resources.RelationshipNaturePartner;
                case RelationshipNature.Private:
                    return Resources.RelationshipNaturePrivate;
                case RelationshipNature.Related:
                    return Resources.RelationshipNatureRelated;
                case RelationshipNature.Sealed:
                    return Resources.RelationshipNatureSealed;
                case RelationshipNature.Single:
                    return Resources.RelationshipNatureSingle;
                case RelationshipNature.Spouse:
                    return Resources.RelationshipNatureSpouse;
                case RelationshipNature.Step:
                    return Resources.RelationshipNatureStep;
                case RelationshipNature.Unknown:
                    return Resources.RelationshipNatureUnknown;

                // A value with no case here shows its enum name, or its number when it has no
                // name.
                default:
                    return nature.ToString();
            }
        }

        /// <summary>
        /// Maps each status to its resource text; values with no case show the enum's ToString.
        /// </summary>
        private static string FormatStatus(RelationshipStatus status)
        {
            switch (status)
            {
                case RelationshipStatus.Annulled:
                    return Resources.RelationshipStatusAnnulled;
                case RelationshipStatus.Deceased:
                    return Resources.RelationshipStatusDeceased;
                case RelationshipStatus.Divorced:
                    return Resources.RelationshipStatusDivorced;
                case RelationshipStatus.None:
                    return Resources.RelationshipStatusNone;
                case RelationshipStatus.Ongoing:
                    return Resources.RelationshipStatusOngoing;
                case RelationshipStatus.Other:
                    return Resources.RelationshipStatusOther;
                case RelationshipStatus.Private:
                    return Resources.RelationshipStatusPrivate;
                case RelationshipStatus.Separated:
                    return Resources.RelationshipStatusSeparated;
                case RelationshipStatus.Unknown:
                    return Resources.RelationshipStatusUnknown;

                default:
                    return status.ToString();
            }
        }

        /// <summary>
        /// The shared instance behind both static Format overloads.
        /// </summary>
        public static readonly RelationshipFormatInfo Default = new RelationshipFormatInfo();

        public static string Format(string format, object arg)
        {
            return Default.Format(format, arg, null);
        }

        /// <summary>
        /// Uses the G format, which gives both people.
        /// </summary>
        public static string Format(object arg)
        {
            return Default.Format("G", arg, null);
        }
    }
}
