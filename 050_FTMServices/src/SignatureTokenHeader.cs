/*
 * Carries a SignatureToken in a SOAP header, using the same TokenHeader machinery as
 * AuthenticationTokenHeader. It always passes a null pass code, so the token is written as plain
 * serialized XML and read back without decryption.
 */
using System.ServiceModel.Channels;
using System.Xml;
using System.Xml.Serialization;

namespace FTM.Services
{
    public class SignatureTokenHeader : TokenHeader
    {
        private SignatureToken signatureToken;

        public SignatureTokenHeader(SignatureToken signatureToken)
            : base(null)
        {
            this.signatureToken = signatureToken;
        }

        /// <summary>
        /// The lookup uses SignatureHeaderName through the overridden Name, together with the base
        /// Namespace.
        /// </summary>
        public SignatureTokenHeader(MessageHeaders messageHeaders)
            : base(null)
        {
            ReaderHeaders(messageHeaders);
        }

        protected override void OnWriteHeaderContents(XmlDictionaryWriter xmlWriter, MessageVersion messageVersion)
        {
            SerializeHeader(xmlWriter, typeof(SignatureToken), signatureToken);
        }

        /// <summary>
        /// If no header with this name and namespace is present, nothing is read and Token stays
        /// null.
        /// </summary>
        private void ReaderHeaders(MessageHeaders messageHeaders)
        {
            int securityLocation = messageHeaders.FindHeader(this.Name, this.Namespace);

            if (securityLocation >= 0)
            {
                this.signatureToken = (SignatureToken)DeserializeHeader(typeof(SignatureToken), messageHeaders, securityLocation);
            }
        }

        public override string Name
        {
            get
            {
                return SignatureHeaderName;
            }
        }

        public SignatureToken Token
        {
            get
            {
                return signatureToken;
            }
        }
    }
}
