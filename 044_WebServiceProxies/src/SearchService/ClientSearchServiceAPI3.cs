/*
 * Client-side search service that lists search providers, builds the page location for each
 * provider's search, forwards JSON and typed requests to one-use provider objects, and turns a
 * fetched person record into the RecordType model. FetchRecord drives the main path: it requests
 * the record, deserializes it, may send a second request to fill in family members that came back
 * without names, and then hands the merged response to ConvertPersonResponse. Dates and years are
 * parsed and translated only when SetTranslator has supplied a translator that is still alive,
 * because it is held through a weak reference. Page files come from the shared SearchHTMLCreator
 * instance, whose search folder the constructor cleans. Most other members are thin wrappers that
 * build one provider per call and return what its SendRequest or FetchMedia gives back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ServiceModel;
using FTM.Services;
using Sync.BRATAVO.Model;
using System.Net.Http;
using System.ServiceModel.Description;
using Microsoft.Practices.SmartClient.Library.Commands;

using MatchPersonResponse = Sync.BRATAVO.RestResponse;
using RoleType = FTM.Services.RoleType;

using FTM.Shared;
using TaldaTor.Shared.LocationConfiguration;
using Sync.BRATAVO;
using TaldaTor.Shared.Translators;
using WebServiceProxies.API3.ServiceProvider;
using Newtonsoft.Json;
using WebServiceProxies.SolreRio.ServiceProvider;
using Sync.BRATAVO.JSON;
using System.Runtime.InteropServices;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Utility;
using System.Windows.Forms;
using Gedcomx.Model;

namespace WebServiceProxies.SearchService
{
    using Constants = FTM.Services.Constants;

    /// <summary>
    /// The FenberaSearchService and SolreRioService properties both return this same object, so
    /// every interface view shares one translator reference.
    /// </summary>
    public class ClientSearchServiceAPI3 : ClientService, ISearchService, ISupportsTimeout, IFenberaSearchService, ISolreRioSearchService
    {
        #region Labels

        /// <summary>
        /// Set by SetTranslator and held weakly, so it does not keep the translator alive. Every
        /// use checks IsAlive and the target type first. When that check fails, years and fact
        /// dates are left empty and no error is raised.
        /// </summary>
        private WeakReference _translatorRef = null;

        /// <summary>
        /// The Fenbera label follows the search priority setting; the Google and Yahoo labels
        /// follow the UI language instead. Any code not listed keeps the .com label.
        /// </summary>
        private string GetLocalizedFenberaLabel()
        {
            int languageCode = Utils.GetSearchPriorityID();
            string result = "Fenbera.com";

            // The cases are Windows locale identifiers. Any other value, such as the English 1033
            // used elsewhere in this class, falls through to the default.
            switch (languageCode)
            {
                case 3081: // Australia
                    result = "Fenbera.com.au";
                    break;
                case 2057: // United Kingdom
                    result = "Fenbera.co.uk";
                    break;
                case 4105: // Canada
                    result = "Fenbera.ca";
                    break;
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Keyed on the application UI language rather than the search priority, so it can point to
        /// a different country than the Fenbera label. The Australian case drops the domain
        /// entirely.
        /// </summary>
        private string GetLocalizedGoogleLabel()
        {
            int languageCode = Utils.GetApplicationUILanguageCode();
            string result = "Google.com";

            switch (languageCode)
            {
                case 3081: // Australia
                    result = "Google"; //Google.com.au is a bit weird and also seems to redirect to Google.com
                    break;
                case 2057: // United Kingdom
                    result = "Google.co.uk";
                    break;
                case 4105: // Canada
                    result = "Google.ca";
                    break;
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Uses the same LCID switch as the Google label. The Australian case gives a brand name
        /// rather than a domain.
        /// </summary>
        private string GetLocalizedYahooLabel()
        {
            int languageCode = Utils.GetApplicationUILanguageCode();
            string result = "Yahoo.com";

            switch (languageCode)
            {
                case 3081: // Australia
                    result = "Yahoo!7"; //Yahoo.com.au is a bit weird and also seems to redirect to Yahoo.com
                    break;
                case 2057: // United Kingdom
                    result = "Yahoo.co.uk";
                    break;
                case 4105: // Canada
                    result = "Yahoo.ca";
                    break;
                default:
                    break;
            }

            return result;
        }

        #endregion

        #region ISearchService

        /// <summary>
        /// Builds a fresh array on every call, so the localized labels follow the language settings
        /// at call time. The six entries come in a fixed order: Fenbera, FamilySearch and Rootsweb
        /// as person searches, then Google, Yahoo and Bing as web searches. FindAGrave, JewishGen
        /// and MyHeritage, which GetTemplate also serves, are not listed here.
        /// </summary>
        public SearchProviderType[] GetProviders()
        {
            var list = new List<SearchProviderType>();

            // One variable is reused, but each entry gets a new SearchProviderType before its
            // fields are set, so entries already added to the list are not overwritten.
            SearchProviderType provider = new SearchProviderType();

            provider.Name = "Fenbera Search";
            provider.Label = this.GetLocalizedFenberaLabel();
            provider.Type = SearchProviderTypeType.Person;
            // The ID is the SearchProviderID cast to int. GetTemplate casts it back, so these
            // values must stay in step with that enum.
            provider.ID = (int)SearchProviderID.FenberaSearch;

            list.Add(provider);

            provider = new SearchProviderType();
            provider.Name = "FamilySearch Search";
            provider.Label = "FamilySearch.org";
            provider.Type = SearchProviderTypeType.Person;
            provider.ID = (int)SearchProviderID.FamilySearchSearch;

            list.Add(provider);

            provider = new SearchProviderType();
            provider.Name = "Rootsweb Search";
            provider.Label = "Rootsweb.com";
            provider.Type = SearchProviderTypeType.Person;
            provider.ID = (int)SearchProviderID.RotsWebSearch;

            list.Add(provider);

            provider = new SearchProviderType();
            provider.Name = "Google search";
            provider.Label = this.GetLocalizedGoogleLabel();
            provider.Type = SearchProviderTypeType.Web;
            provider.ID = (int)SearchProviderID.GoogleSearch;

            list.Add(provider);

            provider = new SearchProviderType();
            provider.Name = "Yahoo search";
            provider.Label = this.GetLocalizedYahooLabel();
            provider.Type = SearchProviderTypeType.Web;
            provider.ID = (int)SearchProviderID.YahooSearch;

            list.Add(provider);

            provider = new SearchProviderType();
            provider.Name = "Bing search";
            provider.Label = "Bing.com";
            provider.Type = SearchProviderTypeType.Web;
            provider.ID = (int)SearchProviderID.BingSearch;

            list.Add(provider);

            return list.ToArray();
        }

        /// <summary>
        /// Fenbera and FamilySearch get the bare local page. Bing, Google, RootsWeb and Yahoo get
        /// the local page with name and years in the query. The remaining listed sites get their
        /// configured URL.
        /// </summary>
        public SearchTemplateType GetTemplate(int providerId, SearchCriteriaType criteria)
        {
            string location = String.Empty;

            // An int with no matching enum member still reaches the default case and gets an empty
            // template.
            switch ((SearchProviderID)providerId)
            {
                case SearchProviderID.FenberaSearch:
                    location = SearchHTMLCreator.Instance.MakeHTMLPage((SearchProviderID)providerId);
                    return new SearchTemplateType { Location = location };

                case SearchProviderID.BingSearch:
                    string firstnameB = "";
                    string lastnameB = "";
                    string dateOfBirthB = "";
                    string dateOfDeathB = "";
                    int languageB = Constants.English_1033; // Search templates always are use English as a default; do not send the application UI language
                    // GetItemsFromCriteria assigns every out value, first to empty strings and
                    // English, then from the first person in the criteria. With no named person,
                    // all four query values stay empty.
                    GetItemsFromCriteria(criteria, out lastnameB, out firstnameB, out dateOfBirthB, out dateOfDeathB, out languageB);
                    string filePathUrlB = SearchHTMLCreator.Instance.MakeHTMLPage((SearchProviderID)providerId);
                    // Example: last name Smith, given name John, birth year 1850 and no death fact
                    // give the query ?gsln=Smith&gsfn=John&gsby=1850&gsdy= after the generated
                    // page path.
                    string templateUrlB = String.Format("file:///{0}?gsln={1}&gsfn={2}&gsby={3}&gsdy={4}", filePathUrlB, lastnameB, firstnameB, dateOfBirthB, dateOfDeathB);

                    return new SearchTemplateType { Location = templateUrlB };

                case SearchProviderID.GoogleSearch:
                    string firstnameG = "";
                    string lastnameG = "";
                    string dateOfBirthG = "";
                    string dateOfDeathG = "";
                    int languageG = Constants.English_1033; // Search templates always are use English as a default; do not send the application UI language
                    // Same flow as Bing. Only the provider ID passed to MakeHTMLPage differs, so
                    // each web search gets its own page with the same query keys.
                    GetItemsFromCriteria(criteria, out lastnameG, out firstnameG, out dateOfBirthG, out dateOfDeathG, out languageG);
                    string filePathUrlG = SearchHTMLCreator.Instance.MakeHTMLPage((SearchProviderID)providerId);
                    string templateUrlG = String.Format("file:///{0}?gsln={1}&gsfn={2}&gsby={3}&gsdy={4}", filePathUrlG, lastnameG, firstnameG, dateOfBirthG, dateOfDeathG);

                    return new SearchTemplateType { Location = templateUrlG };

                case SearchProviderID.FamilySearchSearch:
                    // C# switch sections share one scope, so this assigns the string declared in
                    // the Bing section. FamilySearch ignores the criteria and gets the bare page
                    // path.
                    filePathUrlB = SearchHTMLCreator.Instance.MakeHTMLPage((SearchProviderID)providerId);

                    return new SearchTemplateType { Location = filePathUrlB };

                case SearchProviderID.RotsWebSearch:
                    string firstnameR = "";
                    string lastnameR = "";
                    string dateOfBirthR = "";
                    string dateOfDeathR = "";
                    int languageR = Constants.English_1033; // Search templates always are use English as a default; do not send the application UI language
                    // The out arguments are passed in swapped order, so firstnameR receives the
                    // last name. The Format call below swaps them back, so gsln still carries the
                    // last name, as in the Bing and Google cases.
                    GetItemsFromCriteria(criteria, out firstnameR, out lastnameR, out dateOfBirthR, out dateOfDeathR, out languageR);
                    string filePathUrlR = SearchHTMLCreator.Instance.MakeHTMLPage((SearchProviderID)providerId);
                    string templateUrlR = String.Format("file:///{0}?gsln={1}&gsfn={2}&gsby={3}&gsdy={4}", filePathUrlR, firstnameR, lastnameR, dateOfBirthR, dateOfDeathR);

                    return new SearchTemplateType { Location = templateUrlR };

                case SearchProviderID.YahooSearch:
                    string firstnameY = "";
                    string lastnameY = "";
                    string dateOfBirthY = "";
                    string dateOfDeathY = "";
                    int languageY = Constants.English_1033; // Search templates always are use English as a default; do not send the application UI language
                    // The same swapped order as RootsWeb, so the final query matches the Bing one.
                    GetItemsFromCriteria(criteria, out firstnameY, out lastnameY, out dateOfBirthY, out dateOfDeathY, out languageY);
                    string filePathUrlY = SearchHTMLCreator.Instance.MakeHTMLPage((SearchProviderID)providerId);
                    string templateUrlY = String.Format("file:///{0}?gsln={1}&gsfn={2}&gsby={3}&gsdy={4}", filePathUrlY, firstnameY, lastnameY, dateOfBirthY, dateOfDeathY);

                    return new SearchTemplateType { Location = templateUrlY };

                case SearchProviderID.FindAGraveSearch:

                    // Uses the configured provider URL as it is. The criteria play no part, and no
                    // local page is generated.
                    return new SearchTemplateType { Location = LocationProvider.Current.FindAGraveSearchProviderURL.AbsoluteUri };

                case SearchProviderID.JewishGenSearch:

                    return new SearchTemplateType { Location = LocationProvider.Current.JewishGenSearchProviderURL.AbsoluteUri };

                case SearchProviderID.MyHeritageSearch:

                    return new SearchTemplateType { Location = LocationProvider.Current.MyHeritageSearchProviderURL.AbsoluteUri };

                // Any other ID, including SolreRioSearch, Dashboard and MapInPlaceMode, gets a
                // template with no Location.
                default:
                    return new SearchTemplateType();
            }
        }

        /// <summary>
        /// Takes the query values from the first person in the criteria only, and returns true when
        /// that person has a Name object. Birth and death values are years only. They are filled
        /// only while the weak translator reference is alive; without it both stay empty even when
        /// the facts carry dates. lcid always comes back as English 1033.
        /// </summary>
        private bool GetItemsFromCriteria(SearchCriteriaType criteria, out string lastName, out string firstName, out string dateBirth, out string dateDeath, out int lcid)
        {
            lastName = "";
            firstName = "";
            dateBirth = "";
            dateDeath = "";
            lcid = Constants.English_1033;

            // A null criteria or a null People array makes the ?. chain null, and null > 0 is
            // false. The method then returns false with empty outputs.
            if (criteria?.People?.Length > 0 && criteria.People[0].Name != null)
            {
                // GivenName and LastName are copied as they are, so they can be null despite the
                // empty-string defaults.
                firstName = criteria.People[0].Name.GivenName;
                lastName = criteria.People[0].Name.LastName;
         
                if (criteria.People[0].Facts?.Length > 0)
                {
                    foreach (var fact in criteria.People[0].Facts)
                    {
                        // Reset for each fact, so a fact that has no translated date or no year
                        // cannot inherit the previous fact's year.
                        string displayValue = String.Empty;

                        // only Year is needed, do not load drop down list for search results
                        if(this._translatorRef != null && this._translatorRef.IsAlive && this._translatorRef.Target is IEntityTranslatorService)
                        {
                            // Each fact is translated into the shared Fact model only to read its
                            // Date.Year.
                            var translatedFact = (this._translatorRef.Target as IEntityTranslatorService).Translate<TaldaTor.Shared.Data.Fact>(fact);
                            if (translatedFact.Date != null)
                            {
                                    displayValue = translatedFact.Date.Year != null ? translatedFact.Date.Year.ToString() : String.Empty;
                            }
                        }

                        // When several birth or death facts carry years, the last one in the list
                        // wins. For example, births dated 1850 and then 1852 give dateBirth 1852.
                        // A fact with a blank year never clears an earlier value.
                        if (fact.Type.Name == FactTypeTypeName.BIRT && !String.IsNullOrWhiteSpace(displayValue))
                        {
                            dateBirth = displayValue;
                        }
                        else if (fact.Type.Name == FactTypeTypeName.DEAT && !String.IsNullOrWhiteSpace(displayValue))
                        {
                            dateDeath = displayValue;
                        }
                    }  //end foreach
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Pairs a citation reference with a person PID. ConvertPersonResponse always passes
        /// result.Focus as the reference.
        /// </summary>
        private EvidenceType MakeEvidenceType(string amtID, string personID)
        {
            return new EvidenceType {
                            CitationReference = amtID,
                            PID = personID
                        };
          
        }

        /// <summary>
        /// This and the similar request wrappers below each build a one-use provider from their
        /// argument and return its SendRequest result unchanged. No state is kept between calls.
        /// </summary>
        public string GetQueryTermsResponse(string jsonQueryTerms)
        {
            var provider = new SearchQueryTermProvider(jsonQueryTerms);
            return provider.SendRequest();
        }
        public object GetCategoryInfoResponse(string jsonRequest)
        {
            var provider = new GetCategoryInfoProvider(jsonRequest);
            return provider.SendRequest();
        }
     
        /// <summary>
        /// Returns the raw JSON, the deserialized response after family members have been filled
        /// in, the converted record, and the moniker passed in. The JSON string is from the first
        /// request only, so it lacks the names, events and genders merged in from the second
        /// request.
        /// </summary>
        public Tuple<string, GetPersonResponse, RecordType, string> FetchRecord(string moniker)
        {
            string responseJson = new SearchGetPersonProvider(moniker).SendRequest();

            GetPersonResponse getPersonResponse = null;
            // A null reply leaves getPersonResponse null. ConvertPersonResponse then builds the
            // data-unavailable record.
            if (responseJson != null)
            {
                 getPersonResponse = JsonConvert.DeserializeObject<GetPersonResponse>(responseJson);
            }
            RecordType result = null;
            if (getPersonResponse?.Container?.Persons?.Count > 0)
            {
                // get Name event type from family
                Gid focusGid = new Gid(moniker);
                // The moniker is parsed as a Gid to get its identifier, collection and group
                // parts. The identifier marks the focus person, who is skipped in the loop below.
                string dmID = GidHelper.GetIdentifier(focusGid);
                string treeID = GidHelper.GetCollection(focusGid);
                string fgID = GidHelper.GetGroup(focusGid);
                // Runs only for collection "1030" with a non-empty group. Responses for other
                // collections are converted as they came.
                if ((!string.IsNullOrEmpty(fgID)) && treeID?.Equals("1030") == true)
                {
                    var familyMembers = new List<Gid>();
                    var familyPersons = new Dictionary<Gid, Person>();
                    foreach (var person in getPersonResponse.Container.Persons)
                    {
                        var pgid = GidHelper.GetIdentifier(person.Gid);
                        if (pgid == dmID)
                            continue;
                        // A family member qualifies when its identifier starts with '-' and its
                        // Names list is present but empty. A null Names list fails the test, since
                        // null == 0 is false. Each qualifying member gets a Gid rebuilt from its
                        // identifier, collection 1030 and the moniker's group. Its Person object
                        // is remembered under its original Gid for the merge.
                        if (pgid?.Length > 0 && pgid.First() == '-' && person.Names?.Count==0)
                        {
                            familyMembers.Add(GidHelper.GenerateGID(pgid, "1030", fgID));
                            familyPersons[person.Gid] = person;
                        }
                    }
                    if (familyMembers.Count > 0)
                    {
                        // One extra request covers all qualifying members at once. It is skipped
                        // when none qualify.
                        var getFamilyPersonJson = new SearchGetPersonProvider(moniker, familyMembers).SendRequest();
                        GetPersonResponse getFamilyPersonResponse = null;
                        if (getFamilyPersonJson != null)
                        {
                            getFamilyPersonResponse = JsonConvert.DeserializeObject<GetPersonResponse>(getFamilyPersonJson);
                            if (getFamilyPersonResponse?.Container?.Persons?.Count > 0)
                            {
                                foreach (var person in getFamilyPersonResponse.Container.Persons)
                                {
                                    // Persons are matched back by Gid, so only those returned
                                    // under the same Gid as in the first response are merged.
                                    if (familyPersons.ContainsKey(person?.Gid))
                                    {
                                        var fPerson = familyPersons[person?.Gid];
                                        if (fPerson != null)
                                        {
                                            // The returned names, events and genders replace the
                                            // empty ones on the original Person object in place.
                                            // The first response therefore carries them into
                                            // ConvertPersonResponse and into the returned tuple.
                                            fPerson.Names = person.Names;
                                            fPerson.Events = person.Events;
                                            fPerson.Genders = person.Genders;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Called even when getPersonResponse is null.
            result = ConvertPersonResponse(moniker, getPersonResponse);
            return Tuple.Create(responseJson, getPersonResponse, result, moniker);
        }

        

        public string GetHitCountResponse(string queryTerms)
        {
            var provider = new GetHitCountProvider(queryTerms);
            return provider.SendRequest();
        }

        public string GeCollectionProviderResponse(string request)
        {
            var provider = new GetCollectionProviderProvider(request);
            return provider.SendRequest();
        }


        /// <summary>
        /// The three media methods build a provider from the media and collection IDs and return
        /// the Uri its FetchMedia yields. They differ only in the provider type.
        /// </summary>
        public Uri FetchImage(string mediaId, string collectionId)
        {
            var provider = new GetImageProvider(mediaId, collectionId);
            return provider.FetchMedia();
        }

        public Uri FetchImageThumbnail(string mediaId, string collectionId)
        {
            var provider = new GetImageThumbnailProvider(mediaId, collectionId);
            return provider.FetchMedia();
        }

        public Uri FetchMedia(string mediaId, string collectionId)
        {
            var provider = new GetMediaProvider(mediaId, collectionId);
            return provider.FetchMedia();
        }


        /// <summary>
        /// Builds a RecordType from a person response that can take three shapes. A null response
        /// or container gives an empty record whose View is the data-unavailable page. A container
        /// with no Persons list gives a record with only media and citations, and the method
        /// returns early. Otherwise every person becomes a PersonType with name, sex and event
        /// facts, and the focus person also gets citation, source, repository and clan data. Media
        /// gathered along the way are keyed by ID in one dictionary, so an image referenced twice
        /// appears once.
        /// </summary>
        public RecordType ConvertPersonResponse(string moniker, GetPersonResponse response)
        {
            RecordType result = null;

            if (response != null && response.Container != null)
            {

                result = new RecordType();

                // The record ID is the moniker exactly as given.
                result.ID = moniker;

                var mediaDict = new Dictionary<string, MediaType>();
                string dmID = null;
                string treeID = null;
                // Splitting on ':' always gives at least one element. For example, "a:b:c" gives
                // treeID "b" and dmID "c"; "a:b" gives treeID "b" and leaves dmID null. A moniker
                // with four or more parts also leaves dmID null.
                string[] monikerComponents = moniker.Split(':');
                if (monikerComponents != null && monikerComponents.Length > 1) // persona and tree
                {
                    treeID = monikerComponents[1];
                }
                if (monikerComponents != null && monikerComponents.Length == 3) // dmID, tree and persona
                {
                    dmID = monikerComponents[2];
                }

                // PID:
                // API 2 (Record API): collectionId:amtId:amtCatalogEntryNumber:itemNumber (eACP cliced record enter via magnifer); or 
                //            collectionId:amtId:amtCatalogEntryNumber (Other sources)
                //  API 2.X: 1, collectionId:amtCatalogEntryID:amtCatalogEntryNumber
                //          API 3: 1, collectionId:amtId

                if (response.Container.Media != null && response.Container.Media.Count > 0)
                {
                    foreach (Media item in response.Container.Media)
                    {

                        // A media item that matches neither branch of ConvertMediaItem comes back
                        // with a null ID.
                        MediaType media = ConvertMediaItem(item, treeID); //treeID will be the collectionID for the API2 PID (see Record SDK spec)

                        // Dictionary.Add throws on a duplicate or null key, so the media IDs in
                        // the container must be set and unique.
                        mediaDict.Add(media.ID, media);
                    }
                }

                // This path requires the Persons list to be absent, not merely empty. An empty
                // list takes the person path below.
                if (response.Container.Persons == null) // there is no Person objects, probably API3, search photo/documents/gallery/stories
                {
                    List<CitationType> retCitationType = new List<CitationType>();
                    List<SourceType> retSourceType = new List<SourceType>();
                    List<RepositoryType> retRepositoryType = new List<RepositoryType>();

                    if (response.Container.Citations != null)
                    {
                        string sourceId = String.Empty;

                        foreach (var citation in response.Container.Citations)
                        {
                            CitationType retCitation;

                            // Citations with no image IDs are skipped entirely in this path and
                            // add no citation entry.
                            if (citation != null && citation.Iids?.Count > 0)
                            {
                                sourceId = citation.Sgid.V;

                                string[] sourceIdComponents = sourceId.Split(':'); // example: "1,24057:pindex_hints_h3_p0"
                                string groupID = String.Empty;
                                if (sourceIdComponents != null && sourceIdComponents.Length > 1) // tree and persona
                                {
                                    // The part after the first ':' becomes the group used in media
                                    // PIDs and URLs. With no ':' it stays empty.
                                    groupID = sourceIdComponents[1];
                                }

                                retCitation = new CitationType();

                                retCitation.Detail = citation.Title;
                                retCitation.ID = null;
                                retCitation.PID = null;
                                if (citation.Pgid != null)
                                {
                                    var citationPersonGid = citation.Pgid;
                                    string citationPersonID = GidHelper.GetIdentifier(citationPersonGid);
                                    string citationPersonTree = GidHelper.GetCollection(citationPersonGid);
                                    string citationPersonGroup = GidHelper.GetGroup(citationPersonGid);
                                    // The PID is rebuilt as "1,collection:group:identifier" from
                                    // the citation's person Gid. Without a Pgid it stays null.
                                    retCitation.PID = $"1,{citationPersonTree}:{citationPersonGroup}:{citationPersonID}";
                                }
                                retCitation.SourceID = sourceId.Substring(1);  // API3: SourceID should not have the group ID
                                                                               // based on the data model diagram, we can get the source catalog entry number from citation.SourceGID by parsing the string value; but it is simpler to match the object directly
                                string sourceIdTitle = String.Empty;
                                // A linear search for the source whose Gid matches the citation's
                                // source Gid. Its title becomes the media caption, and the caption
                                // stays empty when no source matches.
                                foreach (var source in response.Container.Sources)
                                {
                                    if (source.Gid.V == sourceId)
                                    {
                                        sourceIdTitle = source.Title;
                                        break;
                                    }
                                }

                                List<string> mediaList = new List<string>();

                                // An inline lambda is invoked at once on the first image ID only.
                                // Further IDs in Iids are ignored, so each citation references at
                                // most one media item.
                                new Action<string>((imageID) =>
                                {
                                    if (!String.IsNullOrEmpty(imageID))
                                    {
                                        // only one picture, add to Media dictionary
                                        string mediaPid = $"1,{groupID}:{imageID}";
                                        MediaType retMedia = null;
                                        // The first citation to reference an image creates its
                                        // MediaType, with that citation's caption and description.
                                        // Later citations reuse the entry but still list the ID in
                                        // their own references.
                                        if (!mediaDict.ContainsKey(imageID))
                                        {
                                            retMedia = new MediaType();
                                            retMedia.ID = imageID;
                                            retMedia.PID = mediaPid;
                                            // The Location comes from the configured media URL for
                                            // the group and image ID.
                                            retMedia.Location = LocationProvider.Current.GetGetMediaURL(groupID, imageID).AbsoluteUri;
                                            retMedia.Caption = sourceIdTitle;
                                            retMedia.Description = citation.Title;
                                    
                                            mediaDict.Add(imageID, retMedia);
                                        }

                                        // IDREF
                                        // First one if more than 1
                                        mediaList.Add(imageID);

                                    }
                                })(citation.Iids.FirstOrDefault()); // AMT/Fenbera wants to change the model to use the first chid of new citation.Ipids.FirstOrDefault()

                                // The array is empty when the first image ID is null or empty.
                                retCitation.MediaReferences = mediaList.ToArray();

                                retCitationType.Add(retCitation);
                            }
                        }
                    }


                    if (response.Container.Sources != null)
                    {
                        foreach (CitationSource source in response.Container.Sources)
                        {
                            SourceType retSource = new SourceType();
                            retSource.Author = source.Auth;
                            retSource.CallNumber = source.Cn;
                            retSource.Comment = source.Note;
                            // In this path, source and repository IDs are the collection parts of
                            // their Gids. The person path instead uses the sliced source gid and
                            // the literal "0".
                            retSource.ID = GidHelper.GetCollection(source.Gid);
                            retSource.PublishDate = source.Pubd;
                            retSource.PublisherName = source.Pub;
                            retSource.PublishPlace = source.Publ;
                            retSource.RepositoryID = GidHelper.GetCollection(source.Rgid);
                            retSource.Title = source.Title;

                            retSourceType.Add(retSource);
                        }
                    }

                    if (response.Container.Repositories != null)
                    {
                        foreach (CitationRepository repository in response.Container.Repositories)
                        {
                            RepositoryType retRepository = new RepositoryType();
                            retRepository.Address = repository.Adr;
                            retRepository.Email = repository.Eml;
                            retRepository.ID = GidHelper.GetCollection(repository.Gid);
                            retRepository.Name = repository.Name;
                            retRepository.Phone = repository.Cn;
                            
                            retRepositoryType.Add(retRepository);
                        }
                    }

                    // Arrays are set only when non-empty, so consumers see null rather than empty
                    // arrays for missing sections.
                    if (mediaDict.Count > 0)
                    {
                        result.Media = mediaDict.Values.ToArray();
                    }
                    if (retCitationType.Count > 0)
                    {
                        result.Citation = retCitationType.ToArray();
                    }
                    if (retSourceType.Count > 0)
                    {
                        result.Source = retSourceType.ToArray();
                    }
                    if (retRepositoryType.Count > 0)
                    {
                        result.Repository = retRepositoryType.ToArray();
                    }
                    result.View = new EndpointType();
                    // A record with media shows the media-only page. Otherwise the
                    // data-unavailable page is used, even when citations or sources exist.
                    if (result.Media != null && result.Media.Length > 0)
                    {
                        result.View.Location = SearchHTMLCreator.Instance.MakeHTMLPageFenbera(FenberaSearchPageID.PageDataMediaOnly);
                    }
                    else
                    {
                        result.View.Location = SearchHTMLCreator.Instance.MakeHTMLPageFenbera(FenberaSearchPageID.PageDataUnavailable);
                    }

                    return result;
                }

                // A Focus sent by the server is used as it is. Otherwise the persons are scanned
                // for one that matches the moniker.
                if (response.Container.Focus != null)
                {
                    result.Focus = response.Container.Focus.V;
                }
                else
                {
                    string dm;
                    string tr;
                    string pr;
                    // Splits the requested moniker into the same three parts as each person's Gid,
                    // so the two can be compared part by part.
                    GidHelper.ParseRecordMoniker(moniker, out dm, out tr, out pr);
                    foreach (Person person in response.Container.Persons)
                    {
                        string dmFocusGid;
                        string trFocusGid;
                        string prFocusGid;
                        // focus gid is returned includes undocumented family person, should only consider result comparable focus gid
                        GidHelper.ParseRecordMoniker(person.Gid.V, out dmFocusGid, out trFocusGid, out prFocusGid);
                        // A person qualifies when its last part equals the moniker's, or when the
                        // moniker has a last part and the person's is blank. In addition, its tree
                        // part must match and its first part must differ as text.
                        if(string.Equals(pr,prFocusGid) || (!string.IsNullOrWhiteSpace(pr) && string.IsNullOrWhiteSpace(prFocusGid)))
                        {
                            if (string.Equals(tr, trFocusGid) && !string.Equals(dm, dmFocusGid))
                            {
                                var dmValue = 0L;
                                var dmFocusValue = 0L;
                                // Both first parts must parse as long, and at least one must be
                                // negative. Otherwise this person is passed over.
                                if (long.TryParse(dm, out dmValue) && long.TryParse(dmFocusGid, out dmFocusValue))
                                {
                                    // only for parsing error (-1 issue, and should not overlap)
                                    if(dmValue<0 || dmFocusValue<0)
                                    {
                                        try
                                        {
                                            // In the default unchecked context the cast keeps the
                                            // low 32 bits. So -1 and 4294967295 both become
                                            // 4294967295 and are taken as the same person. The
                                            // first such match becomes Focus and ends the scan.
                                            // With no match, Focus stays null, and no evidence or
                                            // focus-only data is produced below.
                                            uint dmValueU = (uint)dmValue;
                                            uint dmFocusValueU = (uint)dmFocusValue;
                                            if (dmValueU == dmFocusValueU)
                                            {
                                                result.Focus = person.Gid.V;
                                                break;
                                            }
                                        }
                                        catch (OverflowException)
                                        {
                                            //just in case someone enters a weird gid.
                                            continue;
                                        }
                                    }
                                }
                            }
                        }  
                    }
                }

                // Runs only when the server sent a Focus and sources but no citations. The
                // synthetic citation is written into the container itself. The later evidence and
                // focus-citation steps therefore see it, and the caller's response object gains it
                // too.
                if (response.Container.Citations == null && response.Container.Sources != null && response.Container.Focus != null)
                {
                    AddAutoGeneratedCitation(response.Container, monikerComponents);
                }

                // Each dictionary holds a citation, source or repository once per key, even when
                // several lookups land on the same one.
                int subscript = 0;
                Dictionary<string, RepositoryType> retRepositoryTypeDict = new Dictionary<string, RepositoryType>();
                Dictionary<string, SourceType> retSourceDict = new Dictionary<string, SourceType>();
                Dictionary<string, CitationType> retCitationDict = new Dictionary<string, CitationType>();

                // Sized to the person count, with subscript walking the array in step with the
                // loop. Persons is non-null here, because the null case returned above.
                result.People = new PersonType[response.Container.Persons.Count];

                // A person has many FactType, of which each has a Place.  In this case, all of the FactTypes have no Place except Names, which has 4 consecutive places 
                foreach (Person person in response.Container.Persons)
                {
                    //PersonType
                    result.People[subscript] = new PersonType();

                    PersonType personType = result.People[subscript++];

                    var personID = person.Gid.V;

                    personType.ID = personID;

                    //FactType
                    List<FactType> retFamilyFacts = new List<FactType>();
                    List<FactType> retClanFacts = new List<FactType>();

                    //Names -> PersonName.Name
                    if (person.Names != null && person.Names.Count > 0)
                    {
                        personType.Name = new FTM.Services.PersonNameType();

                        // Only the first name fills personType.Name and becomes the NAME fact.
                        // Every later name becomes an EVEN fact labelled Other.
                        bool isNameInitialized = false; // the first one is the best

                        foreach (Name personName in person.Names)  // if the name type is Name, FactType is NAME, else Otherwise
                        {
                            var retFamilyFact = new FactType();

                            if (!isNameInitialized)
                            {
                                retFamilyFact.Type = this.GetFactTypeByAPI3(ModelEvent.TEnum.Name);
                            }
                            else
                            {
                                retFamilyFact.Type = this.GetFactTypeByAPI3(ModelEvent.TEnum.Other);
                            }

                            if (!string.IsNullOrEmpty(personName.P))
                            {
                                retFamilyFact.Place = new PlaceType();
                                retFamilyFact.Place.Name = new PlaceNameType();
                                retFamilyFact.Place.Name.Text = personName.P;
                            }

                            // Text joins given name, suffix and surname in that order, each
                            // followed by '/', and skips empty parts. For example, G "John", Sf
                            // "Jr" and S "Smith" give "John/Jr/Smith/"; G "John" with S "Smith"
                            // gives "John/Smith/".
                            StringBuilder retGSF = new StringBuilder();
                            if (!string.IsNullOrEmpty(personName.G))
                            {
                                retGSF.Append(personName.G);
                                retGSF.Append("/");
                            }
                            if (!string.IsNullOrEmpty(personName.Sf))
                            {
                                retGSF.Append(personName.Sf);
                                retGSF.Append("/");
                            }
                            if (!string.IsNullOrEmpty(personName.S))
                            {
                                retGSF.Append(personName.S);
                                retGSF.Append("/");
                            }
                            retFamilyFact.Text = retGSF.ToString();
                            // Name dates are parsed and translated only when a live translator is
                            // present and the name carries a date string.
                            if (this._translatorRef != null && this._translatorRef.IsAlive && this._translatorRef.Target is IEntityTranslatorService && !String.IsNullOrEmpty(personName.Nd))
                            {
                                IEntityTranslatorService translator = this._translatorRef.Target as IEntityTranslatorService;
                                TaldaTor.Shared.Date date = new TaldaTor.Shared.DateAuthority().ParseDate(personName.Nd) as TaldaTor.Shared.Date;
                                retFamilyFact.Date = translator.Translate<DateType>(date);
                            }

                            // Evidence is added to this fact for every person, not only the focus
                            // one, whenever a focus exists and the container has citations. The
                            // reference is always result.Focus. The PID uses this person's tree
                            // and identifier, with the moniker's third part as the group.
                            if (result.Focus != null)
                            {
                                if(response.Container.Citations?.Count>0)
                                {
                                    // only the focus person
                                    var evidenceList = new List<EvidenceType>();
                                    string dmFocusGid = GidHelper.GetIdentifier(person.Gid);
                                    string treeFocusGid = GidHelper.GetCollection(person.Gid);
                                    // Uses monikerComponents[2] when present, for example "c" for
                                    // "a:b:c". Otherwise the group slot is empty, giving
                                    // "1,tree::id".
                                    string fgFocusGid = (monikerComponents.Length > 2) ? monikerComponents[2] : string.Empty;
                                    string retPID = $"1,{treeFocusGid}:{fgFocusGid}:{dmFocusGid}";
                                    evidenceList.Add(MakeEvidenceType(result.Focus, retPID));

                                    retFamilyFact.Evidence = evidenceList.ToArray();
                                }
                            }

                            retFamilyFacts.Add(retFamilyFact);

                            // Copied after the fact is built, so the first name's parts land on
                            // personType.Name. A person with no names keeps Name null.
                            if (!isNameInitialized)
                            {
                                personType.Name.GivenName = personName.G;
                                personType.Name.LastName = personName.S;
                                personType.Name.Suffix = personName.Sf;

                                isNameInitialized = true;
                            }
                        }
                    }

                    //Sex
                    personType.Sex = SexType.U;
                    // Sex defaults to U. The first Male or Female entry is preferred over an
                    // earlier entry of another kind. When there is none, the first entry supplies
                    // place and date, and Sex stays U.
                    if (person.Genders?.Count > 0)
                    {
                        var gender = person.Genders.FirstOrDefault(c => c.G == Gender.GEnum.Male || c.G == Gender.GEnum.Female) ??
                                     person.Genders.First();

                        if (gender.G == Gender.GEnum.Male)
                        {
                            personType.Sex = SexType.M;
                        }
                        else if (gender.G == Gender.GEnum.Female)
                        {
                            personType.Sex = SexType.F;
                        }

                        var genderFact = new FactType();

                        genderFact.Type = new FactTypeType { Name = FactTypeTypeName.SEX, Label = FactTypeTypeName.SEX.ToString() };

                        if (!string.IsNullOrEmpty(gender.P))
                        {
                            genderFact.Place = new PlaceType();
                            genderFact.Place.Name = new PlaceNameType();
                            genderFact.Place.Name.Text = gender.P;
                        }

                        // The text is the SexType name, so it is "M", "F" or "U".
                        genderFact.Text = personType.Sex.ToString();
                        if (this._translatorRef != null && this._translatorRef.IsAlive && this._translatorRef.Target is IEntityTranslatorService && !String.IsNullOrEmpty(gender.Nd))
                        {
                            IEntityTranslatorService translator = this._translatorRef.Target as IEntityTranslatorService;
                            TaldaTor.Shared.Date date = new TaldaTor.Shared.DateAuthority().ParseDate(gender.Nd) as TaldaTor.Shared.Date;
                            genderFact.Date = translator.Translate<DateType>(date);
                        }

                        if (result.Focus != null)
                        {
                            if (response.Container.Citations?.Count > 0)
                            {
                                var evidenceList = new List<EvidenceType>();
                                string dmFocusGid = GidHelper.GetIdentifier(person.Gid);
                                string treeFocusGid = GidHelper.GetCollection(person.Gid);
                                string fgFocusGid = (monikerComponents.Length > 2) ? monikerComponents[2] : string.Empty;
                                string retPID = $"1,{treeFocusGid}:{fgFocusGid}:{dmFocusGid}";
                                evidenceList.Add(MakeEvidenceType(result.Focus, retPID));

                                genderFact.Evidence = evidenceList.ToArray();
                            }
                        }

                        retFamilyFacts.Add(genderFact);
                    }

                    if (person.Events != null && person.Events.Count > 0)
                    {
                        foreach (ModelEvent personEvent in person.Events)
                        {
                            // Events with no raw type, with the raw type "unknown", or with the
                            // Image type name are dropped.
                            if (personEvent.TInt != null && personEvent.TInt != "unknown")
                            {
                                if (personEvent.TInt != ModelEvent.TEnum.Image.ToString())
                                {
                                    FactType retFamilyFact = new FactType();
                                    retFamilyFact.Type = GetFactTypeByAPI3(personEvent.T);
                                    // An event whose enum type is unknown but whose raw type is
                                    // something else, such as "Divorce", maps to EVEN and keeps
                                    // that raw text as its label.
                                    if (retFamilyFact.Type.Name == FactTypeTypeName.EVEN && personEvent.T == ModelEvent.TEnum.unknown)
                                    {
                                        retFamilyFact.Type.Label = personEvent.TInt;
                                    }

                                    if (!string.IsNullOrEmpty(personEvent.P))
                                    {
                                        retFamilyFact.Place = new PlaceType();
                                        retFamilyFact.Place.Name = new PlaceNameType();
                                        retFamilyFact.Place.Name.Text = personEvent.P;
                                    }

                                    // Details take precedence over Desc. When details exist but
                                    // every one is skipped, Text ends up empty and Desc is not
                                    // used.
                                    if (personEvent.Det != null && personEvent.Det.Count > 0)
                                    {
                                        StringBuilder strBuilder = new StringBuilder();
                                        foreach (Detail detail in personEvent.Det)
                                        {
                                            // Unmapped types pass through unchanged. A null type,
                                            // or one mapped to an empty label such as MonthAlias,
                                            // is skipped. For example, Age 34 and RelationToHead
                                            // Son give "Age: 34; Relation to Head of House: Son".
                                            string detailType = GetDetailTypeValue(detail.T);
                                            if (!string.IsNullOrEmpty(detailType))
                                            {
                                                if (strBuilder.Length > 0)
                                                {
                                                    strBuilder.Append("; ");
                                                }
                                                if (!string.IsNullOrEmpty(detail.T))
                                                {
                                                    strBuilder.Append(detailType);
                                                    strBuilder.Append(": ");
                                                }

                                                // V takes precedence over O. With neither, only the
                                                // "Label: " prefix is written.
                                                if (!string.IsNullOrEmpty(detail.V))
                                                {
                                                    strBuilder.Append(detail.V);
                                                }
                                                else if (!string.IsNullOrEmpty(detail.O))
                                                {
                                                    strBuilder.Append(detail.O);
                                                }
                                            }
                                        }
                                        retFamilyFact.Text = strBuilder.ToString();
                                    }
                                    else if (!string.IsNullOrEmpty(personEvent.Desc))
                                    {
                                        retFamilyFact.Text = personEvent.Desc;
                                    }

                                    if (this._translatorRef != null && this._translatorRef.IsAlive && this._translatorRef.Target is IEntityTranslatorService && !String.IsNullOrEmpty(personEvent.Nd))
                                    {
                                        IEntityTranslatorService translator = this._translatorRef.Target as IEntityTranslatorService;
                                        TaldaTor.Shared.DateAuthority dateAuthority = new TaldaTor.Shared.DateAuthority();
                                        TaldaTor.Shared.Date date = null;

                                        try
                                        {
                                            date = dateAuthority.ParseDate(personEvent.Nd) as TaldaTor.Shared.Date;
                                        }
                                        catch (TaldaTor.Shared.DateParseException x)
                                        {
                                            // On a parse error, the date is rebuilt from the
                                            // exception's first and second dates, so the event
                                            // still gets a date.
                                            date = TaldaTor.Shared.Date.CreateInstance(x.FirstDate, x.SecondDate);
                                        }

                                        retFamilyFact.Date = translator.Translate<DateType>(date);
                                    }

                                    // Event facts always get an Evidence array, which is empty
                                    // when there is no focus or no citations. Name and gender
                                    // facts get none in that case.
                                    var evidenceList = new List<EvidenceType>();
                                    if (result.Focus != null)
                                    {
                                        if (response.Container.Citations?.Count > 0)
                                        {
                                            string dmFocusGid = GidHelper.GetIdentifier(person.Gid);
                                            string treeFocusGid = GidHelper.GetCollection(person.Gid);
                                            string fgFocusGid = (monikerComponents.Length > 2) ? monikerComponents[2] : string.Empty;
                                            string retPID = $"1,{treeFocusGid}:{fgFocusGid}:{dmFocusGid}";
                                            evidenceList.Add(MakeEvidenceType(result.Focus, retPID));
                                        }
                                    }

                                    retFamilyFact.Evidence = evidenceList.ToArray();
                                    // These types are held back for the clan, and every other type
                                    // stays on the person. Clan facts reach the record only for
                                    // the focus person, so they are dropped for every other
                                    // person.
                                    switch (retFamilyFact.Type.Name)
                                    {
                                        case FactTypeTypeName.BirthRegistration:
                                        case FactTypeTypeName.MARR:
                                        case FactTypeTypeName.EDUC:
                                        case FactTypeTypeName.IMMI:
                                        case FactTypeTypeName._MILT:
                                        case FactTypeTypeName.Photo:
                                        case FactTypeTypeName.OCCU:
                                        case FactTypeTypeName.CENS:
                                            retClanFacts.Add(retFamilyFact);
                                            break;
                                        default:
                                            retFamilyFacts.Add(retFamilyFact);
                                            break;
                                    }
                                }
                            }
                        }
                    }

                    // Facts is set even when empty.
                    personType.Facts = retFamilyFacts.ToArray();

                    // Citation, source, repository and clan data are built only for the person
                    // whose Gid equals the focus.
                    if (result.Focus != null && person.Gid.V.Equals(result.Focus))
                    {
                        // Only the focus person (rootPerson) has the following facts
                        if (response.Container.Citations != null)
                        {
                            string dm = GidHelper.GetIdentifier(person.Gid);
                            string tr = GidHelper.GetCollection(person.Gid);

                            // Citations are matched on "identifier:collection" taken from their
                            // own Gid. The first citation that matches this person ends the
                            // search.
                            string testPID = String.Format("{0}:{1}", dm, tr);

                            bool done = false;
                            string sid = String.Empty;
                            string repoID = String.Empty;
                            foreach (var citation in response.Container.Citations)
                            {
                                if (citation != null)
                                {
                                    string citationPID = String.Format("{0}:{1}", GidHelper.GetIdentifier(citation.Gid), GidHelper.GetCollection(citation.Gid));

                                    if (citationPID.Equals(testPID))
                                    {
                                        //found pid
                                        sid = citation.Sgid.V;

                                        // Keyed by the person's Gid, so a person gets at most one
                                        // citation.
                                        if (!retCitationDict.ContainsKey(person.Gid.V))
                                        {
                                            var retCitation = new CitationType();

                                            retCitation.Detail = citation.Title;
                                            retCitation.ID = person.Gid.V;
                                            // The citation's own person Gid takes precedence, with
                                            // the person's Gid as the fallback.
                                            var personPID = citation.Pgid == null ? person.Gid : citation.Pgid;
                                            string ppID = GidHelper.GetIdentifier(personPID); // personPID.V;
                                            string ptr = GidHelper.GetCollection(personPID);
                                            string pfg = GidHelper.GetGroup(personPID);
                                            // For collection "1030" with a three-part moniker, the
                                            // group is replaced by the moniker's third part.
                                            if (ptr.Equals("1030") && !string.IsNullOrEmpty(dmID)) // hard code way to fix citation lost for family member PID
                                            {
                                                pfg = dmID;
                                            }

                                            string personPIDValue = $"1,{ptr}:{pfg}:{ppID}";
                                            retCitation.PID = personPIDValue;
                                            retCitation.SourceID = sid.Substring(1);

                                            StringBuilder citationDesc = new StringBuilder();
                                            // Builds text such as "Record for John Jr Smith":
                                            // given name, suffix, then last name, with blank parts
                                            // skipped. A person with no name at all gets "Record
                                            // for <No name>".
                                            citationDesc.Append("Record for ");

                                            if (personType.Name == null)
                                            {
                                                citationDesc.Append("<No name>");
                                            }
                                            else
                                            {
                                                if (!String.IsNullOrWhiteSpace(personType.Name.GivenName))
                                                {
                                                    citationDesc.Append(personType.Name.GivenName);
                                                    citationDesc.Append(" ");
                                                }
                                                if (!String.IsNullOrWhiteSpace(personType.Name.Suffix))
                                                {
                                                    citationDesc.Append(personType.Name.Suffix);
                                                    citationDesc.Append(" ");
                                                }
                                                if (!String.IsNullOrWhiteSpace(personType.Name.LastName))
                                                {
                                                    citationDesc.Append(personType.Name.LastName);
                                                }
                                            }
                                            retCitation.Text = citationDesc.ToString();

                                            // Uses the same first-image handling as the
                                            // citation-only path: one media entry per image ID
                                            // across the record, with the caption taken from the
                                            // matching source's title.
                                            if (citation.Iids != null && citation.Iids.Count > 0)
                                            {
                                                string[] workId = sid.Split(':'); // example: "1,24057:pindex_hints_h3_p0"
                                                string groupID = String.Empty;
                                                if (workId != null && workId.Length > 1) // tree and persona
                                                {
                                                    groupID = workId[1];
                                                }
                                                string title = String.Empty;
                                                foreach (var source in response.Container.Sources)
                                                {
                                                    if (source.Gid.V == sid)
                                                    {
                                                        title = source.Title;
                                                        break;
                                                    }
                                                }
                                                List<string> mediaList = new List<string>();

                                                new Action<string>((imageID) => 
                                                {
                                                    if (!String.IsNullOrEmpty(imageID))
                                                    {
                                                        // only one picture, add to Media dictionary
                                                        string mediaPid = $"1,{groupID}:{imageID}";
                                                        MediaType retMedia = null;
                                                        if (!mediaDict.ContainsKey(imageID))
                                                        {
                                                            retMedia = new MediaType();
                                                            retMedia.ID = imageID;
                                                            retMedia.PID = mediaPid;
                                                            retMedia.Location = LocationProvider.Current.GetGetMediaURL(groupID, imageID).AbsoluteUri;
                                                            retMedia.Caption = title;
                                                            retMedia.Description = citation.Title;
                                                            
                                                            mediaDict.Add(imageID, retMedia);
                                                        }

                                                        // IDREF
                                                        // First one if more than 1
                                                        mediaList.Add(imageID);

                                                    }
                                                })(citation.Iids.FirstOrDefault());

                                                retCitation.MediaReferences = mediaList.ToArray();
                                            }

                                            retCitationDict.Add(person.Gid.V, retCitation);
                                        }

                                        // done is set even when the citation was already in the
                                        // dictionary, so the source lookup still proceeds.
                                        done = true;
                                        break;
                                    }
                                }
                            }

                            // The source step runs only after a citation matched, and the
                            // repository step only after its source matched, because each needs
                            // the ID found in the step before.
                            if (done && response.Container.Sources != null)
                            {
                                done = false;

                                foreach (CitationSource source in response.Container.Sources)
                                {
                                    if (source != null && source.Gid.V.Equals(sid))
                                    {
                                        if (!retSourceDict.ContainsKey(sid))
                                        {
                                            var retSource = new SourceType();

                                            retSource.Author = source.Auth;
                                            retSource.CallNumber = source.Cn;
                                            retSource.Comment = source.Note;
                                            // Drops only the first character of the source gid.
                                            // PID then prefixes "1," to the result.
                                            retSource.ID = sid.Substring(1);  // API3: SourceID should not have the group ID
                                            retSource.PID = "1," + retSource.ID;
                                            retSource.PublishDate = source.Pubd;
                                            retSource.PublisherName = source.Pub;
                                            retSource.PublishPlace = source.Publ;
                                            repoID = source.Rgid.V;
                                            // RepositoryID is set to "0" for any repository gid
                                            // other than ":9002". For that gid it stays unset, and
                                            // the repository step below skips it as well.
                                            if (!repoID.Equals(":9002"))
                                            {
                                                retSource.RepositoryID = "0";  // API3: RepositoryID should not have the group ID
                                            }
                                            retSource.Title = source.Title;

                                            retSourceDict.Add(sid, retSource);
                                        }

                                        done = true;
                                        break;
                                    }
                                }
                            }

                            // Repositories are matched by their full gid string against the Rgid
                            // taken from the matched source.
                            if (done && response.Container.Repositories != null)
                            {
                                foreach (CitationRepository repo in response.Container.Repositories)
                                {
                                    if(repo != null && repo.Gid.V.Equals(repoID) && !repoID.Equals(":9002"))
                                    {
                                        // A repository already added under this gid stops the loop
                                        // without adding a second copy.
                                        if (retRepositoryTypeDict.ContainsKey(repoID))
                                        {
                                            // already there
                                            break;
                                        }
                                        var retRepository = new RepositoryType();
                                        retRepository.Address = repo.Adr;
                                        retRepository.Email = repo.Eml;
                                        retRepository.ID = "0";  // API3: RepositoryID should not have the group ID
                                        retRepository.Name = repo.Name;
                                        retRepository.Phone = repo.Cn; // phone
                                        retRepositoryTypeDict.Add(repoID, retRepository);

                                        break;
                                    }
                                }
                            }
                        }

                        // The focus person is the first member of every clan built here, with role
                        // Self.
                        var retClans = new List<ClanType>();

                        var clanMemberPerson = new ClanMemberType();

                        clanMemberPerson.Person = personID;
                        clanMemberPerson.Role = RoleType.Self;

                        // With no family relations, there is a single clan holding just this
                        // person and carrying the clan facts.
                        if (person.Family == null || person.Family.Count == 0)
                        {
                            var clan = new ClanType();

                            clan.Members = new ClanMemberType[1];
                            clan.Facts = retClanFacts.ToArray();

                            clan.Members[0] = clanMemberPerson;

                            retClans.Add(clan);
                        }
                        else
                        {
                            // The list named children collects the person with parents and
                            // spouses, and crossLine collects the person with children and
                            // siblings. Each list becomes a clan only if it gained a relative.
                            // Only the crossLine clan carries the clan facts, so those facts are
                            // lost when there are no children or siblings.
                            var children = new List<ClanMemberType>();
                            var crossLine = new List<ClanMemberType>();

                            children.Add(clanMemberPerson);
                            crossLine.Add(clanMemberPerson);


                            foreach (FamilyRelation rel in person.Family)
                            {
                                // Relations of type unknown, and any type not listed in the
                                // switch, add no member. If every relation is skipped, the focus
                                // person ends up with no clans at all.
                                if (rel.T != FamilyRelation.TEnum.unknown)  //what would it mean if the requested relationship is Unknown.  Skip it.
                                {
                                    ClanMemberType relative = new ClanMemberType();

                                    relative.Person = rel.Tgid.V;

                                    switch (rel.T)
                                    {
                                        case FamilyRelation.TEnum.F:
                                        case FamilyRelation.TEnum.M:
                                            relative.Role = RoleType.Parent;
                                            children.Add(relative);
                                            break;
                                        case FamilyRelation.TEnum.H:
                                        case FamilyRelation.TEnum.W:
                                            relative.Role = RoleType.Spouse;
                                            children.Add(relative);
                                            break;
                                        case FamilyRelation.TEnum.C:
                                        case FamilyRelation.TEnum.UNBIOLOGICAL_CHILD:
                                            relative.Role = RoleType.Child;
                                            crossLine.Add(relative);
                                            break;
                                        case FamilyRelation.TEnum.Sibling:
                                            relative.Role = RoleType.Sibling;
                                            crossLine.Add(relative);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                            if (children.Count > 1)
                            {
                                var clan = new ClanType();

                                // The parent and spouse clan always gets an empty facts array.
                                clan.Facts = new FactType[0];
                                clan.Members = children.ToArray();

                                retClans.Add(clan);
                            }

                            if (crossLine.Count > 1)
                            {
                                var clan = new ClanType();

                                clan.Facts = retClanFacts.ToArray();
                                clan.Members = crossLine.ToArray();

                                retClans.Add(clan);
                            }
                        }

                        // Clans is set only for the focus person. Other people carry no clan data.
                        result.Clans = retClans.ToArray();
                    }
                }

                // The citation, source and repository dictionaries are filled only for the focus
                // person, so with no focus only media can appear. An empty Persons list skips this
                // block and leaves a record with an empty People array and no View.
                if (result.People != null && result.People.Length > 0)
                {
                    if (mediaDict.Count > 0)
                    {
                        result.Media = mediaDict.Values.ToArray();
                    }
                    if (retCitationDict.Count > 0)
                    {
                        result.Citation = retCitationDict.Values.ToArray();
                    }
                    if (retSourceDict.Count > 0)
                    {
                        result.Source = retSourceDict.Values.ToArray();
                    }
                    if (retRepositoryTypeDict.Count > 0)
                    {
                        result.Repository = retRepositoryTypeDict.Values.ToArray();
                    }
                }
            }
            else
            {
                // A null response or container still yields a non-null record pointing at the
                // data-unavailable page.
                result = new RecordType();
                result.View = new EndpointType();
                result.View.Location = SearchHTMLCreator.Instance.MakeHTMLPageFenbera(FenberaSearchPageID.PageDataUnavailable);
            }

            return result;
        }

        /// <summary>
        /// Page IDs for the Fenbera HTML pages. Each value has an entry in
        /// FenberaSearchPageBaseNames below.
        /// </summary>
        public enum FenberaSearchPageID
        {
            PageSearchForm = 1,
            PageSearchResults = 2,
            PagePersonDetails = 3,
            PagePossibleMatches = 4,
            PageDataUnavailable = 5,
            PageImageViewer = 6,
            PageDataPrivate = 7,
            PageDataMediaOnly = 8,
            PageImageViewerSimple = 9,
            PageDashboard = 10,
            PageRecordInfo = 11,
            PageDataVeiled = 12,
        }

        /// <summary>
        /// Provider IDs cross this API as plain ints and are cast back. The implicit values count
        /// on from FenberaSearch = 1, so inserting or reordering a member changes the numbers of
        /// every later one.
        /// </summary>
        public enum SearchProviderID
        {
            FenberaSearch = 1,
            RotsWebSearch,
            GoogleSearch,
            YahooSearch,
            BingSearch,
            FamilySearchSearch,
            FindAGraveSearch,
            SolreRioSearch,
            JewishGenSearch,
            MyHeritageSearch,
            Dashboard = 998,
            MapInPlaceMode = 999
        }

        /// <summary>
        /// The implicit values run from 1 to 4 in declaration order.
        /// </summary>
        public enum FamilySearchSearchPageID
        {
            PageSearchForm = 1,
            PageSearchResults,
            PagePossibleMatches,
            UnknownPage
        }
        public enum SolreRioSearchPageID
        {
            PageSearchForm = 1,
            PageSearchResults,
            PagePossibleMatches,
            PageHintsResults,
            UnknownPage
        }

        /// <summary>
        /// Maps raw event detail types to display labels for GetDetailTypeValue. Keys are matched
        /// exactly, case included. A key mapped to an empty string hides that detail from the fact
        /// text.
        /// </summary>
        public static readonly Dictionary<string, string> _detailTypeValues = new Dictionary<string, string>
        {
            {"Age","Age"},
            {"Occupation","Occupation"},
            {"AbleToSpeakEnglish","Can Speak English"},
            {"CanRead","Can Read"},
            {"CanWrite","Can Write"},
            {"EnumerationDistrict","Enumeration District"},
            {"MonthsUnEmployedPastYear","Months Not Employed"},
            {"MaritalStatus","Marital Status"},
            {"RelationToHead","Relation to Head of House"},
            {"AttendedSchool","Attended School"},
            {"HomeMortgaged","Home Free or Mortgaged"},
            {"HomeOwnership","House Owned or Rented"},
            {"OwnsFarm","Farm or House"},
            {"QuarterOfYear","Registration Quarter"},
            {"MonthAlias","" } // nothing
        };
        /// <summary>
        /// Page base names keyed by page ID, with an entry for each of the twelve
        /// FenberaSearchPageID members.
        /// </summary>
        public static readonly Dictionary<ClientSearchServiceAPI3.FenberaSearchPageID, string> FenberaSearchPageBaseNames = new Dictionary<ClientSearchServiceAPI3.FenberaSearchPageID, string>
        {
            {ClientSearchServiceAPI3.FenberaSearchPageID.PageSearchForm, $"form"},  
            {ClientSearchServiceAPI3.FenberaSearchPageID.PageSearchResults, $"result"},  
            {ClientSearchServiceAPI3.FenberaSearchPageID.PagePersonDetails, $"view-record"},  
            {ClientSearchServiceAPI3.FenberaSearchPageID.PagePossibleMatches, $"possible-matches"},  
            { ClientSearchServiceAPI3.FenberaSearchPageID.PageDataUnavailable, $"data-unavailable"},  
            {ClientSearchServiceAPI3.FenberaSearchPageID.PageImageViewer, $"image-viewer"},
            { ClientSearchServiceAPI3.FenberaSearchPageID.PageDataPrivate, $"data-private"},  
            { ClientSearchServiceAPI3.FenberaSearchPageID.PageDataMediaOnly, $"data-media-only"}, 
            { ClientSearchServiceAPI3.FenberaSearchPageID.PageImageViewerSimple, $"simple-image-viewer"},  
            { ClientSearchServiceAPI3.FenberaSearchPageID.PageDashboard, $"dashboard"},
            { ClientSearchServiceAPI3.FenberaSearchPageID.PageRecordInfo, $"record"},
            { ClientSearchServiceAPI3.FenberaSearchPageID.PageDataVeiled, $"data-veiled"},
        };

        /// <summary>
        /// UnknownPage has no entry in this table, nor in the SolreRio one below.
        /// </summary>
        public static readonly Dictionary<FamilySearchSearchPageID, string> FamilySearchSearchPageBaseNames = new Dictionary<FamilySearchSearchPageID, string>
        {
            {FamilySearchSearchPageID.PageSearchForm, $"form"},
            { FamilySearchSearchPageID.PageSearchResults, $"results"},
            { FamilySearchSearchPageID.PagePossibleMatches, $"hints"},
        };

        /// <summary>
        /// Looking up UnknownPage with the indexer throws KeyNotFoundException, while TryGetValue
        /// returns false.
        /// </summary>
        public static readonly Dictionary<SolreRioSearchPageID, string> SolreRioPageBaseNames = new Dictionary<SolreRioSearchPageID, string>
        {
            {SolreRioSearchPageID.PageSearchForm, $"form"},  
            {SolreRioSearchPageID.PageSearchResults, $"results"},
            {SolreRioSearchPageID.PagePossibleMatches, $"form-hints"},
            {SolreRioSearchPageID.PageHintsResults, $"results-hints"},
        };

        /// <summary>
        /// Returns the mapped label, or the input itself when it is null or unmapped.
        /// </summary>
        string GetDetailTypeValue(string detailType)
        {
            string ret = null;

            if (detailType != null && _detailTypeValues.TryGetValue(detailType, out ret))
            {
                return ret;
            }
            return detailType;
        }

        /// <summary>
        /// Builds one placeholder citation for the focus. Its Gid combines the focus identifier and
        /// collection with the moniker's third part as the group, and its source is the first
        /// source in the container. It replaces container.Citations, which is null whenever this
        /// method is called.
        /// </summary>
        private void AddAutoGeneratedCitation(Container container, string[] monikerComponents)
        {
            var focusPseudoID = container.Focus;

            string identifier = GidHelper.GetIdentifier(focusPseudoID);
            string collection = GidHelper.GetCollection(focusPseudoID);
            string group = (monikerComponents.Length > 2) ? monikerComponents[2] : String.Empty;


            var citation = new Citation(GidHelper.GenerateGID(identifier, collection, group)) { Sgid = container.Sources.FirstOrDefault().Gid, Title = "" };

            container.Citations = new List<Citation>() { citation };
        }


        /// <summary>
        /// Collection and object IDs take precedence when both are present; otherwise the media ID
        /// and the given collection are used. For example, Ctid 12 and Coid "x1" give ID "x1" and
        /// PID "1,12:x1". When neither pair is complete, ID, PID and Location stay null, and only
        /// the caption, description and date are copied.
        /// </summary>
        private MediaType ConvertMediaItem(Media mediaIn, string collectionId)
        {
            MediaType media = new MediaType();

            // PID is xml termology for collectionID:personID
            // Media.Ctid Int Collection ID
            // Media.Coid String Object ID
            // Media.Mid String mID
            // NOTE: Archives.com are provided in Media.Ctid and Media.Coid. 
            if (mediaIn.Coid != null && mediaIn.Ctid != null)
            {
                    media.ID = mediaIn.Coid;
                    media.PID = $"1,{mediaIn.Ctid}:{mediaIn.Coid}";
                    media.Location = LocationProvider.Current.GetGetMediaURL(mediaIn.Ctid.HasValue ? mediaIn.Ctid.Value.ToString() : "", mediaIn.Coid).AbsoluteUri;
              
            }
            else if (mediaIn.Mid != null && collectionId != null)
            {
                // collectionId is the second moniker part passed in from ConvertPersonResponse.
                media.ID = mediaIn.Mid;
                media.PID = $"1,{collectionId}:{mediaIn.Mid}";
                media.Location = LocationProvider.Current.GetGetMediaURL(collectionId, mediaIn.Mid).AbsoluteUri;
            }

            media.Caption = mediaIn.N;
            media.Description = mediaIn.Desc;
            media.Date = mediaIn.D;

            return media;
        }



        /// <summary>
        /// Several event types share one fact name. For example, Education and Graduation both give
        /// EDUC, and Visit, Residence, SchoolAttended and Temp all give RESI. Name has no entry,
        /// and GetFactTypeByAPI3 handles it separately.
        /// </summary>
        public static readonly Dictionary<ModelEvent.TEnum, FactTypeTypeName> kEventFactTockenDict = new Dictionary<ModelEvent.TEnum, FactTypeTypeName>
        {
            {ModelEvent.TEnum.Adoption, FactTypeTypeName.ADOP}, {ModelEvent.TEnum.Birth, FactTypeTypeName.BIRT},            {ModelEvent.TEnum.Other, FactTypeTypeName.EVEN},
            {ModelEvent.TEnum.Baptism, FactTypeTypeName.BAPM},   {ModelEvent.TEnum.Burial, FactTypeTypeName.BURI},          {ModelEvent.TEnum.Caste, FactTypeTypeName.TITL},
            {ModelEvent.TEnum.Census, FactTypeTypeName.CENS},     {ModelEvent.TEnum.Christening, FactTypeTypeName.CHR}, {ModelEvent.TEnum.Cremation, FactTypeTypeName.CREM},
            {ModelEvent.TEnum.Death, FactTypeTypeName.DEAT},       {ModelEvent.TEnum.Education, FactTypeTypeName.EDUC},     {ModelEvent.TEnum.Emigration, FactTypeTypeName.EMIG},
            {ModelEvent.TEnum.Firstcommunion, FactTypeTypeName.FCOM},       {ModelEvent.TEnum.Graduation, FactTypeTypeName.EDUC},    {ModelEvent.TEnum.Immigration, FactTypeTypeName.IMMI},
            {ModelEvent.TEnum.Land, FactTypeTypeName.Land},         {ModelEvent.TEnum.Marriage, FactTypeTypeName.MARR},       {ModelEvent.TEnum.Military, FactTypeTypeName._MILT},            
            {ModelEvent.TEnum.Nationality, FactTypeTypeName.NATI},             {ModelEvent.TEnum.Visit, FactTypeTypeName.RESI},         {ModelEvent.TEnum.Occupation, FactTypeTypeName.OCCU},
            {ModelEvent.TEnum.Property, FactTypeTypeName.PROP}, {ModelEvent.TEnum.Probate, FactTypeTypeName.PROB},         {ModelEvent.TEnum.Residence, FactTypeTypeName.RESI},
            {ModelEvent.TEnum.Retirement, FactTypeTypeName.RETI}, {ModelEvent.TEnum.SchoolAttended, FactTypeTypeName.RESI},   {ModelEvent.TEnum.Will, FactTypeTypeName.WILL},
            {ModelEvent.TEnum.Title, FactTypeTypeName.TITL},        {ModelEvent.TEnum.Search, FactTypeTypeName.EVEN},             {ModelEvent.TEnum.DNATest, FactTypeTypeName._DNA},
            {ModelEvent.TEnum.DNAConfirmation, FactTypeTypeName._DNA},             {ModelEvent.TEnum.Gender, FactTypeTypeName.SEX},           {ModelEvent.TEnum.Naming, FactTypeTypeName.NAME},
            {ModelEvent.TEnum.Photo, FactTypeTypeName.Photo},        {ModelEvent.TEnum.BirthRegistration, FactTypeTypeName.BirthRegistration},         {ModelEvent.TEnum.Temp, FactTypeTypeName.RESI},          
            {ModelEvent.TEnum.OtherBaptism, FactTypeTypeName.BAPM},                {ModelEvent.TEnum.Image, FactTypeTypeName.EVEN},
        };

        /// <summary>
        /// The label is the enum name, except for Name, which gets "NAME". Types not in the table,
        /// Unknown among them, map to FactTypeTypeName.EVEN.
        /// </summary>
        private FactTypeType GetFactTypeByAPI3(ModelEvent.TEnum tEnum)
        {
            var factType = new FactTypeType();
            factType.Label = tEnum.ToString();

            // The table is checked first, so adding Name to it would change that fact's label from
            // "NAME" to "Name".
            if (kEventFactTockenDict.ContainsKey(tEnum))
            {
                factType.Name = kEventFactTockenDict[tEnum];
            }
            else if (tEnum == ModelEvent.TEnum.Name)
            {
                factType.Label = "NAME";
                factType.Name = FactTypeTypeName.NAME;

            }
            else
            {
                factType.Name = FactTypeTypeName.EVEN;
            }

            return factType;
        }

        #endregion

        #region IFenberaSearchService
        /// <summary>
        /// An explicit interface property that returns this same object, so Fenbera calls share its
        /// state.
        /// </summary>
        IFenberaSearchService ISearchService.FenberaSearchService
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Unlike the hint and record methods below, this and GetSearchFormMetadataResponse have no
        /// null guard and always build a provider.
        /// </summary>
        public CategoryNamesResponse GetAllCategoriesResponse()
        {
            var provider = new GetAllCategoriesProvider();
            return provider.SendRequest();
        }

        public SearchFormMetadataResponse GetSearchFormMetadataResponse(CategorySearchFormMetadataRequest request)
        {
            var provider = new SearchFormMetadataResponseProvider(request);
            return provider.SendRequest();
        }

        /// <summary>
        /// The hint and record methods return null for a null request without sending anything.
        /// </summary>
        public UpdateHintsResponse UpdateHintsV3(UpdateHintsRequest request)
        {
            if (request == null)
            {
                return null;
            }
            var provider = new UpdateHintsProvider(request);
            return provider.SendRequest();
        }

        public GetHintsResponse GetHintV3(GetHintsRequest request)
        {
            if (request == null)
            {
                return null;
            }
            var provider = new GetHintsProvider(request);
            return provider.SendRequest();
        }

        public string GetSearchRecordResponse(API3DocumentsRequest request)
        {
            if (request == null)
            {
                return null;
            }
            var provider = new GetSearchRecordProvider(request);
            return provider.SendRequest();
        }

        /// <summary>
        /// All monikers go into one request. A null or empty list returns null without a request.
        /// </summary>
        public string GetHintRecordsResponse(IList<string> monikerList)
        {
            if (monikerList == null || monikerList.Count == 0)
            {
                return null;
            }

            var provider = new GetSearchRecordsProvider();
            foreach (var moniker in monikerList)
            {
                provider.AddGid(moniker);
            }
            return provider.SendRequest();
        }

        /// <summary>
        /// Record status and hint push or pull are not offered here. These methods, and
        /// GetDenyUrls, throw NotSupportedException on every call.
        /// </summary>
        public int GetRecordStatus(int providerId, string moniker, PersonType context)
        {
            throw new NotSupportedException();
        }

        public void SetRecordStatus(int providerId, string moniker, PersonType context, int status)
        {
            throw new NotSupportedException();
        }

        public string[] GetRecordsByStatus(int providerId, PersonType context, int status)
        {
            throw new NotSupportedException();
        }

        public void PushHints(int providerId, PersonType[] people)
        {
            throw new NotSupportedException();
        }

        public void PullHints(int providerId, PersonType[] people)
        {
            throw new NotSupportedException();
        }

        public string[] GetDenyUrls()
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Replaces any earlier translator. Call it before FetchRecord or GetTemplate when dates
        /// and years are wanted. Only a weak reference is kept, so the caller must keep the
        /// translator alive.
        /// </summary>
        public void SetTranslator(IEntityTranslatorService translator)
        {
            this._translatorRef = new WeakReference(translator);
        }
        #endregion

        #region ISolreRioSearchService

        /// <summary>
        /// Returns this object, the same as the Fenbera property.
        /// </summary>
        ISolreRioSearchService ISearchService.SolreRioService 
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// The SolreRio calls return only the response Content, or null when no response came
        /// back.
        /// </summary>
        string ISolreRioSearchService.GetMatchPersonResponse(Tuple<string, string> requestData)
        {
            var provider = new MatchPersonProvider(requestData);
            MatchPersonResponse response = provider.SendRequest();

            return response?.Content;
        }

        string ISolreRioSearchService.GetHintsResponse(string requestData)
        {
            var provider = new HintsProvider(requestData);
            MatchPersonResponse response = provider.SendRequest();

            return response?.Content;
        }

        string ISolreRioSearchService.GetHintResponse(string requestData)
        {
            var provider = new HintProvider(requestData);
            MatchPersonResponse response = provider.SendRequest();

            return response?.Content;
        }

        string ISolreRioSearchService.GetUpdateHintStateResponse(Tuple<string, string> requestData)
        {
            var provider = new UpdateHintProvider(requestData);
            MatchPersonResponse response = provider.SendRequest();

            return response?.Content;
        }

        /// <summary>
        /// Unlike the other SolreRio calls, this returns the provider's typed response whole.
        /// </summary>
        Sync.BRATAVO.FMP.Model.FMPSearchResponse ISolreRioSearchService.GetSearchPersonReaponse(string requestData)
        {
            var provider = new SearchPersonProvider(requestData);
            var response = provider.SendRequest();

            return response;
        }
        #endregion


        /// <summary>
        /// Each construction calls CleanSearchFolder on the shared SearchHTMLCreator instance, the
        /// same one GetTemplate and ConvertPersonResponse use for their pages.
        /// </summary>
        public ClientSearchServiceAPI3()
        {
            SearchHTMLCreator.Instance.CleanSearchFolder();
        }
    }
}
