using System;
using System.Threading.Tasks;
using FTM.Data.Kinship;
using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;
using FTM.UI.Common.Services;
using FTM.UI.TreeSharingModule;
using Microsoft.Practices.CompositeUI;
using Newtonsoft.Json.Linq;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using Xunit;
using Resources = FTM.UI.TreeSharingModule.Properties.Resources;

namespace FTM.Tests
{
    /// <summary>
    /// The invitation e-mail's salutation and signature as the Invitations tab's older composer
    /// (ComposeTabViewModel's InvitationContent) builds them from the kinship of sender and guest.
    /// </summary>
    public class ComposeInvitationTests
    {
        private class Relation : IKinship
        {
            private readonly string _text;
            public Relation(string role, string text) { Role = role; _text = text; }
            public object Ego => null;
            public object Other => null;
            public string Role { get; }
            public override string ToString() => _text;
        }

        // Kinship from the sender to the guest, and back.
        private class Kinships : IKinshipManager
        {
            private readonly PersonID _sender;
            private readonly IKinship _toGuest, _toSender;
            public Kinships(PersonID sender, IKinship toGuest, IKinship toSender) { _sender = sender; _toGuest = toGuest; _toSender = toSender; }
            public IKinship CalculateKinship(PersonID ego, PersonID other) => ego == _sender ? _toGuest : _toSender;
            public Task<IKinship> CalculateKinshipAsync(PersonID ego, PersonID other) => Task.FromResult(CalculateKinship(ego, other));
            // Not called by the composer.
            public IKinship[] CalculateKinships(PersonID ego, PersonID other) => throw new NotSupportedException();
            public object GetKinshipApex(IKinship kinship) => throw new NotSupportedException();
            public object GetKinshipPivot(IKinship kinship) => throw new NotSupportedException();
            public object GetCommonRelative(IKinship kinship) => throw new NotSupportedException();
            public IKinship[] GetKinshipPath(IKinship kinship, bool includeEgo) => throw new NotSupportedException();
            public IKinship[] GetKinshipSteps(IKinship kinship, bool includeEgo) => throw new NotSupportedException();
            public bool IsAncestor(IKinship kinship) => throw new NotSupportedException();
            public bool IsDescendant(IKinship kinship) => throw new NotSupportedException();
            public int GetCanonDegree(IKinship kinship) => throw new NotSupportedException();
            public int GetCivilDegree(IKinship kinship) => throw new NotSupportedException();
            public int CountGenerations(PersonID ego, bool includeDescendants, bool includeAncestors) => throw new NotSupportedException();
            public IKinship[] GetDescendants(PersonID ego) => throw new NotSupportedException();
            public IKinship[] GetAncestors(PersonID ego) => throw new NotSupportedException();
            public IChild AttachChild(IPerson child, IRelationship family) => throw new NotSupportedException();
            public IPerson DetachChild(IChild child, IRelationship family) => throw new NotSupportedException();
            public IPerson AttachSpouse(string role, IPerson spouse, IRelationship family) => throw new NotSupportedException();
            public IPerson DetachSpouse(string role, IRelationship family) => throw new NotSupportedException();
        }

        private static InvitationContent Compose(string toGuest, string toGuestText, string toSender, string toSenderText, string guestName = "Ann /Lee/")
        {
            var guest = new Person(new PersonData { ID = (PersonID)1, Name = new PersonName(guestName), Sex = Sex.Female });
            var sender = new Person(new PersonData { ID = (PersonID)2, Name = new PersonName("Tom /Lee/"), Sex = Sex.Male });
            var content = new InvitationContent();
            content.Update(new PersonViewModel(guest) { PersonName = guestName.Replace("/", "") }, sender,
                new Kinships(sender.ID, new Relation(toGuest, toGuestText), new Relation(toSender, toSenderText)), "Owner");
            return content;
        }

        [Fact]
        public void SalutationGreetsAnUncleOrCousinWithNameAndAGrandparentByRoleAlone()
        {
            // The guest is the sender's cousin: "Cousin Ann"; the sender signs as her uncle.
            var cousin = Compose("PGC", "first cousin once removed", "PPG", "great-uncle");
            Assert.Equal(string.Format(Resources.InvitationEmail_SalutationRelationFormat, "Cousin", "Ann"), cousin.Salutation);
            Assert.Equal(string.Format(Resources.InvitationEmail_SignatureRelationFormat, "Tom Lee", "Great-uncle"), cousin.Signature);

            // The guest is the sender's great-grandmother: greeted by the role alone.
            var grandmother = Compose("PPP", "great-grandmother", "CCC", "great-grandson");
            Assert.Equal(string.Format(Resources.InvitationEmail_SalutationFormat, "Grandmother"), grandmother.Salutation);
        }

        [Fact]
        public void ReducerKeepsOnlyRolesAnEmailGreetsWith()
        {
            Assert.Equal("grandfather", KinshipRoleReducerForEmails.ReduceKinshipString("2nd great-grandfather", out bool only));
            Assert.True(only);
            Assert.Equal("father", KinshipRoleReducerForEmails.ReduceKinshipString("Father", out only));
            Assert.True(only);
            Assert.Equal("aunt", KinshipRoleReducerForEmails.ReduceKinshipString("grand-aunt", out only));
            Assert.False(only);
            Assert.Equal("cousin", KinshipRoleReducerForEmails.ReduceKinshipString("second cousin twice removed", out only));
            // A chain through other people, or a relative greeted by name, gives no role.
            Assert.Null(KinshipRoleReducerForEmails.ReduceKinshipString("father's brother's wife", out only));
            Assert.Null(KinshipRoleReducerForEmails.ReduceKinshipString("brother", out only));
        }

        [Fact]
        public void WithoutAUsableKinshipTheGuestIsGreetedByFirstName()
        {
            var brother = Compose("G", "brother", "G", "sister");
            Assert.Equal(string.Format(Resources.InvitationEmail_SalutationFormat, "Ann"), brother.Salutation);
            var noName = Compose("I", "I", "I", "I", "");
            Assert.Equal(Resources.InvitationEmail_SalutationString, noName.Salutation);
        }

        // Compose: the compose dialog opened with no guest chosen gives the compose page the
        // sender's data alone, with no guest name.
        [Fact]
        public void ComposeDialogWithoutAGuestGivesTheSendersDataAlone()
        {
            // The service locations as the program sets them at start (none known).
            var keptLocations = TaldaTor.Shared.LocationConfiguration.LocationProvider.Current;
            TaldaTor.Shared.LocationConfiguration.LocationProvider.Current = new FTM.Shared.LocationConfiguration.LocationProviders.JsonLocationProvider(
                () => new[] { new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes("{\"version\":\"1\"}")) });
            try
            {
                var root = new WorkItem();
                root.Services.Add<ITreeVaultSharingBaseService>(new TreeVaultSharingService(root));
                var dialog = new ComposeDialogViewModel(root);

                var data = JObject.Parse(dialog.getComposeData());

                Assert.Equal(JTokenType.Null, data["guestGivenName"].Type);
                Assert.Equal(JTokenType.Null, data["guestFamilyName"].Type);
                dialog.Dispose();
            }
            finally
            {
                TaldaTor.Shared.LocationConfiguration.LocationProvider.Current = keptLocations;
            }
        }
    }
}
