using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// An invitation draft as the compose page reports it (JSON): the page's fields as they came,
    /// of which the program reads the guest's address (email) and the picture (image).
    /// </summary>
    public class ComposeData
    {
        private readonly JObject _fields;

        public ComposeData(JObject fields = null)
        {
            _fields = fields ?? new JObject();
        }

        public string Email
        {
            get => (string)_fields["email"];
            set => _fields["email"] = value;
        }

        public string Image
        {
            get => (string)_fields["image"];
            set => _fields["image"] = value;
        }

        /// <summary>
        /// True when no field holds a value.
        /// </summary>
        public bool IsEmpty()
        {
            return _fields.Properties().All(p => p.Value.Type == JTokenType.Null
                || (p.Value.Type == JTokenType.String && string.IsNullOrEmpty((string)p.Value)));
        }

        public string ToJson() => _fields.ToString(Formatting.None);

        public static ComposeData FromJson(string json)
        {
            return string.IsNullOrEmpty(json) ? null : new ComposeData(JObject.Parse(json));
        }

        public override bool Equals(object obj) => obj is ComposeData other && JToken.DeepEquals(_fields, other._fields);

        public override int GetHashCode() => ToJson().GetHashCode();
    }

    /// <summary>
    /// The data the compose page starts from: the sender, the guest, their relationship both ways,
    /// the guest's addresses and the draft kept for the guest.
    /// </summary>
    public class FTMComposeData
    {
        public FTMComposeData(string senderGivenName, string senderFamilyName, string senderSuffix, string senderEmail,
            string senderImage, string guestGivenName, string guestFamilyName, string guestSuffix, string guestImage,
            string type, string senderToGuestRelation, string guestToSenderRelation, string[] emails, ComposeData composeData)
        {
            SenderGivenName = senderGivenName;
            SenderFamilyName = senderFamilyName;
            SenderSuffix = senderSuffix;
            SenderEmail = senderEmail;
            SenderImage = senderImage;
            GuestGivenName = guestGivenName;
            GuestFamilyName = guestFamilyName;
            GuestSuffix = guestSuffix;
            GuestImage = guestImage;
            Type = type;
            SenderToGuestRelation = senderToGuestRelation;
            GuestToSenderRelation = guestToSenderRelation;
            Emails = emails;
            ComposeData = composeData;
        }

        [JsonProperty("senderGivenName")] public string SenderGivenName { get; }
        [JsonProperty("senderFamilyName")] public string SenderFamilyName { get; }
        [JsonProperty("senderSuffix")] public string SenderSuffix { get; }
        [JsonProperty("senderEmail")] public string SenderEmail { get; }
        [JsonProperty("senderImage")] public string SenderImage { get; }
        [JsonProperty("guestGivenName")] public string GuestGivenName { get; }
        [JsonProperty("guestFamilyName")] public string GuestFamilyName { get; }
        [JsonProperty("guestSuffix")] public string GuestSuffix { get; }
        [JsonProperty("guestImage")] public string GuestImage { get; }
        [JsonProperty("type")] public string Type { get; }
        [JsonProperty("senderToGuest")] public string SenderToGuestRelation { get; }
        [JsonProperty("guestToSender")] public string GuestToSenderRelation { get; }
        [JsonProperty("emails")] public string[] Emails { get; }
        [JsonIgnore] public ComposeData ComposeData { get; }

        public string ToJson()
        {
            var json = JObject.FromObject(this);
            if (ComposeData != null)
            {
                json["composeData"] = JObject.Parse(ComposeData.ToJson());
            }
            return json.ToString(Formatting.None);
        }
    }

    /// <summary>
    /// What the compose page gives to send: the guest's address and name, the subject, the
    /// message and the signature.
    /// </summary>
    public class SendData
    {
        [JsonProperty("email")] public string Email { get; set; }
        [JsonProperty("guestName")] public string GuestName { get; set; }
        [JsonProperty("title")] public string Title { get; set; }
        [JsonProperty("template")] public string Template { get; set; }
        [JsonProperty("signature")] public string Signature { get; set; }

        /// <summary>
        /// An empty answer (no page) gives empty send data.
        /// </summary>
        public static SendData FromJson(string json)
        {
            return string.IsNullOrEmpty(json) ? new SendData() : JsonConvert.DeserializeObject<SendData>(json);
        }
    }

    /// <summary>
    /// A page function the view model asks the compose control to run.
    /// </summary>
    public class InvokeScriptEventArgs : EventArgs
    {
        public string ScriptName { get; set; }
        public object[] Arguments { get; set; } = new object[0];
    }
}
