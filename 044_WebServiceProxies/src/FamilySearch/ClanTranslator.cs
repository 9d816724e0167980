/*
 * Converts a whole clan to an array of FamilyRelation and back by handing each member to the
 * translator service, so per-member conversion stays in the member translation. Member order is
 * kept. An empty clan gives an empty array, and an empty array gives an empty Clan.
 */
using System.Collections.Generic;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Translators;
using Fenbera.PersonModel;

namespace WebServiceProxies.FamilySearch
{
    class ClanTranslator : EntityMapperTranslator<Clan, FamilyRelation[]>
    {
        protected override FamilyRelation[] BusinessToOther(IEntityTranslatorService service, Clan value)
        {
            List<FamilyRelation> ret = new List<FamilyRelation>();
            foreach(ClanMember member in value.Members)
            {
                ret.Add(service.Translate<FamilyRelation>(member));
            }
            return ret.ToArray();
        }

        protected override Clan OtherToBusiness(IEntityTranslatorService service, FamilyRelation[] value)
        {
            Clan ret = new Clan();
            foreach(FamilyRelation member in value)
            {
                ret.AddMember(service.Translate<ClanMember>(member));
            }
            return ret;
        }
    }
}
