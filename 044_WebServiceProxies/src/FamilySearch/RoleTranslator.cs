using Fenbera.PersonModel;
using TaldaTor.Shared.Translators;
using System.Collections.Generic;

namespace WebServiceProxies.FamilySearch
{
    /// <summary>
    /// Maps single-letter role codes to relation types. The empty string stands for Unknown.
    /// </summary>
    internal class RoleTranslator : EntityMapperTranslator<string, FamilyRelationType>
    {
        /// <summary>
        /// The two tables must stay exact mirrors so that a code survives a round trip.
        /// </summary>
        private static Dictionary<string, FamilyRelationType> s_mapTo =
            new Dictionary<string, FamilyRelationType>() {{"F", FamilyRelationType.Father},
                                                          {"M", FamilyRelationType.Mother},
                                                          {"C", FamilyRelationType.Child},
                                                          {"H", FamilyRelationType.Husband},
                                                          {"W", FamilyRelationType.Wife},
                                                          {"", FamilyRelationType.Unknown }
            };

        private static Dictionary<FamilyRelationType, string> s_mapFrom =
            new Dictionary<FamilyRelationType, string>() {{FamilyRelationType.Father, "F"},
                                                          {FamilyRelationType.Mother, "M"},
                                                          {FamilyRelationType.Child, "C"},
                                                          {FamilyRelationType.Husband, "H"},
                                                          {FamilyRelationType.Wife, "W"},
                                                          {FamilyRelationType.Unknown, ""}
            };

        protected override FamilyRelationType BusinessToOther(IEntityTranslatorService service, string value)
        {
            // Lookup is case-sensitive, so "f" or any unknown code becomes Unknown rather than
            // throwing. A null code throws from ContainsKey.
            if (s_mapTo.ContainsKey(value))
            {
                return s_mapTo[value];
            }

            return FamilyRelationType.Unknown;
        }

        protected override string OtherToBusiness(IEntityTranslatorService service, FamilyRelationType value)
        {
            // Enum values missing from the table become "", the same code as Unknown.
            if (s_mapFrom.ContainsKey(value))
            {
                return s_mapFrom[value];
            }

            return "";
        }
    }
}
