/*
 * Models one person entry from a TAP data file as Newtonsoft.Json reads it, and links that entry
 * to a person of the family tree. Deserialization goes through the internal constructor, and the
 * property initializer covers the public one, so ExternalLinkage is not null after either
 * constructor. Title falls back from the joined first and last names to NickName and then to
 * FTMPerson. FTMPerson can only find a person once internal code has set GetPersonByGuidFunc;
 * until then it, and that last fallback, give null.
 */
using FTM.Shared.AlbumWalk.Interfaces;
using TaldaTor.Shared.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace FTM.Shared.AlbumWalk.SerializationModels {
    /// <summary>
    /// Object representing an entry in the "persons" section of a TAP data file.
    /// </summary>
    [DebuggerDisplay("ID:{Id} FirstName:{FirstName} LastName:{LastName} ExternalLinkage.Count:{ExternalLinkage.References.Count}")]
    public class AWTapPerson : IAWTapPerson {
        [JsonConstructor]
        internal AWTapPerson(
            AWTapExternalLinkage externalLinkage) :
                this()
        {
            // A null or absent externalLinkage in the JSON is replaced by an empty linkage. Its
            // References list may still be null, which FTMPerson checks.
            ExternalLinkage = externalLinkage ?? new AWTapExternalLinkage();
        }

        public AWTapPerson() {
        }

        #region IAWTapPerson implementation

        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "firstName")]
        public string FirstName { get; set; }

        [JsonProperty(PropertyName = "lastName")]
        public string LastName { get; set; }

        [JsonProperty(PropertyName = "nickName")]
        public string NickName { get; set; }

        [JsonProperty(PropertyName = "externalLinkage")]
        public IAWTapExternalLinkage ExternalLinkage { get; set; } = new AWTapExternalLinkage();

        [JsonIgnore]
        public string Title {
            get {
                // Trim removes the joining space, so a last name "Smith" alone yields "Smith".
                // When both names are missing the result is empty and falls through to the next
                // check.
                string result = $"{FirstName} {LastName}".Trim();
                if (string.IsNullOrWhiteSpace(result)) {
                    result = NickName;
                }
                if (string.IsNullOrWhiteSpace(result)) {
                    // This runs the whole FTMPerson lookup on every read of Title that gets this
                    // far, and it can still return null.
                    result = FTMPerson?.ToString();
                }
                return result;
            }
        }

        [JsonIgnore]
        public IPerson FTMPerson {
            get {
                if (ExternalLinkage?.References != null) {
                    // References that are not valid GUIDs map to Guid.Empty instead of being
                    // dropped, so the array keeps one entry per reference, in the same order.
                    var externalIds = ExternalLinkage.References
                                        .Select(refGuid => Guid.TryParse(refGuid, out Guid parsedGuid) ? parsedGuid : Guid.Empty)
                                        .ToArray();
                    // With no callback set, queryResult is null and the property returns null.
                    var queryResult = GetPersonByGuidFunc?.Invoke(externalIds);
                    if (queryResult == null || !queryResult.Any()) {
                        return null;
                    }

                    var firstPair = queryResult.First();
                    // Only the first pair returned is examined. A key of Guid.Empty counts as not
                    // found, even when a value is paired with it.
                    if (firstPair.Key == Guid.Empty) {
                        // Not found.
                        return null;
                    }
                    else {
                        return firstPair.Value;
                    }
                }
                else {
                    return null;
                }
            }
        }

        [JsonIgnore]
        public Func<Guid[], IDictionary<Guid, IPerson>> GetPersonByGuidFunc { get; internal set; }

        [JsonIgnore]
        [JsonProperty(PropertyName = "SyncableMediaPrefix|primaryMedia")]
        public string SyncableMediaPrefixPrimaryMedia {
            // Write-only: the value is copied into MediaID, whose setter is private, so this is
            // the only way to set it from outside the class.
            set {
                MediaID = value;
            }
        }

        [JsonIgnore]
        public string MediaID { get; private set; }

        [JsonIgnore]
        [JsonProperty(PropertyName = "creationDate")]
        public DateTime? CreationDate { get; internal set; }

        [JsonIgnore]
        [JsonProperty(PropertyName = "modificationDate")]
        public DateTime? ModificationDate { get; internal set; }

        #endregion IAWTapPerson implementation
    }
}
