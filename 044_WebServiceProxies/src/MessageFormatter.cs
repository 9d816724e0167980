/*
 * WCF operation behavior that replaces each client operation's formatter with MessageFormatter.
 * The wrapper passes serialized requests, and replies before deserialization, through a
 * MessageCryptographer. Encryption is on unless the MessageEncryption app setting parses as false.
 * The cryptographer is static, so building any MessageFormatter or calling ChangeSignature
 * replaces it for every wrapped operation. Its IsValid flag decides whether messages are
 * transformed.
 */
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using FTM.Services;

namespace WebServiceProxies
{
    public class MessageFormatterBehavior : IOperationBehavior
    {
        private bool encrypt;

        public MessageFormatterBehavior()
        {
            // TryParse writes false when it fails, so a missing or unparsable setting is reset to
            // true here.
            if (! bool.TryParse(ConfigurationManager.AppSettings["MessageEncryption"], out encrypt))
            {
                encrypt = true;
            }
         }

        public void AddBindingParameters(OperationDescription description, BindingParameterCollection parameters)
        {
        }

        public void ApplyClientBehavior(OperationDescription description, ClientOperation operation)
        {
            var credentials = FTMSecurity.GetCredentials();
            // With encryption off, null is passed as the signature instead of the credentials'
            // signature.
            operation.Formatter = new MessageFormatter(operation.Formatter, encrypt ? credentials.Signature : null);
        }

        public void ApplyDispatchBehavior(OperationDescription description, DispatchOperation operation)
        {
        }

        public void Validate(OperationDescription description)
        {
        }
    }

    public class MessageFormatter : IClientMessageFormatter
    {
        IClientMessageFormatter messageFormatter;
        static MessageCryptographer messageCryptographer;

        public MessageFormatter(IClientMessageFormatter formatter, byte[] signature)
        {
            messageFormatter = formatter;
            // Replaces the shared cryptographer, which affects all existing formatters as well.
            messageCryptographer = new MessageCryptographer(signature);
        }

        public object DeserializeReply(Message message, object[] parameters)
        {
            if (messageCryptographer.IsValid)
            {
                // The reply is transformed before the inner formatter reads it. Requests go in the
                // reverse order, serialized first and transformed after.
                message = messageCryptographer.Deserialize(message);
            }
            return messageFormatter.DeserializeReply(message, parameters);
        }

        public Message SerializeRequest(MessageVersion version, object[] parameters)
        {
            var message = messageFormatter.SerializeRequest(version, parameters);
            
            if (messageCryptographer.IsValid)
            {
                message = messageCryptographer.Serialize(message);
            }
            return message;
        }

        public static void ChangeSignature(byte[] token)
        {
            messageCryptographer = new MessageCryptographer(token);
        }
    }


}
