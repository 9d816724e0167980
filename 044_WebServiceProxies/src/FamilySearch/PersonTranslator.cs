/*
 * Converts a person between the shared IPerson model and the Fenbera Person model. Names, sex and
 * facts or events are delegated to the translator service, so each part uses its own registered
 * mapping.
 */
using Fenbera.PersonModel;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Translators;
using System.Linq;
using PersonShared = TaldaTor.Shared.Data.Person;
using Person = Fenbera.PersonModel.Person;

namespace WebServiceProxies.FamilySearch
{
    internal class PersonTranslator : EntityMapperTranslator<IPerson, Person>
    {
        protected override Person BusinessToOther(IEntityTranslatorService service, IPerson value)
        {
            var p = new Person();
            p.Gid = new GID(value.ID.ToString());
            if (value.Name != null)
            {
                p.Names.Add(service.Translate<Fenbera.PersonModel.Name>(value.Name));
            }

            p.Genders.Add(service.Translate<Gender>(value.Sex));
            foreach (var f in value.Facts.GetAll())
            {
                // Name and Sex facts are skipped because they already travel in Names and Genders;
                // copying them would duplicate them as events.
                if (f.Type.ID != FactTypeID.Name && f.Type.ID != FactTypeID.Sex)
                {
                    p.Events.Add(service.Translate<Event>(f));
                }
            }

            return p;
        }

        protected override IPerson OtherToBusiness(IEntityTranslatorService service, Person value)
        {
            // Indexing [0] requires at least one name and one gender; a missing Gid gets a fresh
            // random GUID as the ID.
            var p = new PersonShared(
                new PersonData
                {
                    ID = value.Gid != null ? value.Gid.ToString() : System.Guid.NewGuid().ToString(),
                    Name = service.Translate<IPersonName>(value.Names[0]),
                    Sex = service.Translate<Sex>(value.Genders[0]),
                    
                });
            // First throws if the person has no FamilySearch identifier, so that identifier is
            // required.
            p.ExternalID = value.Identifiers.First(i=> i.Type == IdentifierType.FamilySearch).Value;
            foreach (var e in value.Events)
            {
                ((IFactContainer)p).Facts.Attach(service.Translate<IFact>(e));
            }

            return p;
        }


    }
}
