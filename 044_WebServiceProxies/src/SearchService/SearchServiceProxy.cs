/*
 * Asynchronous front end for the search services. Each public method wraps its arguments in a
 * command bound to a service and returns at once, and results reach the caller through the
 * callback. Some commands are added to the inherited Queue; others run through RunCommandAsTask on
 * a dedicated task factory, where exceptions are dropped and the command is disposed afterwards.
 * This one object serves as the general, Fenbera and SolreRio proxy, and each command is bound to
 * Service, Service.FenberaSearchService or Service.SolreRioService. Disposing cancels
 * RunCommandAsTask work that has not started yet.
 */
using System.Collections.Generic;
using Gedcomx.Model;
using FTM.Services;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.SmartClient.Library.Commands;
using WebServiceProxies.SearchService.Commands;
using System;
using Sync.BRATAVO.Model;
using Sync.BRATAVO.JSON;
using System.Threading;
using System.Threading.Tasks;
using FTM.Shared;
using Sync.BRATAVO.FMP.Model;

namespace WebServiceProxies.SearchService
{

    public partial class SearchServiceProxy : ServiceProxy<ISearchService>, ISearchServiceProxy, IFenberaSearchServiceProxy, ISolreRioSearchServiceProxy
    {

        /// <summary>
        /// Runs the RunCommandAsTask work on a LimitedConcurrencyLevelTaskScheduler created with
        /// 10.
        /// </summary>
        private readonly TaskFactory _taskFactory;
        /// <summary>
        /// A single source for the whole proxy. Dispose cancels it, and from then on no
        /// RunCommandAsTask body that has not yet begun will run.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// Chains to the private constructor first, so the cancellation source exists before the
        /// task factory is built.
        /// </summary>
        public SearchServiceProxy()
            : this(new ClientSearchServiceAPI3())
        {
            _taskFactory = new TaskFactory(new LimitedConcurrencyLevelTaskScheduler(10, false));
        }

        private SearchServiceProxy(ISearchService service)
            : base(service)
        {
            _cancellationTokenSource = new CancellationTokenSource();
        }

        /// <summary>
        /// Forwards the translator only when Service is a ClientSearchServiceAPI3; otherwise the
        /// call has no effect.
        /// </summary>
        public void SetTranslator(TaldaTor.Shared.Translators.IEntityTranslatorService translator)
        {
            (Service as ClientSearchServiceAPI3)?.SetTranslator(translator);
        }


        #region FTM Search Service

        /// <summary>
        /// Added to the Queue rather than run as a task, like GetTemplate, GetDenyUrls and the
        /// SolreRio requests.
        /// </summary>
        public void GetProviders(int timeout, CommandWithCallback<ISearchService, SearchProviderType[]>.CallbackType callback)
        {
            Queue.Add(new GetProvidersCommand(Service, timeout, callback));
        }

        public void GetTemplate(int timeout, int providerId, SearchCriteriaType criteria, CommandWithCallback<ISearchService, SearchTemplateType>.CallbackType callback)
        {
            Queue.Add(new GetTemplateCommand(Service, timeout, providerId, criteria, callback));
        }

        public void FetchImage(int timeout, string imageId, string collectionId, CommandWithCallback<ISearchService, Uri>.CallbackType callback)
        {
            // Runs through RunCommandAsTask, so any exception escaping the command's Execute is
            // dropped there and never reaches this caller.
            RunCommandAsTask(new GetImageCommand(Service, timeout, imageId, collectionId, callback));
        }

        public void FetchImageThumbnail(int timeout, string imageId, string collectionId, CommandWithCallback<ISearchService, Uri>.CallbackType callback)
        {
            RunCommandAsTask(new GetImageThumbnailCommand(Service, timeout, imageId, collectionId, callback));
        }

        public void GetQueryTermsResponse(int timeout, string jsonQueryTerms, CommandWithCallback<ISearchService, string>.CallbackType callback)
        {
            RunCommandAsTask(new GetQueryTermsResponseCommand(Service, timeout, jsonQueryTerms, callback));
        }

        public void GetCategoryInfoResponse(int timeout, string jsonRequest, CommandWithCallback<ISearchService, object>.CallbackType callback)
        {
            RunCommandAsTask(new GetCategoryInfoResponseCommand(Service, timeout, jsonRequest, callback));
        }

        public void GetDenyUrls(int timeout, CommandWithCallback<ISearchService, string[]>.CallbackType callback)
        {
            Queue.Add(new GetDenyUrlsCommand(Service, timeout, callback));
        }

        IFamilySearchSearchServiceProxy ISearchServiceProxy.FamilySearchProxy { get; }

        #endregion FTM Search Service

        #region FMP Service API

        /// <summary>
        /// This same object serves as the SolreRio proxy. Its commands use
        /// Service.SolreRioService rather than Service.
        /// </summary>
        ISolreRioSearchServiceProxy ISearchServiceProxy.SolreRioProxy => this;
        void ISolreRioSearchServiceProxy.GetMatchPersonResponse(int timeout, Tuple<string, string> searchRequestData, CommandWithCallback<ISolreRioSearchService, string>.CallbackType callback)
        {
            Queue.Add(new Commands.SolreRio.GetMatchPersonResponseCommand(Service.SolreRioService, timeout, searchRequestData, callback));
        }

        void ISolreRioSearchServiceProxy.GetHintsResponse(int timeout, string searchRequestData, CommandWithCallback<ISolreRioSearchService, string>.CallbackType callback)
        {
            Queue.Add(new Commands.SolreRio.GetHintsResponseCommand(Service.SolreRioService, timeout, searchRequestData, callback));
        }

        void ISolreRioSearchServiceProxy.GetHintResponse(int timeout, string searchRequestData, CommandWithCallback<ISolreRioSearchService, string>.CallbackType callback)
        {
            Queue.Add(new Commands.SolreRio.GetHintResponseCommand(Service.SolreRioService, timeout, searchRequestData, callback));
        }

        void ISolreRioSearchServiceProxy.GetUpdateStatusResponse(int timeout, Tuple<string, string> searchRequestData, CommandWithCallback<ISolreRioSearchService, string>.CallbackType callback)
        {
            Queue.Add(new Commands.SolreRio.GetUpdateHintStateCommand(Service.SolreRioService, timeout, searchRequestData, callback));
        }

        void ISolreRioSearchServiceProxy.GetSearchPersonResponse(int timeout, string searchRequestData, CommandWithCallback<ISolreRioSearchService, FMPSearchResponse>.CallbackType callback)
        {
            Queue.Add(new Commands.SolreRio.GetSearchPersonCommand(Service.SolreRioService, timeout, searchRequestData, callback));
        }
        #endregion FMP API

        /// <summary>
        /// This same object also serves as the Fenbera proxy.
        /// </summary>
        IFenberaSearchServiceProxy ISearchServiceProxy.FenberaSearchProxy => this;

        #region Fenbera Search Service - Direct calls to BRATAVO

        /// <summary>
        /// Goes through Service.FenberaSearchService, while the other calls in this region pass
        /// Service itself.
        /// </summary>
        public void GetSearchRecordResponse(int timeout, API3DocumentsRequest request, CommandWithCallback<IFenberaSearchService, string>.CallbackType callback)
        {
            RunCommandAsTask(new GetSearchRecordResponseCommand(Service.FenberaSearchService, timeout, request, callback));
        }

        public void GetSearchRecordsResponse(int timeout, IList<string> gidList, CommandWithCallback<ISearchService, string>.CallbackType callback)
        {
            RunCommandAsTask(new GetHintRecordsResponseCommand(Service, timeout, gidList, callback));
        }

        public void GetAllCategories(int timeout, CommandWithCallback<ISearchService, Sync.BRATAVO.Model.CategoryNamesResponse>.CallbackType callback)
        {
            RunCommandAsTask(new GetAllCategoriesResponseCommand(Service, timeout, callback));
        }

        public void GetSearchFormMetadataResponse(int timeout, Sync.BRATAVO.Model.CategorySearchFormMetadataRequest request, CommandWithCallback<ISearchService, SearchFormMetadataResponse>.CallbackType callback)
        {
            RunCommandAsTask(new GetSearchFormMetadataResponseCommand(Service, timeout, request, callback));
        }

        #endregion Fenbera Search Service - Direct calls to BRATAVO

        public void FetchRecord(int timeout, string moniker, CommandWithCallback<ISearchService, Tuple<string, GetPersonResponse, RecordType, string>>.CallbackType callback)
        {
            RunCommandAsTask(new FetchRecordCommand(Service, timeout, moniker, callback));
        }

        public void GetHitCountResponse(int timeout, string queryTerms, CommandWithCallback<ISearchService, string>.CallbackType callback)
        {
            RunCommandAsTask(new GetHitCountResponseCommand(Service, timeout, queryTerms, callback));
        }

        public void GetCollectionProvider(int timeout, string request, CommandWithCallback<ISearchService, string>.CallbackType callback)
        {
            RunCommandAsTask(new GetCollectionProviderResponseCommand(Service, timeout, request, callback));
        }
        /// <summary>
        /// Cancelling happens only on an explicit Dispose, before the base class cleans up, so
        /// tasks still waiting in the scheduler are skipped.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
              _cancellationTokenSource?.Cancel();
            }
            base.Dispose(disposing);
        }

        private void RunCommandAsTask(ICommand command)
        {
            // Captured in a local so the task checks the same source whose token it was started
            // with.
            var cancellationTokenSource = _cancellationTokenSource;
            _taskFactory.StartNew(() =>
            {
                // Catches a cancel that arrives after the task has been scheduled but before its
                // body starts.
                if (cancellationTokenSource.IsCancellationRequested)
                    return;

                try
                {
                    // Any exception from Execute is caught and discarded. The finally block then
                    // disposes the command in every case, if it implements IDisposable.
                    command.Execute();
                }
                catch (Exception)
                {
                }
                finally
                {
                    (command as IDisposable)?.Dispose();
                }
            }, cancellationTokenSource.Token);
        }
    }
}
