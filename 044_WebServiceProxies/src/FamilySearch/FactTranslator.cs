/*
 * Maps a genealogy fact to an Event for the web service and back. The type goes through the
 * translator service, the date and place travel as strings, and the text becomes the description.
 * Null dates and places and empty text are left unset in both directions.
 */
using TaldaTor.Shared.Translators;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Data;
using Fenbera.PersonModel;
using Date = TaldaTor.Shared.Date;
using Place = TaldaTor.Shared.Place;
using PlaceName = TaldaTor.Shared.PlaceName;

namespace WebServiceProxies.FamilySearch
{
    class FactTranslator : EntityMapperTranslator<IFact, Event>
    {
        protected override Event BusinessToOther(IEntityTranslatorService service, IFact value)
        {
            Event result = new Event();
            // A type unknown to the service maps to CustomEvent, so its label goes in TypeString.
            // OtherToBusiness does not read TypeString.
            result.Type = service.Translate<EventType>(value.Type);

            // If this a custom event (unknown to AncPid) include the type of event.
            if (result.Type == EventType.CustomEvent)
                result.TypeString = value.Type.Label;

            if (value.Date != null)
                result.Date = value.Date.ToString();

            if (value.Place != null)
                result.Place = value.Place.ToString();

            if (!string.IsNullOrEmpty(value.Text))
                result.Description = value.Text;

            return result;
        }

        protected override IFact OtherToBusiness(IEntityTranslatorService service, Event value)
        {
            // The Fact is built from the translated type first; date, place and text are then set
            // only when present.
            FactData fdata = new FactData(new FactTypeData(service.Translate<IFactType>(value.Type)));
            IFact result = new Fact(null, fdata);

            if (value.Date != null)
                result.Date = Date.CreateInstance(value.Date);
            if (value.Place != null)
                result.Place = new Place(new PlaceName(value.Place), null, null, null);
            if (!string.IsNullOrEmpty(value.Description))
                result.Text = value.Description;

            return result;
        }
    }
}
