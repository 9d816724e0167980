using FTM.Shared.AlbumWalk.Interfaces;
using TaldaTor.Shared.Interfaces;
using Newtonsoft.Json;

namespace FTM.Shared.AlbumWalk.SerializationModels {
    public class AWTapRelatedMetaPerson : AWTapMetaPerson, IAWTapRelatedMetaPerson {
        #region IAWTapRelatedMetaPerson implementation

        [JsonProperty(PropertyName = "relation")]
        public string Relation { get; set; }

        [JsonProperty(PropertyName = "manualRelation")]
        public bool ManualRelation { get; set; }

        /// <summary>
        /// This constructor must be declared explicitly because the default constructor is hidden by
        /// the explicit constructor, since we specify properties first.
        /// </summary>
        public AWTapRelatedMetaPerson() : base() {
        }

        /// <summary>
        /// Only the person ID and the typed name are copied, so Relation starts null and
        /// ManualRelation false.
        /// </summary>
        public AWTapRelatedMetaPerson(IAWTapMetaPerson metaPerson) : this() {
            PersonID = metaPerson.PersonID;
            ManuallyEnteredName = metaPerson.ManuallyEnteredName;
        }

        #endregion IAWTapRelatedMetaPerson implementation

        /// <summary>
        /// This property is provided for the serialization mechanism.
        /// </summary>
        [JsonProperty(PropertyName = "userDefined")]
        public string UserDefined {
            set {
                // Only the exact lowercase string "true" sets the flag; "True", null or anything
                // else clears it.
                ManualRelation = value == "true";
            }
        }

        /// <summary>
        /// This property is provided for the serialization mechanism.
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name {
            // This is write-only, so "name" is read into ManuallyEnteredName but never written
            // back out under that key.
            set {
                ManuallyEnteredName = value;
            }
        }
    }
}
