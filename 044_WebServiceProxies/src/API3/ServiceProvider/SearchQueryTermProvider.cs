/*
 * Turns a person into a JSON query-term search request and sends such a request to a REST service,
 * keeping the name-match expansion options in static lists shared by every instance.
 * BuildQueryTermsSearch turns the person's names, gender, birth, death and marriage events, and
 * the names of father, mother and spouse, into query terms. Each given-name and surname term takes
 * the current static expansion lists. The constructor stores a request JSON and reads the
 * Expansions of its first two query terms back into those lists, so creating an instance changes
 * what later BuildQueryTermsSearch calls emit. SendRequest then returns the response content, and
 * PrepareRequest supplies the stored JSON as the request data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;
using Newtonsoft.Json;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;
using static WebServiceProxies.API3.ServiceProvider.SearchQueryTermProvider;

namespace WebServiceProxies.API3.ServiceProvider
{
    public class SearchQueryTermProvider : RestServiceProvider
    {

        private readonly string _queryTermsRequestJson;
        /// <summary>
        /// These lists are static, so every instance shares them: each constructor call rewrites
        /// them and MakeFirstAndLastNamesQueryTerm reads them.
        /// </summary>
        private static List<string> _givenNameQueryExpansions;
        private static List<string> _surnameQueryExpansions;

        /// <summary>
        /// These are the only values a given-name list can hold, and their order here sets their
        /// order in the list.
        /// </summary>
        private static readonly string[] _nameQueryExpansionParterns = { "SoundsLike", "Similar", "Initials" };
        /// <summary>
        /// Surname counterpart of the given-name patterns; a surname list only ever holds values
        /// taken from this array.
        /// </summary>
        private static readonly string[] _surnameQueryExpansionParterns = { "SoundsLike", "Similar", "SoundDex" };

        public SearchQueryTermProvider(string queryTermsRequestJson) : base("Fenbera")
        {
            _queryTermsRequestJson = queryTermsRequestJson;

            // Runs during construction, so the shared lists change before any request is sent.
            UpdateQueryTermExpansions(queryTermsRequestJson);
        }

        static SearchQueryTermProvider()
        {
            SetInitialQueryTermsExapnsions();
        }

        private static void SetInitialQueryTermsExapnsions()
        {
            _givenNameQueryExpansions = new List<string>(_nameQueryExpansionParterns);
            // By default the surname list takes only the first two patterns, so SoundDex is left
            // out unless a request JSON names it.
            _surnameQueryExpansions = new List<string>() { _surnameQueryExpansionParterns[0], _surnameQueryExpansionParterns[1] };
        }

        #region IRestServiceProvider

        protected override void PrepareRequest(
            out IRestRequest restRequest,
            out IRestData restData)
        {
            // Credentials are refreshed each time a request is prepared, before the request and
            // data objects are built.
            UpdateSecurityCredentials();
            restRequest = new API3QueryTermRequest();
            restData = new BaseRestData(_queryTermsRequestJson);
        }

        private void UpdateQueryTermExpansions(string queryTermsRequestJson)
        {
            try
            {
                // QueryTerms[0] is read as the given name and [1] as the surname, matching the
                // order in which BuildQueryTermsSearch emits the searched person's name terms when
                // that person has a Name.
                var json = (dynamic)JsonConvert.DeserializeObject<object>(queryTermsRequestJson);
                var givenNameToken = json["QueryTerms"][0]["Expansions"];
                // Casting to object keeps the null test a plain reference comparison rather than a
                // dynamically bound one.
                string givenNameExpantions = (object)givenNameToken != null ? givenNameToken.ToString() : null;
                var surnameToken = json["QueryTerms"][1]["Expansions"];
                string surnameNameExpantions = (object)surnameToken != null ? surnameToken.ToString() : null;

                // A missing Expansions token leaves the list as the last call set it, not reset to
                // the defaults.
                if (givenNameExpantions != null)
                {
                    _givenNameQueryExpansions.Clear();
                    // Matching is a substring test on the token's text, and results follow the
                    // pattern array's order, not the JSON's: text naming Initials then SoundsLike
                    // yields SoundsLike, Initials. A present token that names no pattern leaves
                    // the list empty.
                    foreach (var v in _nameQueryExpansionParterns.Where(v => givenNameExpantions.Contains(v)))
                    {
                        _givenNameQueryExpansions.Add(v);
                    }
                }

                if (surnameNameExpantions != null)
                {
                    _surnameQueryExpansions.Clear();
                    foreach (var v in _surnameQueryExpansionParterns.Where(v => surnameNameExpantions.Contains(v)))
                    {
                        _surnameQueryExpansions.Add(v);
                    }
                }
            }
            catch
            {
                // Any failure, such as malformed JSON or fewer than two query terms, restores both
                // lists to their defaults.
                SetInitialQueryTermsExapnsions();
            }
        }
        #endregion IRestServiceProvider


        public string SendRequest()
        {
            // The login dialog is enabled before the call is made; a null response gives null
            // instead of content.
            FTMSecurity.EnableLoginDialog();
            var restResponse = GetResponse();
            if (restResponse == null)
            {
                return null;
            }

            return restResponse.Content;
        }

        private static void MakeFirstAndLastNamesQueryTerm(List<BaseQueryTerm> queryTerms, IPerson makeNamesFor, RelationshipQueryTerm.RelationshipEnum relationship, int groupId)
        {
            // Only the searched person's own names are marked required; the names of father,
            // mother and spouse are optional.
            bool required = relationship == RelationshipQueryTerm.RelationshipEnum.REL_SELF;
            // A person with no Name adds no name terms at all, while a null given or family name
            // still adds a term with an empty string.
            if (makeNamesFor.Name != null)
            {
                queryTerms.Add(new GivenNameQueryTerm(makeNamesFor.Name.GivenName ?? string.Empty)
                {
                    Relationship = relationship,
                    GroupId = groupId,
                    Required = required,
                    Expansions = _givenNameQueryExpansions,
                });
                queryTerms.Add(new SurnameQueryTerm(makeNamesFor.Name.FamilyName ?? string.Empty)
                {
                    Relationship = relationship,
                    GroupId = groupId,
                    Required = required,
                    Expansions = _surnameQueryExpansions,
                });
            }
        }

        private static List<BaseQueryTerm> MakeQueryTermsForPerson(IPerson searchPerson)
        {
            // Group IDs are fixed per relationship: self 0, father 1, mother 2, spouse 3. The
            // counter advances even when a relative is absent, so a spouse keeps group 3 with no
            // parents present.
            int group = 0;
            List<BaseQueryTerm> queryTerms = new List<BaseQueryTerm>();

            //First and Last Name
            MakeFirstAndLastNamesQueryTerm(queryTerms, searchPerson, RelationshipQueryTerm.RelationshipEnum.REL_SELF, group);

            //Gender
            if (!string.IsNullOrEmpty(searchPerson.Sex.ToString()))
            {
                queryTerms.Add(new GenderQueryTerm(searchPerson.Sex.ToString())
                {
                    Relationship = RelationshipQueryTerm.RelationshipEnum.REL_SELF
                });
            }

            //Birth
            if (searchPerson.Birth != null)
            {
                // Only the year of the date is sent, and a place is sent with adjacent places
                // included. A present event adds a term even when it has neither date nor place.
                QueryTermDate birthDate = null;
                if (searchPerson.Birth.Date != null)
                {
                    birthDate = new QueryTermDate
                    {
                        Year = searchPerson.Birth.Date.Year
                    };
                }
                QueryTermPlace birthPlace = null;
                if (searchPerson.Birth.Place != null)
                {
                    birthPlace = new QueryTermPlace
                    {
                        Place = ((IFormattableEx)searchPerson.Birth.Place.Name).ToString(),
                        IncludeAdjacencies = true
                    };
                }
                queryTerms.Add(new EventQueryTerm()
                {
                    Date = birthDate, Place = birthPlace, EventName = "birth",
                    Relationship = RelationshipQueryTerm.RelationshipEnum.REL_SELF
                });
            }

            //Death
            if (searchPerson.Death != null)
            {
                // Death follows the same pattern as birth, with year-only dates and places that
                // include adjacencies.
                QueryTermDate deathDate = null;
                if (searchPerson.Death.Date != null)
                {
                    deathDate = new QueryTermDate
                    {
                        Year = searchPerson.Death.Date.Year
                    };
                }
                QueryTermPlace deathPlace = null;
                if (searchPerson.Death.Place != null)
                {
                    deathPlace = new QueryTermPlace
                    {
                        Place = ((IFormattableEx)searchPerson.Death.Place.Name).ToString(),
                        IncludeAdjacencies = true
                    };
                }
                queryTerms.Add(new EventQueryTerm()
                {
                    Date = deathDate, Place = deathPlace, EventName = "death",
                    Relationship = RelationshipQueryTerm.RelationshipEnum.REL_SELF
                });
            }

            // Marriage
            if (searchPerson.Marriage != null)
            {
                // Marriage is also stored as a REL_SELF event, not under the spouse's group.
                QueryTermDate marriageDate = null;
                if (searchPerson.Marriage.Date != null)
                {
                    marriageDate = new QueryTermDate
                    {
                        Year = searchPerson.Marriage.Date.Year
                    };
                }
                QueryTermPlace marriagePlace = null;
                if (searchPerson.Marriage.Place != null)
                {
                    marriagePlace = new QueryTermPlace
                    {
                        Place = ((IFormattableEx)searchPerson.Marriage.Place.Name).ToString(),
                        IncludeAdjacencies = true
                    };
                }
                queryTerms.Add(new EventQueryTerm()
                {
                    Date = marriageDate, Place = marriagePlace, EventName = "marriage",
                    Relationship = RelationshipQueryTerm.RelationshipEnum.REL_SELF
                });
            }

            group++;
            //Father
            if (searchPerson.Father != null)
            {
                // The father's name terms share his group ID, so a given name and surname stay
                // paired.
                MakeFirstAndLastNamesQueryTerm(queryTerms, searchPerson.Father, RelationshipQueryTerm.RelationshipEnum.REL_FATHER, group);
            }

            group++;
            //Mother
            if (searchPerson.Mother != null)
            {
                MakeFirstAndLastNamesQueryTerm(queryTerms, searchPerson.Mother, RelationshipQueryTerm.RelationshipEnum.REL_MOTHER, group);
            }

            group++;
            //Spouse
            if (searchPerson.Spouse != null)
            {
                MakeFirstAndLastNamesQueryTerm(queryTerms, searchPerson.Spouse, RelationshipQueryTerm.RelationshipEnum.REL_SPOUSE, group);
            }
            group++;
            return queryTerms;
        }

        public static string BuildQueryTermsSearch(IPerson searchPerson)
        {
            API3QueryTermRequest queryTermRequest = new API3QueryTermRequest();

            // A null person still yields a request, carrying only the filter criteria and no query
            // terms.
            if (searchPerson != null)
            {
                var queryTerms = MakeQueryTermsForPerson(searchPerson);

                queryTermRequest.QueryTerms = queryTerms;
            }

            // The FilterCriteria below allow one to filter the results of the QueryTermRequest by Collection.
            // Currently, this must be hard-coded.

            queryTermRequest.FilterCriteria = new List<string>() { "1|Category|SET=HistoricalRecords", "1|Category|SET=FamilyTrees", "1|Category|SET=StoriesPublications", "1|Category|SET=PhotosMaps" };

            // This JSON is what the constructor expects to receive, both as the request body and
            // as the source of the expansion lists.
            return queryTermRequest.ToJson();
        }
    }
}
