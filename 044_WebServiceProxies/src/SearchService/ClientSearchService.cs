/*
 * Client side of the search web service. Every method that talks to the service follows the same
 * steps: call FTMSecurity.EstablishCredentials, open a fresh channel from
 * ServiceFactory.CreateSearchService with the current Timeout, make one remote call, close the
 * channel and return the reply. No channel or reply is kept between calls, so the methods can be
 * called in any order. On any exception the channel is aborted if it has faulted, and the
 * exception is rethrown unchanged. The methods differ only in the two credential flags they pass
 * and in how they reshape the reply, such as copying an array or pairing a record with its
 * moniker.
 */
using System.Collections.Generic;
using FTM.Services;
using FTM.Services.Wcf;
using System;
using TaldaTor.Shared;
using Microsoft.Practices.SmartClient.Library.Commands;
using System.ServiceModel;
using FTM.Data.DB;

using Microsoft.Practices.CompositeUI.EventBroker;

using Sync.BRATAVO.JSON;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Translators;
using WebServiceProxies.SearchService.Commands;



using Sync.BRATAVO.FMP.Model;
using FTM.Shared;

using WebServiceProxies.SearchService.Commands.SolreRio;

namespace WebServiceProxies.SearchService
{
    /// <summary>
    /// Declares no fields of its own. Timeout is read again each time a channel is created, so a
    /// changed value applies from the next call onward.
    /// </summary>
    public class ClientSearchService : ClientService, ISearchService, ISupportsTimeout
    {

        public ClientSearchService()
        {
        }        

        public SearchProviderType[] GetProviders()
        {
            // Collecting into a list and returning ToArray gives the caller its own array,
            // separate from the one the channel produced.
            List<SearchProviderType> list = new List<SearchProviderType>();

            // Declared outside try so the catch block can tell whether a channel existed before
            // the failure.
            FTM.Services.Wcf.ISearchService svc = null;

            try
            {
                // Credentials are set before the channel is created. Both flags are true here, as
                // they are in GetTemplate, FetchRecord and GetHint.
                FTMSecurity.EstablishCredentials(true, true);
                // A new channel is made for each call and takes the Timeout value in force right
                // now.
                svc = ServiceFactory.CreateSearchService(Timeout);
                list.AddRange(svc.GetProviders());
                ((IClientChannel)svc).Close();
            }
            catch
            {
                // svc is still null if EstablishCredentials or channel creation threw, and the
                // null test stops the catch block from masking that first error with a new one. A
                // faulted WCF channel cannot be closed cleanly, so Abort tears it down instead; a
                // channel in any other state is left as it is.
                if (svc != null && ((IClientChannel)svc).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)svc).Abort();
                }
                // The bare throw rethrows the same exception object with its original stack trace.
                throw;
            }

            return list.ToArray();
        }

        public SearchTemplateType GetTemplate(int providerId, SearchCriteriaType criteria)
        {
            FTM.Services.Wcf.ISearchService svc = null;
            SearchTemplateType template = null;
            try
            {
                FTMSecurity.EstablishCredentials(true, true);
                svc = ServiceFactory.CreateSearchService(Timeout);
                template = svc.GetTemplate(providerId, criteria);
                ((IClientChannel)svc).Close();
            }
            catch
            {
                if (svc != null && ((IClientChannel)svc).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)svc).Abort();
                }
                throw;
            }
            // This line is reached only after the call and Close succeed, because any failure
            // leaves through the rethrow. A null here therefore comes from the service itself, not
            // from an error.
            return template;
        }


        public string GetQueryTermsResponse(string jsonQueryTerms)
        {
            throw new NotImplementedException();
        }

        public object GetCategoryInfoResponse(string jsonRequest)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns the fetched record together with the moniker it was asked for, so each reply
        /// carries the key of its request.
        /// </summary>
        public Tuple<RecordType, string> FetchRecord(int providerId, string moniker)
        {
            FTM.Services.Wcf.ISearchService svc = null;
            RecordType record = null;
            try
            {
                FTMSecurity.EstablishCredentials(true, true);
                svc = ServiceFactory.CreateSearchService(Timeout);
                record = svc.FetchRecord(providerId, moniker);
                ((IClientChannel)svc).Close();
            }
            catch
            {
                if (svc != null && ((IClientChannel)svc).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)svc).Abort();
                }
                throw;
            }

            return Tuple.Create(record, moniker);
        }

        public Uri FetchImage(string mediaId, string collectionId)
        {
            return null;
        }

        public Uri FetchImageThumbnail(string mediaId, string collectionId)
        {
            return null;
        }

        public Uri FetchMedia(string mediaId, string collectionId)
        {
            return null;
        }

        public HintType GetHint(int providerId, SearchCriteriaType criteria)
        {
            FTM.Services.Wcf.ISearchService svc = null;
            HintType hint = null;
            try
            {
                FTMSecurity.EstablishCredentials(true, true);
                svc = ServiceFactory.CreateSearchService(Timeout);
                hint = svc.GetHint(providerId, criteria);
                ((IClientChannel)svc).Close();
            }
            catch
            {
                if (svc != null && ((IClientChannel)svc).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)svc).Abort();
                }
                throw;
            }
            return hint;
        }

        /// <summary>
        /// Returns nothing, so success is shown only by the absence of an exception.
        /// </summary>
        public void PushHints(int providerId, PersonType[] people)
        {
            FTM.Services.Wcf.ISearchService svc = null;
            try
            {
                // The first credential flag is false here, as it is in PullHints and in the three
                // record-status methods, unlike the lookup calls above.
                FTMSecurity.EstablishCredentials(false, true);
                svc = ServiceFactory.CreateSearchService(Timeout);
                svc.PushHints(providerId, people);
                ((IClientChannel)svc).Close();
            }
            catch
            {
                if (svc != null && ((IClientChannel)svc).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)svc).Abort();
                }
                throw;
            }
        }

        public void PullHints(int providerId, PersonType[] people)
        {
            FTM.Services.Wcf.ISearchService svc = null;
            try
            {
                FTMSecurity.EstablishCredentials(false, true);
                svc = ServiceFactory.CreateSearchService(Timeout);
                svc.PullHints(providerId, people);
                ((IClientChannel)svc).Close();
            }
            catch
            {
                if (svc != null && ((IClientChannel)svc).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)svc).Abort();
                }
                throw;
            }

        }

        /// <summary>
        /// Maps onto the service's GetPersonRecordStatus. SetRecordStatus and GetRecordsByStatus
        /// likewise map to the Person-prefixed service calls.
        /// </summary>
        public int GetRecordStatus(int providerId, string moniker, PersonType context)
        {
            FTM.Services.Wcf.ISearchService svc = null;
            int status = 0;
            try
            {
                FTMSecurity.EstablishCredentials(false, true);
                svc = ServiceFactory.CreateSearchService(Timeout);
                status = svc.GetPersonRecordStatus(providerId, moniker, context);
                ((IClientChannel)svc).Close();
            }
            catch
            {
                if (svc != null && ((IClientChannel)svc).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)svc).Abort();
                }
                throw;
            }
            return status;
        }

        public void SetRecordStatus(int providerId, string moniker, PersonType context, int status)
        {
            FTM.Services.Wcf.ISearchService svc = null;
            try
            {
                FTMSecurity.EstablishCredentials(false, true);
                svc = ServiceFactory.CreateSearchService(Timeout);
                svc.SetPersonRecordStatus(providerId, moniker, context, status);
                ((IClientChannel)svc).Close();
            }
            catch
            {
                if (svc != null && ((IClientChannel)svc).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)svc).Abort();
                }
                throw;
            }
        }

        public string[] GetRecordsByStatus(int providerId, PersonType context, int status)
        {
            List<string> list = new List<string>();
            FTM.Services.Wcf.ISearchService svc = null;
            try
            {
                FTMSecurity.EstablishCredentials(false, true);
                svc = ServiceFactory.CreateSearchService(Timeout);
                // Same copy into a fresh array as in GetProviders.
                list.AddRange(svc.GetPersonRecordsByStatus(providerId, context, status));
                ((IClientChannel)svc).Close();
            }
            catch
            {
                if (svc != null && ((IClientChannel)svc).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)svc).Abort();
                }
                throw;
            }
            return list.ToArray();
        }


        #region ISearchService Implementation

        /// <summary>
        /// Unlike the other methods, this one returns from inside try right after Close, so the
        /// list is handed back only once the channel has closed without error.
        /// </summary>
        public string[] GetDenyUrls()
        {
            FTM.Services.Wcf.ISearchService svc = null;
            try
            {
                // This is the only call with the credential flags reversed: the first is true and
                // the second is false.
                FTMSecurity.EstablishCredentials(true, false);
                svc = ServiceFactory.CreateSearchService(Timeout);
                string[] denyUrls = svc.GetDenyUrls();
                ((IClientChannel)svc).Close();
                return denyUrls;
            }
            catch
            {
                if (svc != null && ((IClientChannel)svc).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)svc).Abort();
                }
                throw;
            }
        }

        #endregion ISearchService Implementation

        #region ISearchService Implementation

        IFenberaSearchService ISearchService.FenberaSearchService
        {
            get { return null; }
        }

        #endregion ISearchService Implementation

        public ISolreRioSearchService SolreRioService
        {
            get;
        }
    }
}
