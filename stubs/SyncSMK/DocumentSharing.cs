// Stands in for the cloud-sync client's document-sharing API (inviting guests to an online
// tree), a web service that can't be had: every call fails as an unreachable server does.
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Sync.SMK.SydeNor.Client;
using Sync.SMK.SydeNor.Model;

namespace Sync.SMK.SydeNor.Model
{
    /// <summary>
    /// An invitation to one guest: the address, the guest's name, the subject, the mail body
    /// (Base64 of its UTF-8 bytes) and the signature.
    /// </summary>
    public class PersonalizedInvitation
    {
        public PersonalizedInvitation(string email, string guestName, string title, string template, string signature)
        {
            Email = email;
            GuestName = guestName;
            Title = title;
            Template = template;
            Signature = signature;
        }

        public string Email { get; }
        public string GuestName { get; }
        public string Title { get; }
        public string Template { get; }
        public string Signature { get; }
    }

    /// <summary>
    /// The sharing mail template: the mail body as Base64 of its UTF-8 bytes.
    /// </summary>
    public class MailTemplateInformation
    {
        public string Template { get; set; }
    }
}

namespace Sync.SMK.SydeNor.Api
{
    public class DocumentSharingApi
    {
        public DocumentSharingApi(HttpConfiguration configuration)
        {
        }

        public Task SendInvitationAsync(string syncId, PersonalizedInvitation invitation, CancellationToken cancellationToken)
        {
            throw new HttpRequestException("The tree-sharing service can't be reached.");
        }

        public Task<MailTemplateInformation> GetSharingMailTemplateAsync(CancellationToken cancellationToken)
        {
            throw new HttpRequestException("The tree-sharing service can't be reached.");
        }

        public Task RemoveViewersAsync(string syncId, string[] emails, CancellationToken cancellationToken)
        {
            throw new HttpRequestException("The tree-sharing service can't be reached.");
        }
    }
}
