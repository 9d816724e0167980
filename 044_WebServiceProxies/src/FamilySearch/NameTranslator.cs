/*
 * Converts person names in both directions between the shared IPersonName interface and the
 * Fenbera PersonName model.
 */
using Fenbera.PersonModel;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Translators;
using PersonName = Fenbera.PersonModel.Name;

namespace WebServiceProxies.FamilySearch
{
    internal class NameTranslator : EntityMapperTranslator<IPersonName, PersonName>
    {
        protected override PersonName BusinessToOther(IEntityTranslatorService service, IPersonName value)
        {
            // Only given name, surname and suffix carry over either way, and these three map one
            // to one.
            return new PersonName { Given = value.GivenName, Surname = value.FamilyName, Suffix = value.NameSuffix };
        }

        protected override IPersonName OtherToBusiness(IEntityTranslatorService service, PersonName value)
        {
            return new TaldaTor.Shared.PersonName(value.Given, value.Surname, value.Suffix);
        }
    }
}
