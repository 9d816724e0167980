using System.Collections.Generic;
using Gx.Conclusion;
using Gx.Types;
using TaldaTor.Shared.Interfaces;
using WebServiceProxies.API3.Exception;
using WebServiceProxies.FamilySearch;
using WebServiceProxies.FamilySearch.Helpers;
using Xunit;
using Fb = Fenbera.PersonModel;

namespace FTM.Tests
{
    public class WebClientsTests
    {
        static Fact FsFact(FactType type, string date, string place)
        {
            return FamilySearchHelper.CreateFamilySearchFact(new Fact { KnownType = type }.Type, date, place);
        }

        // P91: a FamilySearch person's name, gender and facts become the tree's name, sex and fact
        // data (type, parsed date, place) through the download's helper.
        [Fact]
        public void FamilySearchPersonBecomesTheTreesPerson()
        {
            var nameForm = new NameForm
            {
                FullText = "Mary Ann Smith",
                Parts = new List<NamePart>
                {
                    new NamePart { Type = "http://gedcomx.org/Given", Value = "Mary Ann" },
                    new NamePart { Type = "http://gedcomx.org/Surname", Value = "Smith" },
                },
            };
            var name = FamilySearchHelper.GetPersonNameFromFSPersonNameForm(nameForm);
            Assert.Equal("Mary Ann", name.GivenName);
            Assert.Equal("Smith", name.FamilyName);

            var gender = new Gender { KnownType = GenderType.Female };
            Assert.Equal(Sex.Female, FamilySearchHelper.GetFTMSexFromFsGenderType(gender.KnownType));

            var birth = FamilySearchHelper.GetFactDataFromFSFact(FsFact(FactType.Birth, "3 Mar 1850", "Boston, Massachusetts"));
            Assert.Equal((FactTypeID)FactTypeID.Birth, birth.Type.ID);
            Assert.Equal(1850, birth.Date.Year);
            Assert.Contains("Boston", birth.Place.ToString());

            // The tree's fact type goes back out as the same FamilySearch type.
            Assert.Equal("http://gedcomx.org/Birth", FamilySearchHelper.GetFsFactTypeFromFTMFactType(birth.Type.ID));
        }

        // A death with neither date nor place is dropped; a type FamilySearch lets users name
        // ("data:,<label>") becomes a custom fact type under that label.
        [Fact]
        public void EmptyDeathIsDroppedAndAUserTypeKeepsItsLabel()
        {
            Assert.Null(FamilySearchHelper.GetFactDataFromFSFact(FsFact(FactType.Death, null, null)));

            var own = new Fact().SetType("data:,Family%20Reunion").SetDate(new DateInfo { Original = "1901" });
            var data = FamilySearchHelper.GetFactDataFromFSFact(own);
            Assert.Equal("Family Reunion", data.Type.Label);
            Assert.True((data.Type.Info & FactTypeInfo.Custom) != 0);
            Assert.True((data.Type.Info & FactTypeInfo.Date) != 0);
            Assert.False(FamilySearchHelper.IsNonameFSFactType(own));
            Assert.True(FamilySearchHelper.IsNonameFSFactType(new Fact().SetType("data:,")));
        }

        // P91 sign-in: without a browser sign-in that hands back a code, the token request gets
        // nothing, so the sign-in is refused and nobody is signed in.
        [Fact]
        public void FamilySearchSignInIsRefused()
        {
            Assert.Throws<API3AuthorizationTokenException>(() => FamilySearchSecurity.SetCredentials("someone", "secret"));
            Assert.False(FamilySearchSecurity.IsLoggedIn);
        }
    
        // P91 sign-in through the FamilySearch client the LDS views use: with no saved
        // credentials it asks for them; a user who cancels is not signed in and the failure is kept.
        [Fact]
        public void FamilySearchClientSignInEndsWhenTheUserCancels()
        {
            var service = new FamilySearchService(null, null);
            int asked = 0;
            service.NeedCredentials += (s, e) => { asked++; e.Data.Cancelled = true; };

            Assert.False(service.Login());
            Assert.Equal(1, asked);
            Assert.False(service.IsLoggedIn);
            Assert.True(service.AuthenticationFailed);
            Assert.Null(service.GetCurrentUserAsync(System.Threading.CancellationToken.None).Result);
        }

        // Matching a person on FamilySearch needs a name, a gender and two of: a dated birth or
        // christening, a named mother, father, spouse or child; adding one needs only one event.
        [Fact]
        public void FamilySearchMatchNeedsTwoClues()
        {
            var service = new FamilySearchService(null, null);
            var person = new Fb.Person();
            person.Names.Add(new Fb.Name { Given = "Mary" });
            person.Genders.Add(new Fb.Gender());
            person.Events.Add(new Fb.Event { Type = Fb.EventType.Birth, Date = "1850" });

            Assert.True(service.IsSufficientDataForAdd(person));
            Assert.False(service.IsSufficientDataForSearch(person, new Fb.Container()));

            person.Events.Add(new Fb.Event { Type = Fb.EventType.Christening, Place = "Boston" });
            Assert.True(service.IsSufficientDataForSearch(person, new Fb.Container()));
        }
    
        // The sync-log sender (the manual sync report's upload): opening a log at an unreachable
        // log service fails, and without a log id nothing is uploaded.
        [Fact]
        public void SyncLogSenderSendsNothingWhenTheLogServiceIsUnreachable()
        {
            var sender = WebServiceProxies.FTMSMKLogger.JALTALORSyncManualLogSenderProvider.Instance;
            Assert.ThrowsAny<System.Exception>(() => sender.CreateLog("a@b.example", "Ann", "Lee", "sync failed", "24.0", "en-US"));

            var file = System.IO.Path.GetTempFileName();
            try
            {
                Assert.Equal(string.Empty, sender.UploadSyncLog(string.Empty, file, System.Threading.CancellationToken.None, p => { }));
            }
            finally { System.IO.File.Delete(file); }
        }
    }
}
