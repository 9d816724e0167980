using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Graph;
using Microsoft.Kiota.Abstractions.Authentication;
using OutlookNewContacts;
using TaldaTor.Shared.Contacts;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The Connect workspace: its address book (010) and its sticky notes.
    /// </summary>
    public class ConnectWorkspaceTests
    {
        // P93, address book: the Outlook contacts come from the Graph client's answer (a local
        // handler stands in for the server): the default folder's contacts with their e-mails and
        // phones, then a folder of its own with its contacts; an empty folder is left out.
        [Fact]
        public async Task AddressBookListsTheGraphContactsByFolder()
        {
            var server = new GraphServer();
            server.Answers["/v1.0/me/contacts"] =
                "{\"value\":[{\"id\":\"c1\",\"displayName\":\"Ann Lee\",\"givenName\":\"Ann\",\"surname\":\"Lee\",\"parentFolderId\":\"f0\"," +
                "\"emailAddresses\":[{\"address\":\"ann@example.org\"}],\"homePhones\":[\"111\"],\"mobilePhone\":\"222\",\"businessPhones\":[]}]}";
            server.Answers["/v1.0/me/contactFolders"] = "{\"value\":[{\"id\":\"f1\",\"displayName\":\"Family\"},{\"id\":\"f2\",\"displayName\":\"Empty\"}]}";
            server.Answers["/v1.0/me/contactFolders/f1/contacts"] = "{\"value\":[{\"id\":\"c2\",\"displayName\":\"Bob Lee\",\"givenName\":\"Bob\",\"surname\":\"Lee\"}]}";
            server.Answers["/v1.0/me/contactFolders/f2/contacts"] = "{\"value\":[]}";
            var client = new GraphServiceClient(new HttpClient(server), new AnonymousAuthenticationProvider());

            var list = typeof(OutlookNewContactsService).GetMethod("ListContactsAsync", BindingFlags.NonPublic | BindingFlags.Static);
            var items = await (Task<List<IContactItem>>)list.Invoke(null, new object[] { client, null, 30 });

            Assert.Equal(new[] { "c1", "f0", "c2", "f1" }, items.Select(i => i.ProviderID));
            var ann = (IContact)items[0];
            Assert.Equal("Ann", ann.Name.GivenName);
            Assert.Equal(new[] { "ann@example.org" }, ann.EmailAddresses.Select(e => e.Address));
            Assert.Equal(new[] { "111", "222" }, ann.Phones);
            Assert.Null(ann.Photo);
            var family = (IContactGroup)items[3];
            Assert.Equal("Family", family.Name);
            Assert.Equal(new[] { "c2" }, family.GroupContacts.Select(c => c.ProviderID));
        }

        /// <summary>
        /// Answers Graph requests by path; a path it doesn't know (a contact's photo) is not found.
        /// </summary>
        class GraphServer : HttpMessageHandler
        {
            public readonly Dictionary<string, string> Answers = new Dictionary<string, string>();

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                var response = Answers.TryGetValue(request.RequestUri.AbsolutePath, out string json)
                    ? new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(json, Encoding.UTF8, "application/json") }
                    : new HttpResponseMessage(HttpStatusCode.NotFound) { Content = new StringContent("{\"error\":{\"code\":\"ErrorItemNotFound\"}}", Encoding.UTF8, "application/json") };
                return Task.FromResult(response);
            }
        }
    }
}
