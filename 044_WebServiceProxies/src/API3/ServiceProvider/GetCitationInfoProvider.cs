/*
 * Downloads citations for a list of evidence ids using several parallel tasks. The ids are first
 * cut into batches of packCitationsCount and queued. Each task takes batches from the shared queue
 * under a lock, posts them to the getcitations endpoint and appends the results to a shared list
 * under a second lock. When a batch fails with an API error, a batch of several ids is retried one
 * id at a time, and the shared HasErrors flag ends the task loops once a failure counts as
 * unrecoverable. CheckForTimeOut tells a timeout apart from other service errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FTM.Shared;
using FTM.Shared.Logging;
using FTM.Sync.Shared;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;
using WebServiceProxies.API3.Exception;

using static FTM.Shared.Utils;
using System.Threading;
using System.Collections.Concurrent;
using System.ServiceModel.Description;
using Sync.BRATAVO;

namespace WebServiceProxies.API3.ServiceProvider
{
    public static class GetCitationInfoProvider
    {
        public static IEnumerable<Citation> GetCitationsInfo(IList<Gid> evidenceIdList,
            int packCitationsCount, int MaxTaskCount)
        {
            List<Citation> citationsCollection = new List<Citation>();
            List<Gid> lstCitations = new List<Gid>();
            Queue<List<Gid>> queueOfCitations = new Queue<List<Gid>>();
            object queueOfCitationsLock = new object();
            object downloadTreeLock = new object();

            // Shared by all tasks and by the one-by-one fallback; each task checks it after every
            // batch and stops looping once it is true.
            bool HasErrors = false;

            // Fallback for a failed batch: each citation is requested alone, so one bad id does
            // not lose the others. Returns null on the first timeout, which drops citations
            // already gathered for that batch; a non-API exception stops all tasks and is rethrown.
            Func<List<Gid>, GetCitationsResponse> actionGetCitationsOneByOne = (listOfCitations) =>
            {
                GetCitationsResponse resGetCitationsResponse = new GetCitationsResponse()
                {
                    Container = new Container()
                    {
                        Citations = new List<Citation>()
                    }
                };

                Guid uid = Guid.NewGuid();
                foreach (var citation in listOfCitations)
                {
                    var restRequest = new API3PostRequest("/btas/person/getcitations");
                    var requestData = new GetCitationsRequest(new List<Gid>() { citation });
                    BaseServiceProvider<GetCitationsRequest, GetCitationsResponse> provider =
                        new BaseServiceProvider<GetCitationsRequest, GetCitationsResponse>(restRequest, requestData);

                    GetCitationsResponse resultRequestCitations = null;
                    try
                    {
                        resultRequestCitations = provider.SendRequest();
                    }
                    catch (API3ResponseException<GetCitationsRequest, GetCitationsResponse> apiEx)
                    {
                        resultRequestCitations = apiEx.Response;
                        if (CheckForTimeOut(resultRequestCitations))
                        {
                            return null;
                        }
                    }
                    catch (System.Exception)
                    {
                        HasErrors = true;
                        throw;
                    }

                    if (resultRequestCitations?.Container?.Citations?.Count > 0)
                    {
                        resGetCitationsResponse.Container.Citations.AddRange(resultRequestCitations.Container.Citations);
                    }
                }
                return resGetCitationsResponse;
            };

            //Action for parallel tasks
            Action actionGetCitations = new Action(() =>
            {
                do
                {
                    List<Gid> citationList = null;
                    // A quick check without the lock lets a task stop early; the check is repeated
                    // inside the lock because another task may take the last batch in between.
                    if (queueOfCitations.Count == 0)
                    {
                        break;
                    }

                    lock (queueOfCitationsLock)
                    {
                        if (queueOfCitations.Count != 0)
                        {
                            citationList = queueOfCitations.Dequeue();
                        }
                    }

                    // A null list means another task emptied the queue first, so this task ends.
                    if (citationList == null)
                    {
                        break;
                    }

                    var restRequest = new API3PostRequest("/btas/person/getcitations");
                    var requestData = new GetCitationsRequest(citationList);
                    var provider = new BaseServiceProvider<GetCitationsRequest, GetCitationsResponse>(restRequest, requestData);

                    GetCitationsResponse resGetCitationsResponse;
                    try
                    {
                        resGetCitationsResponse = provider.SendRequest();
                    }
                    catch (API3ResponseException<GetCitationsRequest, GetCitationsResponse> apiEx)
                    {
                        resGetCitationsResponse = apiEx.Response;

                        bool needReload = true;

                        // A ServiceException or ObjectNotFound reply needs no reload when every
                        // listed error is ObjectNotFound. Any other error code in the list, or any
                        // other top-level code, keeps needReload true.
                        if (resGetCitationsResponse != null &&
                            (resGetCitationsResponse.ErrorCode == (int)ErrorCodes.ServiceException ||
                                resGetCitationsResponse.ErrorCode == (int)ErrorCodes.ObjectNotFound))
                        {
                            needReload = false;
                            foreach (var error in resGetCitationsResponse.Errors.Values)
                            {
                                if (error?.Code != (int)ErrorCodes.ObjectNotFound)
                                {
                                    needReload = true;
                                    break;
                                }
                            }
                        }

                        if (needReload)
                        {
                            // A single-id batch cannot be split further, so it counts as a failure
                            // only when the error is a timeout; other errors for one id leave the
                            // loop running.
                            if (citationList.Count == 1)
                            {
                                needReload = CheckForTimeOut(resGetCitationsResponse);
                            }
                            else
                            {
                                //try find which citation was causing errors
                                //try to load one by one
                                resGetCitationsResponse = actionGetCitationsOneByOne(citationList);
                                // The fallback returns null on a timeout, and a batch where no
                                // single id gave a citation is also treated as a failure.
                                needReload = (resGetCitationsResponse?.Container?.Citations?.Count ?? 0) == 0;
                            }
                        }

                        // The flag takes this batch's outcome, so this task's loop ends after it
                        // when needReload is true.
                        HasErrors = needReload;
                    }
                    catch (System.Exception)
                    {
                        // The other tasks stop after their current batch, and the failure reaches
                        // the caller instead of the citations gathered so far.
                        resGetCitationsResponse = null;
                        HasErrors = true;
                        throw;
                    }

                    if (resGetCitationsResponse?.Container != null &&
                        resGetCitationsResponse.Container.Citations != null &&
                        resGetCitationsResponse.Container.Citations.Count > 0)
                    {
                        // Tasks add to the shared list concurrently, so AddRange runs under its
                        // own lock, separate from the queue lock.
                        lock (downloadTreeLock)
                        {
                            citationsCollection.AddRange(resGetCitationsResponse.Container.Citations);
                        }
                    }

                    Thread.Sleep(1);
                } while (!HasErrors);
            });

            //Create packages 
            for (int i = 0; i < evidenceIdList.Count; i++)
            {
                //Pack citation ids by packCitationsCount or less (if they have ended)
                lstCitations.Add(evidenceIdList[i]);
                // With packCitationsCount 3 and 7 ids, two full batches of 3 are queued here and
                // the last id is queued after the loop. A count of zero or less never matches, so
                // all ids end up in one batch.
                if (lstCitations.Count == packCitationsCount)
                {
                    // A copy is queued because lstCitations is cleared and refilled for the next
                    // batch.
                    queueOfCitations.Enqueue(lstCitations.ToList());
                    lstCitations.Clear(); 
                }
            }
            //if something was left after all packages created - added it to queqe as well
            if (lstCitations.Count > 0)
            {
                // The last, partial batch is queued as the list itself, since it is no longer
                // refilled.
                queueOfCitations.Enqueue(lstCitations);
            }


            //Task for each process running the action's
           Task.WaitAll(RunParallelTasksWithAction(actionGetCitations, MaxTaskCount));

            // Returned only after every task ends; empty when no id was given or every batch
            // failed with an API error. A non-API exception in any task is thrown from WaitAll.
            return citationsCollection;
        }

        /// <summary>
        /// Returns true only when some error entry has the key "ServiceException", the
        /// ServiceException code and a message containing "operation has timed out" in any letter
        /// case. A null response or a null or empty error map gives false.
        /// </summary>
        private static bool CheckForTimeOut(BaseResponse apiResponse)
        {
            bool res = false;

            if ((apiResponse?.Errors?.Count ?? 0) == 0)
            {
                return res;
            }

            foreach (var error in apiResponse.Errors)
            {
                if (error.Key?.Equals("ServiceException") == true &&
                    error.Value?.Code == (int)ErrorCodes.ServiceException)
                {
                    if (error.Value?.Message?.ToLowerInvariant()?.Contains("operation has timed out") == true)
                    {
                        res = true;
                        break;
                    }
                }
            }

            return res;
        }

    }
}
