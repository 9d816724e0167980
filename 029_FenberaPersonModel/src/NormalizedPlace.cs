/*
 * Holds a normalized place as an ordered list of place components, plus a flag telling whether the
 * user specified it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Fenbera.PersonModel
{
    public class NormalizedPlace
    {
        private List<PlaceComponent> _placeComponents;
        public NormalizedPlace() { }

        public NormalizedPlace(IEnumerable<PlaceComponent> placeComponents)
        {
            // Fills through the getter, which creates the list first; a null sequence makes
            // AddRange throw.
            PlaceComponents.AddRange(placeComponents);
        }

        [JsonProperty(PropertyName = "pc", NullValueHandling = NullValueHandling.Ignore)] 
        public List<PlaceComponent> PlaceComponents
        {
            get { return _placeComponents ?? (_placeComponents = new List<PlaceComponent>()); }
            set { _placeComponents = value; }
        }

        [JsonProperty(PropertyName = "us", NullValueHandling = NullValueHandling.Ignore)]
        public bool? UserSpecified { get; set; }
    }
}
