/*
 * Converts a clan member to a FamilyRelation and back: the role and the relation type pass through
 * the injected translator service, while the person id becomes a GID through an int cast and is
 * read back from the GID's string form.
 */
using System;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Translators;
using Fenbera.PersonModel;

namespace WebServiceProxies.FamilySearch
{
    class ClanMemberTranslator : EntityMapperTranslator<ClanMember, FamilyRelation>
    {
        protected override FamilyRelation BusinessToOther(IEntityTranslatorService service, ClanMember value)
        {
            return new FamilyRelation()
            {
                Type = service.Translate<FamilyRelationType>(value.Role),
                TargetGid = new GID((int)value.Person)
            };

        }

        protected override ClanMember OtherToBusiness(IEntityTranslatorService service, FamilyRelation value)
        {
            return new ClanMember(service.Translate<String>(value.Type), (PersonID)value.TargetGid.ToString());
        }
    }
}
