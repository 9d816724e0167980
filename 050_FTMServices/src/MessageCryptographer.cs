/*
 * Encrypts and decrypts a whole message body with a token-derived key. Serialize takes the body's
 * outer XML as UTF-8, encrypts it and wraps the bytes in a SecureMessage that writes them as
 * BinHex. Deserialize reads that BinHex back, decrypts it and wraps the recovered XML text.
 */
using System.ServiceModel.Channels;

namespace FTM.Services
{
    public class MessageCryptographer : Cryptographer
    {
        public MessageCryptographer(byte[] token)
            : base(token)
        {
        }

        public Message Deserialize(Message message)
        {
            byte[] bodyValue = message.GetReaderAtBodyContents().ReadContentAsBinHex();
            return new SecureMessage(message, Decrypt(bodyValue));
        }

        public Message Serialize(Message message)
        {
            byte[] bodyValue = Cryptographer.GetBytes(message.GetReaderAtBodyContents().ReadOuterXml());
            return new SecureMessage(message, Encrypt(bodyValue));
        }
    }
}
