/*
 * Base for model entities: keeps an update state as a string for JSON with a cached enum view,
 * clones through a JSON round trip, and merges update state in Overlay.
 */
using JsonSerializerSettings = Newtonsoft.Json.JsonSerializerSettings;
using Newtonsoft.Json;

namespace Fenbera.PersonModel
{
    public class EntityBase
    {
        [JsonProperty(PropertyName = "us", NullValueHandling = NullValueHandling.Ignore)]
        public string UpdateStateString { get; set; }

        private UpdateStateEnum? _updateState;

        [JsonIgnore]
        public virtual UpdateStateEnum? UpdateState
        {
            get
            {
                // The cached enum is used first; otherwise a non-empty string is parsed once and
                // cached, and an empty or null string gives null.
                if (_updateState != null)
                {
                    return _updateState.Value;
                }

                if (!string.IsNullOrEmpty(UpdateStateString))
                {
                    // cache off restored state
                    return _updateState = EnumHelper.ToEnum<UpdateStateEnum>(UpdateStateString);
                }
                return null;
            }
            set
            {
                UpdateStateString = value != null ? EnumHelper.ToEnumString<UpdateStateEnum>(value.Value) : null;
                _updateState = value;
            }
        }

        public virtual T Clone<T>() where T : EntityBase
        {
            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.PreserveReferencesHandling = PreserveReferencesHandling.Objects;
            var obj = JsonConvert.SerializeObject(this, Formatting.None, settings);

            // The clone is rebuilt from serialized data, so members marked JsonIgnore are not
            // copied directly.
            return JsonConvert.DeserializeObject<T>(obj);
        }

        public virtual void Overlay(EntityBase from)
        {
            this.UpdateStateString = from.UpdateStateString ?? this.UpdateStateString;
            // Clearing the cache makes the next UpdateState read parse the merged string.
            this._updateState = null;
        }

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
