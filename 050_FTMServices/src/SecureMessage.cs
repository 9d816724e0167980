/*
 * A message that keeps the headers, properties and version of an existing message but replaces its
 * body. The new body is either raw bytes written as BinHex or XML text written as nodes.
 */
using System;
using System.IO;
using System.ServiceModel.Channels;
using System.Xml;

namespace FTM.Services
{
    public class SecureMessage : Message
    {
        private byte[] messageData;
        public string messageText;
        private Message originalMessage;

        public SecureMessage(Message message, string data)
        {
            originalMessage = message;
            messageText = data;
        }

        public SecureMessage(Message message, byte[] data)
        {
            originalMessage = message;
            messageData = data;
        }

        protected override void OnWriteBodyContents(XmlDictionaryWriter writer)
        {
            // Each constructor sets only one of the two fields. When the text is null or empty,
            // the body is written empty.
            if (messageData != null)
            {
                writer.WriteBinHex(messageData, 0, messageData.Length);
            }
            else if (!string.IsNullOrEmpty(messageText))
            {
                using (XmlReader readerContent = XmlReader.Create(new StringReader(messageText)))
                {
                    // The text must be well-formed XML with a single root. Malformed text throws
                    // XmlException here, at the time the message is written, not when it is
                    // constructed.
                    writer.WriteNode(readerContent, false);
                }
            }
        }

        public override MessageHeaders Headers
        {
            get
            {
                return originalMessage.Headers;
            }
        }

        public override MessageProperties Properties
        {
            get
            {
                return originalMessage.Properties;
            }
        }

        public override MessageVersion Version
        {
            get
            {
                return originalMessage.Version;
            }
        }
    }
}
