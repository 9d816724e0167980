/*
 * Sets up a POST to the person lookup path and chooses which person fields the server returns. A
 * caller builds the request, calls one of the three Initialize methods to fill Options, and the
 * REST client sends it; Deserialize then turns the reply body into a GetPersonsResponse. Each
 * Initialize method replaces Options outright, so only the last one called decides the field list.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

using Sync.BRATAVO.Model;

namespace Sync.BRATAVO.JSON
{
    /// <summary>
    /// The transport properties carry JsonIgnore, so they configure the client but stay out of the
    /// JSON body.
    /// </summary>
    public class API3GetPersonsRequest : GetPersonsRequest, IRestRequest
    {
        [JsonIgnore]
        public string Method { get { return "POST"; } }
        [JsonIgnore]
        public int Timeout { get { return 180000; } }
        [JsonIgnore]
        public string Accept { get { return "application/json"; } }
        [JsonIgnore]
        public string ContentType { get { return "application/json; charset=utf-8"; } }
        [JsonIgnore]
        public string EndPoint { get { return ATM3Settings.Fenbera_API_URL + "/btas/person/getpersons"; } }
        [JsonIgnore]
        public string RedirectedURL { get; set; }
        [JsonIgnore]
        public bool NeedAcceptLanguage { get { return false; } }

        /// <summary>
        /// Parses the raw response text as a GetPersonsResponse and returns it through the
        /// BaseResponse type it derives from; malformed JSON makes Newtonsoft throw, and nothing
        /// here catches it.
        /// </summary>
        public BaseResponse Deserialize(IRestResponse restResponse)
        {
            return JsonConvert.DeserializeObject<GetPersonsResponse>(restResponse.Content);
        }

        /// <summary>
        /// Builds the field list for a full person read or a notes-only read. Worked cases: (false,
        /// true) selects 27 fields; (false, false) drops only Evidence and selects 26; (true,
        /// either value) selects just Note and ignores useEvidences.
        /// </summary>
        public void InitializeOptions(bool asksNotesOnly = false, bool useEvidences = true
            )
        {
            // A fresh options object discards any fields or note format left by an earlier call.
            this.Options = new GetPersonsOptions(null, null, null);
            this.Options.Fields = new List<GetPersonsOptions.FieldsEnum>();

            // Person base data.
            if (!asksNotesOnly)
            {
                this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Name);
                this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Birth);
                this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Death);
                this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Gender);
                this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Photo);
                this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Names);
                this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Births);
                this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Deaths);
                this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Marriages);
                this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Otherevents);
                this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Events);
                this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Genders);
                this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Identifiers);
                this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Family);
                this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Fathers);
                this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Mothers);
                this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Children);
                this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Husbands);
                this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Wives);
                this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Relations);
                // Only the plain Evidence field depends on the flag; the five specific evidence
                // kinds below are requested either way.
                if (useEvidences)
                {
                    this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Evidence);
                }
                this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Contributorevidence);
                this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Recordevidence);
                this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Usercitationevidence);
                this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Personevidence);
                this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Memberconnectevidence);
                this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Media);
            }
            else
            {
                // Person note.
                this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Note);
                // Only the notes branch sets NoteFormat, asking for the note as RTF.
                this.Options.NoteFormat = GetPersonsOptions.NoteFormatEnum.Rtf;
            }
        }

        /// <summary>
        /// Requests 18 name, event, gender and family fields, the same as the full read minus
        /// Photo, Identifiers, every evidence field and Media.
        /// </summary>
        public void InitializeOptionsForFactsAndRelationsOnly()
        {
            this.Options = new GetPersonsOptions(null, null, null);
            this.Options.Fields = new List<GetPersonsOptions.FieldsEnum>();

            // Person base data.
            this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Name);
            this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Birth);
            this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Death);
            this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Gender);
            this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Names);
            this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Births);
            this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Deaths);
            this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Marriages);
            this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Otherevents);
            this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Events);
            this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Genders);
            this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Family);
            this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Fathers);
            this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Mothers);
            this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Children);
            this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Husbands);
            this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Wives);
            this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Relations);
        }

        /// <summary>
        /// Narrowest selection: a single field, so the reply carries only gender data; it also
        /// replaces any earlier Options.
        /// </summary>
        public void InitializeOptionsForSmallPersonCheck()
        {
            this.Options = new GetPersonsOptions(null, null, null);
            this.Options.Fields = new List<GetPersonsOptions.FieldsEnum>();

            this.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Gender);
        }
    }
}
