using System;
using FTM.Services;
using Microsoft.Practices.SmartClient.Library.Commands;
using TaldaTor.Shared.Translators;

namespace WebServiceProxies.SearchService
{
	 /// <summary>
	 /// Callback counterpart of ISearchService. Each method takes a timeout and hands its result to
	 /// a callback typed on ISearchService instead of returning it.
	 /// </summary>
	 public interface ISearchServiceProxy : IDisposable
    {
	   /// <summary>
	   /// The three provider proxies are get-only properties, and provider-specific calls are
	   /// reached through them.
	   /// </summary>
	   IFenberaSearchServiceProxy FenberaSearchProxy { get; }
	   IFamilySearchSearchServiceProxy FamilySearchProxy { get; }
	   ISolreRioSearchServiceProxy SolreRioProxy { get; }

	   /// <summary>
	   /// Fetch the list of data providers
	   /// </summary>
	   /// <param name="timeout" type="Int32">
	   /// <para>
	   /// The duration in seconds to wait for a timeout - see SearchService.Timeout.Seconds
	   /// </para>
	   /// </param>
	   /// <param name="callback" type="System.Action">
	   /// <para>
	   /// An array of provider type structures that define available search providers
	   /// </para>
	   /// </param>
	   void GetProviders(int timeout, CommandWithCallback<ISearchService, SearchProviderType[]>.CallbackType callback);

	   /// <summary>
	   /// Fetch a search form template
	   /// </summary>
	   /// <param name="timeout" type="Int32">
	   /// <para>
	   /// The duration in seconds to wait for a timeout - see SearchService.Timeout.Seconds
	   /// </para>
	   /// </param>
	   /// <param name="providerId" type="Int32">
	   /// <para>
	   /// The Id of the provider whose search template is desired
	   /// </para>
	   /// </param>
	   /// <param name="criteria" type="SearchCriteriaType">
	   /// <para>
	   /// Filter criteria dictating query op/values used by template
	   /// </para>
	   /// </param>
	   /// <param name="callback" type="System.Action">
	   /// <para>
	   /// The template as specified by the structure
	   /// </para>
	   /// </param>
	   void GetTemplate(int timeout, Int32 providerId, SearchCriteriaType criteria, CommandWithCallback<ISearchService, SearchTemplateType>.CallbackType callback);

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
	   void FetchImage(int timeout, string imageId, string collectionId, CommandWithCallback<ISearchService, Uri>.CallbackType callback);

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
	   void FetchImageThumbnail(int timeout, string imageId, string collectionId, CommandWithCallback<ISearchService, Uri>.CallbackType callback);

	   /// <summary>
	   /// The timeout is in seconds, as for the documented methods. The query terms go in as a
	   /// string and the reply comes back as a string.
	   /// </summary>
	   void GetQueryTermsResponse(int timeout, string jsonQueryTerms, CommandWithCallback<ISearchService, string>.CallbackType callback);
	   /// <summary>
	   /// As on the service side, the result arrives as object, so the callback must cast it.
	   /// </summary>
	   void GetCategoryInfoResponse(int timeout, string jsonRequest, CommandWithCallback<ISearchService, object>.CallbackType callback);

	   /// <summary>
	   /// The callback receives the same string array that ISearchService.GetDenyUrls returns:
	   /// domains that deny web site previews.
	   /// </summary>
	   void GetDenyUrls(int timeout, CommandWithCallback<ISearchService, string[]>.CallbackType callback);
	   
	   /// <summary>
	   /// The translator is supplied through this setter rather than as an argument on each call.
	   /// </summary>
	   void SetTranslator(IEntityTranslatorService Translator);
	 }
}
