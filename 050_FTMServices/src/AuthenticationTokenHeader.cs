/*
 * Carries an AuthenticationToken in a SOAP header, in either direction. One constructor wraps a
 * token for sending, and OnWriteHeaderContents passes it to the base SerializeHeader, which
 * serializes it as XML and encrypts it when a pass code was given. The other constructor finds a
 * header with the same Name and Namespace among received headers and restores the token through
 * DeserializeHeader.
 */
using System.ServiceModel.Channels;
using System.Xml;
using System.Xml.Serialization;

namespace FTM.Services
{
    public class AuthenticationTokenHeader : TokenHeader
    {
        private AuthenticationToken authenticationToken;

        public AuthenticationTokenHeader(AuthenticationToken authToken, byte[] passCode)
            : base(passCode)
        {
            authenticationToken = authToken;
        }

        public AuthenticationTokenHeader(MessageHeaders messageHeaders, byte[] passCode)
            : base(passCode)
        {
            ReaderHeaders(messageHeaders);
        }

        protected override void OnWriteHeaderContents(XmlDictionaryWriter xmlWriter, MessageVersion messageVersion)
        {
            SerializeHeader(xmlWriter, typeof(AuthenticationToken), authenticationToken);
        }

        /// <summary>
        /// If no matching header is found, FindHeader returns a negative index, nothing is read and
        /// Token stays null.
        /// </summary>
        private void ReaderHeaders(MessageHeaders messageHeaders)
        {
            int securityLocation = messageHeaders.FindHeader(this.Name, this.Namespace);

            if (securityLocation >= 0)
            {
                this.authenticationToken = (AuthenticationToken)DeserializeHeader(typeof(AuthenticationToken), messageHeaders, securityLocation);
            }
        }

        public override string Name
        {
            get
            {
                return AuthenticationHeaderName;
            }
        }

        public AuthenticationToken Token
        {
            get
            {
                return authenticationToken;
            }
        }
    }
}
