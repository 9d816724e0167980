using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel.Channels;
using System.Text;
using System.Xml;
using FTM.Services;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// Message encryption the web service clients put around each call (050).
    /// </summary>
    public class ServicesTests
    {
        [DataContract(Namespace = "urn:test")]
        public class Payload
        {
            [DataMember] public string Text { get; set; }
        }

        [Fact]
        public void Message_body_survives_encrypt_and_decrypt()
        {
            var crypt = new MessageCryptographer(Encoding.UTF8.GetBytes("signature"));
            Message plain = Message.CreateMessage(MessageVersion.Soap11, "urn:act", new Payload { Text = "tree 42" });
            string original = plain.CreateBufferedCopy(int.MaxValue).CreateMessage().GetReaderAtBodyContents().ReadOuterXml();
            plain = Message.CreateMessage(MessageVersion.Soap11, "urn:act", new Payload { Text = "tree 42" });

            Message sent = crypt.Serialize(plain);
            // What goes over the wire: the body is ciphertext, read back from its XML.
            var sb = new StringBuilder();
            using (var w = XmlDictionaryWriter.CreateDictionaryWriter(XmlWriter.Create(sb)))
                sent.WriteMessage(w);
            Assert.DoesNotContain("tree 42", sb.ToString());
            Message received = Message.CreateMessage(XmlReader.Create(new StringReader(sb.ToString())), int.MaxValue, MessageVersion.Soap11);

            Message opened = crypt.Deserialize(received);
            Assert.Equal(original, opened.GetReaderAtBodyContents().ReadOuterXml());
        }

        [Fact]
        public void Cryptographer_without_signature_is_invalid_and_refuses()
        {
            var crypt = new MessageCryptographer(null);
            Assert.False(crypt.IsValid);
            Assert.Throws<InvalidCryptographerException>(() => crypt.Encrypt(new byte[] { 1 }));
        }
    }
}
