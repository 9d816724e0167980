/*
 * Converts between a Record of shared people and a Fenbera Container of persons. Each person is
 * translated through the service, and on the way back family groups are collected as clans.
 */
using System.Collections.Generic;
using Fenbera.PersonModel;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Translators;
using Person = Fenbera.PersonModel.Person;

namespace WebServiceProxies.FamilySearch
{
    internal class RecordTranslator : EntityMapperTranslator<Record, Container>
    {
        protected override Container BusinessToOther(IEntityTranslatorService service, Record value)
        {
            var c = new Container();
            foreach (var p in value.People.GetAll())
            {
                c.Persons.Add(service.Translate<Person>(p));
            }

            return c;
        }

        protected override Record OtherToBusiness(IEntityTranslatorService service, Container value)
        {
            var r = new Record();
            var clans = new List<Clan>();
            foreach (var p in value.Persons)
            {
                var person = service.Translate<TaldaTor.Shared.Interfaces.IPerson>(p);
                r.People.Attach(person);
                // The first person in the container becomes the focus person.
                if (r.FocusPerson == null)
                {
                    r.FocusPerson = person;
                }

                if (p.Family != null)
                {
                    // Each person with a non-null Family contributes one Clan built from that
                    // family array.
                    clans.Add(service.Translate<Clan>(p.Family.ToArray()));
                }
            }

            // With no families, Clans keeps whatever value a new Record has.
            if(clans.Count > 0)
                r.Clans = clans.ToArray();
            return r;
        }
    }
}
