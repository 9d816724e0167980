/*
 * Models a text note with an author and a modification date written in ISO format. Equality is by
 * value over all three fields, and Overlay merges in only non-null values.
 */
using System;
using Newtonsoft.Json;

namespace Fenbera.PersonModel
{
    public class Note : EntityBase
    {
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var other = obj as Note;
            if (other == null)
            {
                return false;
            }

            // Equality and the hash both take ModifiedDate into account, so equal notes
            // always hash alike.
            return Text == other.Text && Author == other.Author && ModifiedDate == other.ModifiedDate;
        }

        public override int GetHashCode()
        {
            // Null fields use 7, 11 and 13, so with all three null the hash is ((7*31)+11)*37+13 =
            // 8449.
            return ((((Text != null ? Text.GetHashCode() : 7) * 31) +
                     (Author != null ? Author.GetHashCode() : 11)) * 37) +
                   (ModifiedDate.HasValue ? ModifiedDate.GetHashCode() : 13);
        }

        public override void Overlay(EntityBase from)
        {
            var note = from as Note;
            if (note != null)
            {
                // A null in the source never clears a value, so Overlay can add or replace fields
                // but never remove them.
                Text = note.Text ?? Text;
                Author = note.Author ?? Author;
                ModifiedDate = note.ModifiedDate ?? ModifiedDate;
            }
            base.Overlay(from);
        }

        [JsonProperty(PropertyName = "a", NullValueHandling = NullValueHandling.Ignore)]
        public string Author { get; set; }

        [JsonProperty(PropertyName = "md", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(Newtonsoft.Json.Converters.IsoDateTimeConverter))]
        public DateTime? ModifiedDate { get; set; }

        [JsonProperty(PropertyName = "txt", NullValueHandling = NullValueHandling.Ignore)]
        public string Text { get; set; }
    }
}
