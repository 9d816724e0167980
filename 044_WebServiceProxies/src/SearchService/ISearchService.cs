using System;
using FTM.Services;
using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.SearchService
{
	 /// <summary>
	 /// Synchronous entry point for search. The timeout comes from ISupportsTimeout. Record status
	 /// is passed as a plain int, so both sides must agree on its values. A status is addressed by
	 /// provider ID, moniker and PersonType context together, so changing any one of them reads or
	 /// writes a different entry.
	 /// </summary>
	 public interface ISearchService : ISupportsTimeout
    {
	   /// <summary>
	   /// Only the Fenbera and SolreRio services hang off this interface. FamilySearch has its
	   /// own IFamilySearchSearchService.
	   /// </summary>
	   IFenberaSearchService FenberaSearchService { get; }
	   ISolreRioSearchService SolreRioService { get; }

	   /// <summary>
	   /// Fetch the list of data providers
	   /// </summary>
	   /// <returns type="SearchProviderType[]">
	   /// <para>
	   /// Array of provider type structures that define available search providers
	   /// </para>
	   /// </returns>
	   SearchProviderType[] GetProviders();

	   /// <summary>
	   /// Fetch a search form template
	   /// </summary>
	   /// <param name="providerId" type="Int32">
	   /// <para>
	   /// The Id of the provider whose search template is desired
	   /// </para>
	   /// </param>
	   /// <param name="criteria" type="SearchCriteriaType">
	   /// <para>
	   /// Criteria for the desired template
	   /// </para>
	   /// </param>
	   /// <returns type="SearchTemplateType">
	   /// <para>
	   /// Template as specified by the structure
	   /// </para>
	   /// </returns>
	   SearchTemplateType GetTemplate(Int32 providerId, SearchCriteriaType criteria);

	   /// <summary>
	   /// Fetch a search form template
	   /// </summary>
	   /// <param name="imageId" type="string">
	   /// <para>
	   /// The ID of the image to fetch
	   /// </para>
	   /// </param>
	   /// <param name="collectionId" type="string">
	   /// <para>
	   /// The ID of the collection that the image belongs to
	   /// </para>
	   /// </param>
	   /// <returns type="System.Uri">
	   /// <para>
	   /// The uri of the record image
	   /// </para>
	   /// </returns>
	   Uri FetchImage(string imageId, string collectionId);

	   /// <summary>
	   /// Fetch the uri of the thumbnail for a specified image
	   /// </summary>
	   /// <param name="imageId" type="string">
	   /// <para>
	   /// The ID of the image to fetch
	   /// </para>
	   /// </param>
	   /// <param name="collectionId" type="string">
	   /// <para>
	   /// The ID of the collection that the image belongs to
	   /// </para>
	   /// </param>
	   /// <returns type="System.Uri">
	   /// <para>
	   /// The uri of the record image
	   /// </para>
	   /// </returns>
	   Uri FetchImageThumbnail(string imageId, string collectionId);

	   /// <summary>
	   /// Fetch the full uri for the specified media
	   /// </summary>
	   /// <param name="mediaId" type="string">
	   /// <para>
	   /// The media ID
	   /// </para>
	   /// </param>
	   /// <param name="collectionId" type="string">
	   /// <para>
	   /// The ID of the collection that the image belongs to
	   /// </para>
	   /// </param>
	   /// <returns type="System.Uri">
	   /// <para>
	   /// The uri of the selected media
	   /// </para>
	   /// </returns>
	   Uri FetchMedia(string mediaId, string collectionId);

	   /// <summary>
	   /// Takes the query terms as JSON text and returns the reply as a string, leaving any parsing
	   /// to the caller.
	   /// </summary>
	   string GetQueryTermsResponse(string jsonQueryTerms);
	   /// <summary>
	   /// The result is typed as object, so callers must cast it.
	   /// </summary>
	   object GetCategoryInfoResponse(string jsonRequest);

	   /// <summary>
	   /// Obtain the StatusType for the record with moniker and modelType "Person" specified
	   /// </summary>
	   int GetRecordStatus(int providerId, string moniker, PersonType context);

	   /// <summary>
	   /// Store the StatusType for the record with moniker and model typt "Person" specified
	   /// </summary>
	   void SetRecordStatus(int providerId, string moniker, PersonType context, int status);

	   /// <summary>
	   /// Obtain the provider form the specified context all upserted records with matching status that may be deleted
	   /// </summary>
	   string[] GetRecordsByStatus(int providerId, PersonType context, int status);

	   /// <summary>
	   /// Send the people's hint state to the provider, or fetch it back
	   /// </summary>
	   void PushHints(int providerId, PersonType[] people);
	   void PullHints(int providerId, PersonType[] people);

	   /// <summary>
	   /// List of domains that deny web site previews
	   /// </summary>
	   string[] GetDenyUrls();
	}
}
