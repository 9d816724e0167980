/*
 * Base for headers whose content is a token object, serialized by XmlSerializer and written as the
 * text of one element. That text is encrypted and Base64-encoded when a pass code was given.
 * Subclasses supply Name and the token type, call SerializeHeader from OnWriteHeaderContents when
 * sending, and call DeserializeHeader from their constructor when receiving. Reading decides per
 * header whether to decrypt, so plain XML tokens are accepted even when a pass code is set.
 */
using System;
using System.IO;
using System.ServiceModel.Channels;
using System.Xml;
using System.Xml.Serialization;

namespace FTM.Services
{
    public class TokenHeader : MessageHeader
    {
        public const string AuthenticationHeaderName = "FtmAuthenticationHeader";

        public const string ContextHeaderName = "FtmContextHeader";

        public const string DefaultHeaderName = "FtmHeader";

        public const string DefaultNamespace = "http://service.genealogy.example";

        public const string SecurityHeaderName = "FtmSecurityHeader";

        public const string SignatureHeaderName = "FtmSignatureHeader";

        private TokenCryptographer tokenCryptographer;

        protected TokenHeader(byte[] securityToken)
        {
            tokenCryptographer = new TokenCryptographer(securityToken);
        }

        protected object DeserializeHeader(Type tokenType, MessageHeaders messageHeaders, int headerLocation)
        {
            // Only the text of the first node read from the header is used, and that text is what
            // SerializeHeader wrote as the element's content.
            string serializedToken = messageHeaders.GetHeader<XmlNode[]>(headerLocation)[0].InnerText;

            if (tokenCryptographer.IsValid && IsEncrpted(serializedToken))
            {
                serializedToken = tokenCryptographer.Decrypt(Convert.FromBase64String(serializedToken));
            }

            using (StringReader readerToken = new StringReader(serializedToken))
            {
                XmlSerializer serializerToken = new XmlSerializer(tokenType);
                return serializerToken.Deserialize(readerToken);
            }
        }

        /// <summary>
        /// Text counts as encrypted when it is non-empty and doesn't start with the XML declaration
        /// tag. XmlSerializer output starts with that tag, while Base64 cipher text can't contain
        /// '&lt;'.
        /// </summary>
        private bool IsEncrpted(string value)
        {
            return (!string.IsNullOrEmpty(value) && !value.StartsWith(Constants.XmlDocumentTag));
        }

        protected override void OnWriteHeaderContents(XmlDictionaryWriter xmlWriter, MessageVersion messageVersion)
        {
        }

        protected void SerializeHeader(XmlDictionaryWriter xmlWriter, Type tokenType, object headerValue)
        {
            using (StringWriter writerToken = new StringWriter())
            {
                XmlSerializer serializerToken = new XmlSerializer(tokenType);
                serializerToken.Serialize(writerToken, headerValue);

                string tokenValue = writerToken.ToString();

                // Without a valid cryptographer the serialized XML is sent unchanged.
                // DeserializeHeader recognises this case by the leading XML tag.
                if (tokenCryptographer.IsValid)
                {
                    tokenValue = tokenCryptographer.Encypt(tokenValue);
                }

                xmlWriter.WriteElementString(Name, Namespace, tokenValue);
                xmlWriter.Flush();
            }
        }

        public override string Name
        {
            get
            {
                return DefaultHeaderName;
            }
        }

        public override string Namespace
        {
            get
            {
                return DefaultNamespace;
            }
        }
    }
}
