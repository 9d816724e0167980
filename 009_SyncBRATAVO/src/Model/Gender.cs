using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// A person's sex online: G is "m", "f" or "u".
    /// </summary>
    [DataContract]
    public class Gender : AttributeBase
    {
        public Gender(string G = default(string), string P = default(string)) : base()
        {
            this.G = G;
            this.P = P;
        }

        [DataMember(Name="g", EmitDefaultValue=false)]
        public string G { get; set; }

        /// <summary>
        /// The codes G takes.
        /// </summary>
        public static class GEnum
        {
            public const string Male = "m";
            public const string Female = "f";
        }
    }
}
