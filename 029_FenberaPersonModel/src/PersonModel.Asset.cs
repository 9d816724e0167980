/*
 * Abstract EntityBase subclass with no members of its own; only its subclasses get instantiated.
 */
using Newtonsoft.Json;

namespace Fenbera.PersonModel
{
    public abstract class Asset : EntityBase
    {
        protected Asset()
        {
        }
    }
}
