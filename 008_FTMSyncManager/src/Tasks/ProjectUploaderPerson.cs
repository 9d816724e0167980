/*
 * Uploads a Project's people marked Add, Modify or Delete to the online tree through the API3
 * service providers. It works in batches of 50 people or a caller-given size, often on several
 * parallel tasks. Add creates placeholder persons for new people, turns them into Modify entries
 * and sets the writer's MapGid, which Upload checks before its placeholder cleanup. Upload runs
 * deletes, the spouse-less union facts, the main person updates, that cleanup and the root person,
 * in that order. Most calls check API3ThrottleManager first; on a 429 they record the last success
 * time, lower the task count and retry or requeue the unsent work.
 */
using System.Collections.Concurrent;
using FTM.Data.NextDB;
using FTM.Shared;
using FTM.Sync.Data;
using FTM.Sync.Manager.Helpers;
using FTM.Sync.Shared;
using FTM.Sync.Shared.API3;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WebServiceProxies.API3.Exception;
using WebServiceProxies.API3.ServiceProvider;
using WebServiceProxies.SyncService;
using IRestRequest = Sync.BRATAVO.IRestRequest;
using RequestPerson = Sync.BRATAVO.Model.Person;
using SyncApi = Sync.BRATAVO;
using SyncJson = Sync.BRATAVO.JSON;
using SyncModel = Sync.BRATAVO.Model;

namespace FTM.Sync.Manager.Tasks
{
	internal class ProjectUploaderPerson
	{
		/// <summary>
		/// Not readonly because Upload passes it by ref to _writer.UpdateProject, which receives
		/// the field itself and may assign a new Project to it.
		/// </summary>
		private Project _project;
		private readonly SyncManager _syncManager;
		private readonly AP3TreesDataWriter _writer;
		/// <summary>
		/// Invoked each time a throttle check finds API3ThrottleManager in throttle. Wherever it is
		/// invoked, except in GetTreeMdUsingEmptyPersonCreation,
		/// _wasOnlineTreeChangedSinceThrottleStart is asked next, and a true result aborts with
		/// TreeWasModifiedException.
		/// </summary>
		private Action _onWaitingFenbera429Response;
		/// <summary>
		/// Called without a null check, so a delegate must be supplied. A true result means the
		/// online tree changed while throttled, and the current step throws
		/// TreeWasModifiedException.
		/// </summary>
		private Func<bool> _wasOnlineTreeChangedSinceThrottleStart;

		/// <summary>
		/// Holds two things per person gid, both filled by GetPersonsOnlineInfo: the attribute ids
		/// of the online names, genders and events in one set, and the online relations as target
		/// gid to relation type. Entries are only added here, never replaced or removed, so later
		/// lookups reuse the first downloaded snapshot for the life of this instance.
		/// </summary>
		private readonly ConcurrentDictionary<SyncModel.Gid,
			Tuple<HashSet<string>, Dictionary<SyncModel.Gid, SyncModel.FamilyRelation.TEnum>>> cacheForPersonInfo =
			new ConcurrentDictionary<SyncModel.Gid, Tuple<HashSet<string>, Dictionary<SyncModel.Gid, SyncModel.FamilyRelation.TEnum>>>();

		public ProjectUploaderPerson(Project project, SyncManager syncManager, AP3TreesDataWriter writer, Action onWaitingFenbera429Response, Func<bool> wasOnlineTreeChangedSinceThrottleStart)
		{
			_project = project;
			_syncManager = syncManager;
			_writer = writer;
			_onWaitingFenbera429Response = onWaitingFenbera429Response;
			_wasOnlineTreeChangedSinceThrottleStart = wasOnlineTreeChangedSinceThrottleStart;
		}

		/// <summary>
		/// Runs the update half of the sync for people marked Delete or Modify. The steps run in
		/// order on the calling thread, and some fan out to parallel tasks: deletes, the
		/// spouse-less union fact pass (whose fact id map is merged into _project), the main person
		/// update, optional placeholder cleanup, root person, and finally the merge of the
		/// attribute ids returned by the person update. decreaseTaskCount is called on each 429;
		/// where a step keeps a task limit, its result becomes the new limit.
		/// </summary>
		internal void Upload(int numberItemsInRequest, bool needCleanEmpty, int max_thread_count, Func<int> decreaseTaskCount, HashSet<string> ignoreUnchangedUnionFacts)
		{
			// Delete and the shared-fact pass take this copy by ref and may lower it after a 429.
			// The main person update is handed the original max_thread_count, not this copy.
			var max_task_count = max_thread_count;
			var state = _syncManager.GetCurrentState();
			List<Person> deletedPerson = _project.People.Where(x => x.Operation == OperationType.Delete).ToList();
			List<Person> updatedPerson = _project.People.Where(x => x.Operation == OperationType.Modify).ToList();
			int total = deletedPerson.Count + updatedPerson.Count;
			// Filled by Delete with the gids of each delete batch it sends. Its size is the count
			// shown in the progress text.
			HashSet<SyncModel.Gid> syncedGids = new HashSet<SyncModel.Gid>();
			string peopleString = GetIndividualString(total);
			if (total > 0)
			{
				// Starts a blocking progress stage at 0 of total. No stage is opened when nothing
				// is to be deleted or modified.
				_syncManager.OnCurrentProgressIsBlock(string.Format(GlobalStrings.SyncPeopleFormatter, syncedGids.Count, total, peopleString), total);
			}

			Delete(deletedPerson, syncedGids, total, peopleString, numberItemsInRequest, state.TreeId, decreaseTaskCount, ref max_task_count);
			var updatedFacts = UploadChangedSharedFactsWithNullSpoused(updatedPerson, decreaseTaskCount, ref max_task_count, ignoreUnchangedUnionFacts);
			// A null or empty map from the shared-fact pass leaves _project untouched.
			if (updatedFacts != null && updatedFacts.Any())
			{
				_writer.UpdateProject(updatedFacts, ref _project);
			}

			var updatedPersons = MakeUpdatePersonsFenberaTree(updatedPerson, max_thread_count, decreaseTaskCount, ignoreUnchangedUnionFacts);

			// needCleanEmpty comes from Add, which sets it when a placeholder batch failed or hit
			// a 429. Cleanup also needs the writer to hold a non-empty MapGid; the
			// null-conditional access makes a null writer or map skip it.
			if (needCleanEmpty && _writer?.MapGid?.Count > 0)
			{
				DeleteFailedEmptyPersons(state.TreeId, numberItemsInRequest, decreaseTaskCount);
			}

			RootPerson(decreaseTaskCount);
			_writer.UpdateProject(updatedPersons, ref _project);
		}

		/// <summary>
		/// Deletes the given event ids from online persons without sending anything else for them.
		/// Each tuple is (person gid, event id). Tuples are grouped by gid, each group becomes one
		/// person entry marked Update whose events are marked Delete, and numberItemsInRequest
		/// persons go into each request. Failed responses are logged and skipped; only non-429
		/// exceptions and TreeWasModifiedException leave the method.
		/// </summary>
		public void InstrumentalEventDelete(List<(SyncModel.Gid, string)> instrumentalDeleteList, int numberItemsInRequest, Action decreaseTaskCount)
		{
			if (instrumentalDeleteList == null || !instrumentalDeleteList.Any())
			{
				return;
			}

			// GroupBy keeps gids in order of first appearance. For example,
			// (g1,e1),(g2,e2),(g1,e3) becomes g1 with e1 and e3, then g2 with e2.
			var groups = instrumentalDeleteList
				.GroupBy(fact => fact.Item1)
				.Select(newGroup => newGroup);

			// A new container is made after each full batch, so batches already in requestList are
			// not changed further.
			SyncJson.API3UpdateContainerRequest GetNewRequestContainer()
			{
				return new SyncJson.API3UpdateContainerRequest()
				       {
					       Container = new SyncModel.Container(
						       Persons: new List<RequestPerson>())
				       };
			}

			var requestList = new List<SyncJson.API3UpdateContainerRequest>();
			var requestContainer = GetNewRequestContainer();

			int iCurrent = 0;
			foreach (var group in groups)
			{
				var person = new RequestPerson()
				             {
					             Us = SyncModel.EntityBase.UsEnum.Update,
					             Gid = @group.Key,
					             Events = new List<SyncModel.ModelEvent>()
				             };

				foreach (var (_, id) in group)
				{
					var eventItem = new SyncModel.ModelEvent()
					             {
						             Us = SyncModel.EntityBase.UsEnum.Delete,
						             Id = id,
					             };

					person.Events.Add(eventItem);
				}

				requestContainer.Container.Persons.Add(person);

				iCurrent++;

				// Batching example: 5 gids with numberItemsInRequest 2 give requests of 2, 2 and 1
				// persons. A value of 0 or less never equals the counter, which starts at 1, so
				// every person lands in a single request.
				if (iCurrent == numberItemsInRequest)
				{
					requestList.Add(requestContainer);
					iCurrent = 0;
					requestContainer = GetNewRequestContainer();
				}
			}

			// Adds the last partial batch. Empty input already returned at the top, so at least
			// one request is always built here.
			if (requestContainer.Container.Persons.Count > 0)
			{
				requestList.Add(requestContainer);
			}

			// Time of the last successful send, handed to the throttle manager on a 429. It stays
			// DateTime.MinValue until a send succeeds.
			var lastThrottleTime = DateTime.MinValue;

			foreach (var request in requestList)
			{
				bool retryCurrentRequest;
				SyncModel.UpdateContainerResponse response = null;
				// Retries the same request after each 429 with no attempt limit. Any other
				// exception leaves the method.
				do
				{
					retryCurrentRequest = false;
					TimeSpan timeInThrottle = TimeSpan.Zero;
					// timeInThrottle is filled by ref but not read here; only the yes or no answer
					// is used.
					if (API3ThrottleManager.Instance.IsInThrottle(ref timeInThrottle))
					{
						_onWaitingFenbera429Response?.Invoke();

						if (_wasOnlineTreeChangedSinceThrottleStart())
						{
							throw new TreeWasModifiedException();
						}
					}

					var updateContainerProvider = new UpdateContainerProvider(request);

					try
					{
						response = updateContainerProvider.SendRequest();

						lastThrottleTime = DateTime.UtcNow;
					}
					catch (Exception ex)
					{
						if (ex.Is429TooManyRequestsError())
						{
							API3ThrottleManager.Instance.SetSuccessAfterThrottleRequestTime(lastThrottleTime);
							// Here decreaseTaskCount is a plain Action, so no new limit is read
							// back.
							decreaseTaskCount?.Invoke();
							retryCurrentRequest = true;
						}
						else
						{
							throw;
						}
					}
					
				} while (retryCurrentRequest);

				// A null response, or one with errors, is logged together with its request. The
				// loop then moves on to the next batch without throwing.
				if (response == null || response.Errors?.Any() == true)
				{
					Log(request, response, "Error instrumental deleting Events");
				}
			}
		}
		
		/// <summary>
		/// Uses the same batching, retry and logging scheme as InstrumentalEventDelete. Each group
		/// fills the person's Genders list with gender entries marked Delete, built by id.
		/// </summary>
		public void InstrumentalGenderDelete(List<(SyncModel.Gid, string)> instrumentalDeleteList, int numberItemsInRequest, Action decreaseTaskCount)
		{
			if (instrumentalDeleteList == null || !instrumentalDeleteList.Any())
			{
				return;
			}

			var groups = instrumentalDeleteList
				.GroupBy(fact => fact.Item1)
				.Select(newGroup => newGroup);

			SyncJson.API3UpdateContainerRequest GetNewRequestContainer()
			{
				return new SyncJson.API3UpdateContainerRequest()
				       {
					       Container = new SyncModel.Container(
						       Persons: new List<RequestPerson>())
				       };
			}

			var requestList = new List<SyncJson.API3UpdateContainerRequest>();
			var requestContainer = GetNewRequestContainer();

			int iCurrent = 0;
			foreach (var group in groups)
			{
				var person = new RequestPerson()
				             {
					             Us = SyncModel.EntityBase.UsEnum.Update,
					             Gid = @group.Key,
					             Genders = new List<SyncModel.Gender>()
				             };

				foreach (var (_, id) in group)
				{
					// The Gender constructor is given a single null argument; only the status and
					// id are set.
					var gender = new SyncModel.Gender(null)
					             {
						             Us = SyncModel.EntityBase.UsEnum.Delete,
						             Id = id,
					             };
					
					person.Genders.Add(gender);
				}

				requestContainer.Container.Persons.Add(person);

				iCurrent++;

				if (iCurrent == numberItemsInRequest)
				{
					requestList.Add(requestContainer);
					iCurrent = 0;
					requestContainer = GetNewRequestContainer();
				}
			}

			if (requestContainer.Container.Persons.Count > 0)
			{
				requestList.Add(requestContainer);
			}

			var lastThrottleTime = DateTime.MinValue;

			foreach (var request in requestList)
			{
				bool retryCurrentRequest;
				SyncModel.UpdateContainerResponse response = null;
				do
				{
					retryCurrentRequest = false;
					TimeSpan timeInThrottle = TimeSpan.Zero;
					if (API3ThrottleManager.Instance.IsInThrottle(ref timeInThrottle))
					{
						_onWaitingFenbera429Response?.Invoke();

						if (_wasOnlineTreeChangedSinceThrottleStart())
						{
							throw new TreeWasModifiedException();
						}
					}

					var updateContainerProvider = new UpdateContainerProvider(request);

					try
					{
						response = updateContainerProvider.SendRequest();

						lastThrottleTime = DateTime.UtcNow;
					}
					catch (Exception ex)
					{
						if (ex.Is429TooManyRequestsError())
						{
							API3ThrottleManager.Instance.SetSuccessAfterThrottleRequestTime(lastThrottleTime);
							decreaseTaskCount?.Invoke();
							retryCurrentRequest = true;
						}
						else
						{
							throw;
						}
					}
					
				} while (retryCurrentRequest);

				if (response == null || response.Errors?.Any() == true)
				{
					Log(request, response, "Error instrumental deleting Genders");
				}
			}
		}

		/// <summary>
		/// Gets an Md value from the server by creating a person and reading it back. Step one
		/// sends a create request for one person, with the local id held in empty and a preferred
		/// Name fact built from GlobalStrings.UploadingPersonFakePrefix. Step two fetches that
		/// person with the small-check options and returns its Md. The caller's treeModifiedDate is
		/// returned when the fetch finds no person or the first one has a null Md.
		/// </summary>
		internal DateTime GetTreeMdUsingEmptyPersonCreation(long treeID, DateTime treeModifiedDate)
		{
			string empty = "-1";
			// The gid expected as a key in the response GidMap, generated from the local id and
			// the tree id.
			SyncModel.Gid personGIDCheckServer = SyncApi.GidHelper.GenerateGID(empty, "1", treeID.ToString());
			SyncModel.Gid resultPersonGidCheckServer = null;
			DateTime returnDate = treeModifiedDate;

			bool retryCurrentRequest = false;

			SyncModel.AddPersonsResponse personsAddResponse = null;
			do
			{
				retryCurrentRequest = false;

				TimeSpan timeInThrottle = TimeSpan.Zero;
				// In this method throttling only triggers the wait callback. The tree-change check
				// and the success-time bookkeeping done by the upload loops are not performed.
				if (API3ThrottleManager.Instance.IsInThrottle(ref timeInThrottle))
				{
					_onWaitingFenbera429Response?.Invoke();
				}
				
				var personCheckModifiedDate = new CreatePersonsServiceProvider();
				var personToCheckModified = new Person { Id = empty, Facts = { new Fact { Token = FactTokenName.Name, Preferred = true, Given = GlobalStrings.UploadingPersonFakePrefix } } };

				try
				{
					var checkServerRequest = _writer.CreatePersonsRequestForIEnum(new[] { personToCheckModified }, treeID);

					personCheckModifiedDate.PersonsRequest = checkServerRequest;

					personsAddResponse = personCheckModifiedDate.SendRequest();

					// Any of three conditions counts as failure: errors in the response, an empty
					// or missing GidMap, or no entry for the expected gid. Request and response
					// are logged under one guid and API3ResponseException is thrown. The catch
					// below rethrows it unless Is429TooManyRequestsError classifies it as a 429.
					if (personsAddResponse?.Errors?.Any() == true || (personsAddResponse?.GidMap?.Count ?? 0) == 0
						|| !personsAddResponse.GidMap.TryGetValue(personGIDCheckServer.V, out resultPersonGidCheckServer))
					{
						var guid = Guid.NewGuid();
						SyncLog.AddLogEntry($"{guid.ToString()} Error making empty signal person request: {checkServerRequest.ToJson()}");
						SyncLog.AddLogEntry($"{guid.ToString()} Error making empty signal person response: {personsAddResponse?.ToJson() ?? string.Empty}");
						throw new API3ResponseException(personsAddResponse);
					}
				}
				catch (Exception ex)
				{
					// A 429 rebuilds and resends the create request. There is no retry limit.
					if (ex.Is429TooManyRequestsError())
					{
						retryCurrentRequest = true;
					}
					else
					{
						throw;
					}
				}

			} while (retryCurrentRequest);

			// The gid is non-null here only when the create step found the expected key. The
			// read-back uses the same unlimited 429 retry.
			if (resultPersonGidCheckServer != null)
			{
				do
				{
					retryCurrentRequest = false;
					TimeSpan timeInThrottle = TimeSpan.Zero;
					if (API3ThrottleManager.Instance.IsInThrottle(ref timeInThrottle))
					{
						_onWaitingFenbera429Response?.Invoke();
					}
					
					var getPersonsRequest = new SyncJson.API3GetPersonsRequest();
					getPersonsRequest.PersonGids = new List<SyncModel.MemberTreePersonGid>();
					getPersonsRequest.PersonGids.AddRange(new[] { new SyncModel.MemberTreePersonGid(resultPersonGidCheckServer.V) });
					getPersonsRequest.InitializeOptionsForSmallPersonCheck();

					var getPersons = new BaseServiceProvider<SyncModel.GetPersonsRequest, SyncModel.GetPersonsResponse>(getPersonsRequest, getPersonsRequest);

					try
					{
						var getPersonResult = getPersons.SendRequest();
						if ((getPersonResult?.Container?.Persons?.Count ?? 0) > 0)
						{
							// Only the first returned person is read; a null Md falls back to the
							// caller's date.
							returnDate = getPersonResult.Container.Persons.FirstOrDefault()?.Md ??  treeModifiedDate;
						}
					}
					catch (Exception ex)
					{
						if (ex.Is429TooManyRequestsError())
						{
							retryCurrentRequest = true;
						}
						else
						{
							throw;
						}
					}
					
				} while (retryCurrentRequest);
			}

			return returnDate;
		}

		/// <summary>
		/// Uses the same batching, retry and logging scheme as InstrumentalEventDelete, applied to
		/// the person's Names list with entries marked Delete.
		/// </summary>
		public void InstrumentalNameDelete(List<(SyncModel.Gid, string)> instrumentalDeleteList, int numberItemsInRequest, Action decreaseTaskCount)
		{
			if (instrumentalDeleteList == null || !instrumentalDeleteList.Any())
			{
				return;
			}

			var groups = instrumentalDeleteList
				.GroupBy(fact => fact.Item1)
				.Select(newGroup => newGroup);

			SyncJson.API3UpdateContainerRequest GetNewRequestContainer()
			{
				return new SyncJson.API3UpdateContainerRequest()
				       {
					       Container = new SyncModel.Container(
						       Persons: new List<RequestPerson>())
				       };
			}

			var requestList = new List<SyncJson.API3UpdateContainerRequest>();
			var requestContainer = GetNewRequestContainer();

			int iCurrent = 0;
			foreach (var group in groups)
			{
				var person = new RequestPerson()
				             {
					             Us = SyncModel.EntityBase.UsEnum.Update,
					             Gid = @group.Key,
					             Names = new List<SyncModel.Name>()
				             };

				foreach (var (_, id) in group)
				{
					var name = new SyncModel.Name()
					           {
						           Us = SyncModel.EntityBase.UsEnum.Delete,
						           Id = id,
					           };

					person.Names.Add(name);
				}

				requestContainer.Container.Persons.Add(person);

				iCurrent++;

				if (iCurrent == numberItemsInRequest)
				{
					requestList.Add(requestContainer);
					iCurrent = 0;
					requestContainer = GetNewRequestContainer();
				}
			}

			if (requestContainer.Container.Persons.Count > 0)
			{
				requestList.Add(requestContainer);
			}

			var lastThrottleTime = DateTime.MinValue;

			foreach (var request in requestList)
			{
				bool retryCurrentRequest;
				SyncModel.UpdateContainerResponse response = null;
				do
				{
					retryCurrentRequest = false;
					TimeSpan timeInThrottle = TimeSpan.Zero;
					if (API3ThrottleManager.Instance.IsInThrottle(ref timeInThrottle))
					{
						_onWaitingFenbera429Response?.Invoke();

						if (_wasOnlineTreeChangedSinceThrottleStart())
						{
							throw new TreeWasModifiedException();
						}
					}

					var updateContainerProvider = new UpdateContainerProvider(request);

					try
					{
						response = updateContainerProvider.SendRequest();

						lastThrottleTime = DateTime.UtcNow;
					}
					catch (Exception ex)
					{
						if (ex.Is429TooManyRequestsError())
						{
							API3ThrottleManager.Instance.SetSuccessAfterThrottleRequestTime(lastThrottleTime);
							decreaseTaskCount?.Invoke();
							retryCurrentRequest = true;
						}
						else
						{
							throw;
						}
					}
					
				} while (retryCurrentRequest);

				if (response == null || response.Errors?.Any() == true)
				{
					Log(request, response, "Error instrumental deleting Names");
				}
			}
		}

		/// <summary>
		/// Creates online placeholders for people marked Add that have no AmtId yet, then binds
		/// each local person to its server id. A bound person gets its AmtId and switches to
		/// Modify, so Upload later sends its content as an update. Its preferred Name fact, when
		/// present, is bound to the attribute id the server created with the placeholder. Returns
		/// the selected people; needCleanEmpty reports whether any placeholder batch failed or hit
		/// a 429.
		/// </summary>
		internal List<Person> Add(int max_thread_count, Func<int, int> descreaseTaskCount, CancellationToken cancelationToken, ref bool needCleanEmpty)
		{
			var treeId = _syncManager.GetCurrentState().TreeId;
			_writer.ClearIndex();
			// Only people without an AmtId are created. The loop below repeats that check and also
			// requires a created gid.
			var allPersons = _project.People.Where(x => x.Operation == OperationType.Add && string.IsNullOrEmpty(x.AmtId)).ToList();
			_syncManager.OnCurrentProgressIsBlock(GlobalStrings.UploadingDataToFenbera, allPersons.Count);

			Tuple<Dictionary<string, SyncModel.Gid>, Dictionary<string, string>> mapEmptyPersonResult;
			mapEmptyPersonResult = MakeEmptyPersonItemsFenberaTree(allPersons, max_thread_count, descreaseTaskCount, cancelationToken, ref needCleanEmpty);

			// Rewrites the gid map as local identifier to server identifier. The lookup by item.Id
			// below depends on GetIdentifier, applied to a gid built from the request key, giving
			// back the person's local id. People without a match keep Operation Add and no AmtId.
			var idMap = mapEmptyPersonResult.Item1.ToDictionary(a => SyncApi.GidHelper.GetIdentifier(new SyncModel.Gid(a.Key, null)), a => SyncApi.GidHelper.GetIdentifier(a.Value));


			var emptyPersonsAttributeMap = new Dictionary<string, string>();
			var emptyPersonsAttributeToClean = new Dictionary<string, string>();
			foreach (var item in allPersons)
			{
				if (string.IsNullOrEmpty(item.AmtId) && idMap.ContainsKey(item.Id))
				{
					item.AmtId = idMap[item.Id];
					item.Operation = OperationType.Modify;

					// The attribute map is keyed by the gid string used for the placeholder
					// request, so the key is regenerated from the local id and tree id.
					var idGID = SyncApi.GidHelper.GenerateGID(item.Id, "1", treeId.ToString()).V;
					if (mapEmptyPersonResult.Item2.ContainsKey(idGID))
					{
						// When the person has no preferred Name fact, the server attribute has no
						// local counterpart. It is handed to the writer through
						// MapAtrributEmptyToClean instead.
						var attributeItem = item.Facts.FirstOrDefault(x => x.Token == FactTokenName.Name && x.Preferred);
						if (attributeItem != null)
						{
							attributeItem.AmtId = mapEmptyPersonResult.Item2[idGID];
							emptyPersonsAttributeMap[attributeItem.Id] = mapEmptyPersonResult.Item2[idGID];
							attributeItem.Operation = OperationType.Modify;
						}
						else
						{
							emptyPersonsAttributeToClean[idGID] = mapEmptyPersonResult.Item2[idGID];
						}
					}
				}
			}

			// Person ids and name attribute ids are stored together, with the current UTC time as
			// both timestamps.
			_syncManager.ImportPersonAndFactMapping(idMap, emptyPersonsAttributeMap, DateTime.UtcNow, DateTime.UtcNow);
			// Upload checks this map to decide whether placeholder cleanup runs.
			_writer.MapGid = mapEmptyPersonResult.Item1;
			_writer.MapAtrributEmptyToClean = emptyPersonsAttributeToClean;

			return allPersons;
		}

		/// <summary>
		/// Finds and deletes leftover placeholder persons in the tree. Phase one pages through a
		/// ListPersons query, living people included, filtered by the placeholder given name. It
		/// collects gids whose first name's G value equals GlobalStrings.UploadingPersonFakePrefix
		/// and for which GetPersonFtmId returns 0. Phase two deletes them in batches of
		/// iItemsInRequests, which is also the page size. A non-429 listing failure is logged and
		/// ends the method with nothing deleted.
		/// </summary>
		internal void DeleteFailedEmptyPersons(long treeID, int iItemsInRequests, Func<int> decreaseTaskCount)
		{
			int page = 1;
			int personPerPage = iItemsInRequests;

			var requestPersonsGetEmptyPersons = new SyncJson.API3ListPersonsRequest()
			                                    {
				                                    TreeGid = SyncApi.GidHelper.GenerateMemberTreeGID(SyncApi.GidHelper.GenerateTreeGID(treeID)),
				                                    Options = new SyncModel.ListPersonOptions(null, null, null, null)
				                                              {
					                                              IncludeLiving = true,
					                                              GivenName = GlobalStrings.UploadingPersonFakePrefix
				                                              },
				                                    Rows = personPerPage.ToString()
			                                    };

			var badPersonsGid = new HashSet<SyncModel.Gid>();
			int personsCount;
			bool retryCurrentRequest = false;
			DateTime lastThrottleTime = DateTime.MinValue;
			do
			{
				retryCurrentRequest = false;
				TimeSpan time = TimeSpan.Zero;
				if (API3ThrottleManager.Instance.IsInThrottle(ref time))
				{
					_onWaitingFenbera429Response?.Invoke();

					if (_wasOnlineTreeChangedSinceThrottleStart())
					{
						throw new TreeWasModifiedException();
					}
				}
				
				// Reset on each pass, so the loop ends on the first page that returns no persons,
				// unless a retry is pending.
				personsCount = 0;
				requestPersonsGetEmptyPersons.Page = page.ToString();
				var listPersonsProvider = new BaseServiceProvider<SyncModel.ListPersonsRequest, SyncModel.ListPersonsResponse>(requestPersonsGetEmptyPersons, requestPersonsGetEmptyPersons);

				SyncModel.ListPersonsResponse responsePersonsGetEmptyPersons = null;
				try
				{
					responsePersonsGetEmptyPersons = listPersonsProvider.SendRequest();

					lastThrottleTime = DateTime.UtcNow;
				}
				catch (ApplicationException)
				{
					throw;
				}
				catch (Exception e)
				{
					if (e.Is429TooManyRequestsError())
					{
						API3ThrottleManager.Instance.SetSuccessAfterThrottleRequestTime(lastThrottleTime);
						decreaseTaskCount?.Invoke();
						retryCurrentRequest = true;
					}
					else
					{
						// Other failures are logged with the request and, if any, the response
						// under one guid. The method then returns before the delete phase, also
						// for gids already collected.
						SyncLog.AddLogEntry(e, "ProjectUploaderPerson listPersonsProvider.SendRequest(): result response contains error(s)");
						var guid = Guid.NewGuid();
						if (requestPersonsGetEmptyPersons != null)
						{
							SyncLog.AddLogEntry($"{guid.ToString()} {requestPersonsGetEmptyPersons.ToJson()}");
						}

						if (responsePersonsGetEmptyPersons != null)
						{
							SyncLog.AddLogEntry($"{guid.ToString()} {responsePersonsGetEmptyPersons.ToJson()}");
						}

						return;
					}
				}

				if (!retryCurrentRequest)
				{
					personsCount += responsePersonsGetEmptyPersons?.Container?.Persons?.Count ?? 0;
					if (personsCount > 0)
					{
						foreach (var item in responsePersonsGetEmptyPersons.Container.Persons)
						{
							if (!badPersonsGid.Contains(item.Gid))
							{
								var name = item.Names?.FirstOrDefault()?.G;
								// Besides the server-side filter, the name must match exactly and
								// the person must have no local id mapping. Placeholders already
								// bound to local people are therefore kept.
								if (!string.IsNullOrEmpty(name) && name.Equals(GlobalStrings.UploadingPersonFakePrefix) && _syncManager.GetPersonFtmId(SyncApi.GidHelper.GetIdentifier(item.Gid)) == 0)
								{
									badPersonsGid.Add(item.Gid);
								}
							}
						}
					}

					// The page advances only after a successful response, so a 429 repeats the
					// same page. Example with iItemsInRequests 100: pages 1, 2 and 3 return 100,
					// 40 and 0 persons, so three list requests are made and the loop stops after
					// the empty page.
					page++;
				}

			} while (personsCount != 0 || retryCurrentRequest);

			// delete empty bad persons
			if (badPersonsGid.Count > 0)
			{
				// Delete batches use the same size as the listing pages. A size of 0 or less never
				// matches the counter and yields one batch.
				var deleteRequestList = new List<SyncJson.API3DeletePersonsRequest>();
				var numberOfPersons = 0;
				var deletePersonContainer = new SyncJson.API3DeletePersonsRequest();
				foreach (var personGid in badPersonsGid.ToList())
				{
					deletePersonContainer.PersonGids.Add(new SyncModel.MemberTreePersonGid(personGid.V));
					numberOfPersons++;
					if (numberOfPersons == personPerPage)
					{
						deleteRequestList.Add(deletePersonContainer);
						numberOfPersons = 0;
						deletePersonContainer = new SyncJson.API3DeletePersonsRequest();
					}
				}

				if (deletePersonContainer.PersonGids.Count > 0)
				{
					deleteRequestList.Add(deletePersonContainer);
				}

				// One provider instance is reused; its PersonsRequest is set before each send,
				// including retries.
				var deletePersons = new DeletePersonsServiceProvider();
				foreach (var item in deleteRequestList)
				{
					do
					{
						retryCurrentRequest = false;
						TimeSpan time = TimeSpan.Zero;
						if (API3ThrottleManager.Instance.IsInThrottle(ref time))
						{
							_onWaitingFenbera429Response?.Invoke();

							if (_wasOnlineTreeChangedSinceThrottleStart())
							{
								throw new TreeWasModifiedException();
							}
						}

						deletePersons.PersonsRequest = item;
						try
						{
							var deletePersonResult = deletePersons.SendRequest();

							lastThrottleTime = DateTime.UtcNow;

							// Delete failures are logged, and the next batch is still sent.
							if (deletePersonResult == null || deletePersonResult.Errors?.Any() == true)
							{
								var guid = Guid.NewGuid();
								SyncLog.AddLogEntry($"{guid.ToString()} Error delete Person request : {item?.ToJson()}");
								SyncLog.AddLogEntry($"{guid.ToString()} Error delete Person response : {deletePersonResult?.ToJson()}");
							}
						}
						catch (Exception e)
						{
							if (e.Is429TooManyRequestsError())
							{
								API3ThrottleManager.Instance.SetSuccessAfterThrottleRequestTime(lastThrottleTime);
								decreaseTaskCount?.Invoke();
								retryCurrentRequest = true;
							}
							else
							{
								throw;
							}
						}

					} while (retryCurrentRequest);
				}
			}
		}

		/// <summary>
		/// Creates placeholders one person per request over the range in queueItem. Only the first
		/// map entry of each response is taken, because each request holds a single person. If
		/// throttling is active, or a 429 arrives, queueItem is set to start at the unsent index so
		/// the caller can requeue it, and a 429 is returned in exOut. Returns null when nothing
		/// was created and no 429 stopped it.
		/// </summary>
		private SyncModel.AddPersonsResponse AddEmptyPersonOneByOne(AP3TreesDataWriter writer, List<Person> people_in, long treeId_in, CancellationToken cancellationToken, ref Tuple<int, int> queueItem, out Exception exOut)
		{
			var begin = queueItem.Item1;
			var end = queueItem.Item2;
			exOut = null;

			// Collects the first gid and the first attribute entry of each successful
			// single-person response. Duplicate keys keep the first value.
			SyncModel.AddPersonsResponse resultResponse = new SyncModel.AddPersonsResponse(null, null);
			resultResponse.GidMap = new Dictionary<string, SyncModel.Gid>();
			resultResponse.AttributeIdMap = new Dictionary<string, string>();


			var createPersons = new CreatePersonsServiceProvider();
			DateTime lastThrottleTime = DateTime.MinValue;

			for (int i = begin; i < end; i++)
			{
				TimeSpan timeThrottle = TimeSpan.Zero;
				if (API3ThrottleManager.Instance.IsInThrottle(ref timeThrottle))
				{
					// A stop from the throttle check is reported as a 429, so the caller requeues
					// the unsent range.
					API3ThrottleManager.Instance.SetSuccessAfterThrottleRequestTime(lastThrottleTime);
					queueItem = Tuple.Create(i, end);
					exOut = new RestServiceProvider429WebException(null, null);
					break;
				}

				// One request per index: i to i + 1 covers person i of people_in only.
				var item = writer.CreatePersonsRequest(people_in, treeId_in, i, i + 1);
				if (cancellationToken.IsCancellationRequested || item == null)
				{
					// Cancellation or a null request ends the loop without setting exOut or
					// changing queueItem.
					break;
				}

				createPersons.PersonsRequest = item;
				createPersons.IsDownloadInformation = false;
				try
				{
					var result = createPersons.SendRequest();
					lastThrottleTime = DateTime.UtcNow;

					// Success needs no errors and at least one gid. Anything else is logged and
					// thrown as API3ResponseException, which the catch below rethrows unless it
					// counts as a 429.
					if (result?.Errors?.Any() != true && result?.GidMap?.Count > 0)
					{
						var gidMapItem = result.GidMap.First();
						if (!resultResponse.GidMap.ContainsKey(gidMapItem.Key))
						{
							resultResponse.GidMap.Add(gidMapItem.Key, gidMapItem.Value);
						}

						var attributeIdItem = result.AttributeIdMap.First();
						if (!resultResponse.AttributeIdMap.ContainsKey(attributeIdItem.Key))
						{
							resultResponse.AttributeIdMap.Add(attributeIdItem.Key, attributeIdItem.Value);
						}
					}
					else
					{
						var guid = Guid.NewGuid();
						SyncLog.AddLogEntry($"{guid.ToString()} Error making empty person OneByOne items request: {item.ToJson()}");
						SyncLog.AddLogEntry($"{guid.ToString()} Error making empty person OneByOne items response: {result?.ToJson() ?? string.Empty}");
						throw new API3ResponseException(result);
					}
				}
				catch (Exception e)
				{
					if (e.Is429TooManyRequestsError())
					{
						API3ThrottleManager.Instance.SetSuccessAfterThrottleRequestTime(lastThrottleTime);
						// Example: for queueItem (50, 100), a 429 at index 57 sets queueItem to
						// (57, 100), after persons 50 to 56 were created.
						queueItem = Tuple.Create(i, end);
						exOut = e;
						break;
					}
					else
					{
						throw;
					}
				}
			}

			if(resultResponse.GidMap.Count <= 0 && exOut == null)
			{
				return null;
			}

			return resultResponse;
		}

		/// <summary>
		/// Creates placeholder persons in ranges of 50 on parallel tasks and returns two merged
		/// maps: request gid key to server gid, and the attribute id map. Ranges sit in a shared
		/// ConcurrentQueue. A worker takes one range and sends it as a single create request; if
		/// the response fails, it retries the range person by person. Work interrupted by a 429 is
		/// requeued and the 429 rethrown, so the outer loop lowers the task count and starts new
		/// workers on the remaining queue. needClean reports whether any batch failed or hit a 429.
		/// </summary>
		private Tuple<Dictionary<string, SyncModel.Gid>, Dictionary<string, string>> MakeEmptyPersonItemsFenberaTree(List<Person> people, int max_thread_count, Func<int, int> descreaseTaskCount, CancellationToken cancellationToken, ref bool needClean)
		{
			List<Tuple<Dictionary<string, SyncModel.Gid>, Dictionary<string, string>>> mapResultList = new List<Tuple<Dictionary<string, SyncModel.Gid>, Dictionary<string, string>>>();
			object mapResultListLocker = new object();
			ConcurrentQueue<Tuple<int, int>> intervals = new ConcurrentQueue<Tuple<int, int>>();
			int totalPeopleCount = people.Count;
			// Example: 120 people give ranges starting at 0, 50 and 100; the end of each comes
			// from Utils.GetEndItem.
			int kCount = 50;

			for (int i = 0; i < totalPeopleCount; i += kCount)
			{
				intervals.Enqueue(Tuple.Create(i, Utils.GetEndItem(i, kCount, totalPeopleCount)));
			}

			// Several workers write this without a lock, but it is only ever set to true, so any
			// worker's failure is kept.
			bool isNeedClean = false;
			int createdPeople = 0;
			object lockCreatedPeople = new object();

			Action act = () =>
			{
				int bounds = -1;
				int end = -1;
				DateTime lastThrottleTime = DateTime.MinValue;
				var createPersons = new CreatePersonsServiceProvider();

				do
				{
					bounds = -1;
					end = -1;

					TimeSpan timeInThrottle = TimeSpan.Zero;
					// A worker that finds throttling active records the last success time and
					// exits. Its remaining ranges stay in the queue.
					if (API3ThrottleManager.Instance.IsInThrottle(ref timeInThrottle))
					{
						API3ThrottleManager.Instance.SetSuccessAfterThrottleRequestTime(lastThrottleTime);
						return;
					}

					Tuple<int, int> queueItem = null;

					// The Count test only saves a call; TryDequeue decides, since another worker
					// may take the last range in between.
					if (intervals.Count != 0 && intervals.TryDequeue(out queueItem))
					{
						bounds = queueItem.Item1;
						end = queueItem.Item2;
					}
					else
					{
						return;
					}

					if (cancellationToken.IsCancellationRequested)
					{
						break;
					}

					if (bounds == -1)
					{
						return;
					}

					// Builds one create request for the range, passing 0 as the tree id.
					var item = _writer.CreatePersonsRequest(people, 0, bounds, end);

					if (cancellationToken.IsCancellationRequested || item == null)
					{
						break;
					}

					createPersons.PersonsRequest = item;
					SyncModel.AddPersonsResponse result = null;

					try
					{
						result = createPersons.SendRequest();

						lastThrottleTime = DateTime.UtcNow;
					}
					catch (Exception e)
					{
						// On a 429 the whole range goes back into the queue before the exception
						// propagates out of the task to Task.WaitAll.
						if (e.Is429TooManyRequestsError())
						{
							isNeedClean = true;
							intervals.Enqueue(queueItem);
							API3ThrottleManager.Instance.SetSuccessAfterThrottleRequestTime(lastThrottleTime);
						}
						throw;
					}

					Exception ex = null;
					// A failed range is retried one person at a time over the same bounds. That
					// call can narrow queueItem to the unsent tail and report a 429 in ex. A null
					// result, meaning nothing was created and no 429 occurred, aborts the whole
					// creation with API3ResponseException.
					if (result == null || result.Errors?.Any() == true)
					{
						isNeedClean = true;
						var guid = Guid.NewGuid();
						SyncLog.AddLogEntry($"{guid.ToString()} Error making empty person items request: {item.ToJson()}");
						SyncLog.AddLogEntry($"{guid.ToString()} Error making empty person items response: {result?.ToJson() ?? string.Empty}");
						result = AddEmptyPersonOneByOne(_writer, people, 0, cancellationToken, ref queueItem, out ex);
						if (result == null || result.Errors?.Any() == true)
						{
							SyncLog.AddLogEntry($"{guid.ToString()} Error making empty person One By One - aborting");
							throw new API3ResponseException(result);
						}
					}
					lock (lockCreatedPeople)
					{
						// Progress adds the request's full person count, also when the one-by-one
						// fallback stopped partway.
						createdPeople += item.Persons.Count;
						_syncManager.OnCurrentProgressChanged(string.Format(GlobalStrings.ProgressCreateNewPeopleOnFenberaFormatter, createdPeople, people.Count), createdPeople);
					}

					lock (mapResultListLocker)
					{
						mapResultList.Add(Tuple.Create(result.GidMap, result.AttributeIdMap));
					}

					// Partial results are stored first. Then the unsent tail is requeued and the
					// 429 rethrown, so the outer loop can retry with fewer tasks.
					if (ex != null)
					{
						intervals.Enqueue(queueItem);
						throw ex;
					}

				} while (bounds > -1);
			};

			var task_count = max_thread_count;
			var retryCurrentRequest = false;
			do
			{
				retryCurrentRequest = false;
				TimeSpan timeInThrottle = TimeSpan.Zero;
				if (API3ThrottleManager.Instance.IsInThrottle(ref timeInThrottle))
				{
					_onWaitingFenbera429Response?.Invoke();

					if (_wasOnlineTreeChangedSinceThrottleStart())
					{
						throw new TreeWasModifiedException();
					}
				}

				// Parallelism is one task per 20 people plus one, capped at task_count. With
				// task_count 4, 45 people give 45 / 20 + 1 = 3 tasks, and 200 people give 11,
				// capped to 4.
				var maxTaskParallelSafeProject = people.Count / 20 + 1;

				if (maxTaskParallelSafeProject > task_count)
				{
					maxTaskParallelSafeProject = task_count;
				}

				try
				{
					Task.WaitAll(Utils.RunParallelTasksWithAction(act, maxTaskParallelSafeProject));
				}
				catch (Exception e)
				{
					if (e.Is429TooManyRequestsError())
					{
						// The delegate receives the current count and returns the new limit; a
						// null delegate makes it 0. The loop then reruns, and new workers continue
						// with the ranges still queued.
						task_count = descreaseTaskCount?.Invoke(task_count) ?? 0;
						retryCurrentRequest = true;
					}
					else
					{
						throw;
					}
				}

			} while (retryCurrentRequest);

			// Merges the per-batch maps; for a key reported by two batches, the first one stored
			// wins. Batch order depends on task timing.
			var tempmapGid = new Dictionary<string, SyncModel.Gid>();
			var tempMapFact = new Dictionary<string, string>();
			foreach (var item in mapResultList)
			{
				foreach (var currentItem in item.Item1)
				{
					if (!tempmapGid.ContainsKey(currentItem.Key))
					{
						tempmapGid.Add(currentItem.Key, currentItem.Value);
					}
				}

				foreach (var currentItem in item.Item2)
				{
					if (!tempMapFact.ContainsKey(currentItem.Key))
					{
						tempMapFact.Add(currentItem.Key, currentItem.Value);
					}
				}
			}

			var mapEmptyPersonResult = new Tuple<Dictionary<string, SyncModel.Gid>, Dictionary<string, string>>(tempmapGid, tempMapFact);

			needClean = isNeedClean;

			return mapEmptyPersonResult;
		}

		/// <summary>
		/// Sends the root person update when the project names a root person and the writer's
		/// TreeID is non-zero. The root person's server id comes from the sync manager. If the
		/// writer returns no request, nothing is sent. 429s retry without limit, and errors are
		/// only logged.
		/// </summary>
		private void RootPerson(Func<int> decreaseTaskCount)
		{
			if (!string.IsNullOrWhiteSpace(_project.RootPerson) && _writer.TreeID != 0)
			{
				var rootPersonAmtID = _syncManager.GetPersonAmtId(_project.RootPerson);
				var rootPersonRequest = _writer.GetUpdateRootPersonRequst(_project.RootPerson, 0, rootPersonAmtID);
				if (rootPersonRequest != null)
				{
					bool retryCurrentRequest = false;
					SyncModel.UpdateContainerResponse response = null;
					do
					{
						retryCurrentRequest = false;
						TimeSpan timeInThrottle = TimeSpan.Zero;
						if (API3ThrottleManager.Instance.IsInThrottle(ref timeInThrottle))
						{
							_onWaitingFenbera429Response?.Invoke();

							if (_wasOnlineTreeChangedSinceThrottleStart())
							{
								throw new TreeWasModifiedException();
							}
						}

						var updateContainerProvider = new UpdateContainerProvider(rootPersonRequest);

						try
						{
							response = updateContainerProvider.SendRequest();
						}
						catch (Exception ex)
						{
							if (ex.Is429TooManyRequestsError())
							{
								decreaseTaskCount?.Invoke();
								retryCurrentRequest = true;
							}
							else
							{
								throw;
							}
						}
					} while (retryCurrentRequest);

					if (response == null || response.Errors?.Any() == true)
					{
						Log(rootPersonRequest, response, "Error update RootPerson");
					}
				}
			}
		}

		/// <summary>
		/// Deletes the given people online in batches of numberItemsInRequest, one request per
		/// batch, sent one after another on the calling thread. Each person's gid is generated from
		/// its AmtId and the tree id. A 429 lowers maxThreadCount through decreaseTaskCount and
		/// resends the same batch. Failed responses are logged, and progress is updated after each
		/// batch.
		/// </summary>
		private void Delete(List<Person> deletedPerson, HashSet<SyncModel.Gid> syncedGids, int totalSyncPeople, string peopleString, int numberItemsInRequest, long treeId, Func<int> decreaseTaskCount, ref int maxThreadCount)
		{
			var delete_providers_client = new DeletePersonsServiceProvider();
			var deleteRequestList = new List<SyncJson.API3DeletePersonsRequest>();
			var numberOfPersons = 0;
			var deletePersonContainer = new SyncJson.API3DeletePersonsRequest();
			foreach (var item in deletedPerson)
			{
				var personGid = SyncApi.GidHelper.GenerateGID(item.AmtId, "1030", treeId.ToString());
				deletePersonContainer.PersonGids.Add(new SyncModel.MemberTreePersonGid(personGid.V));
				numberOfPersons++;
				if (numberOfPersons == numberItemsInRequest)
				{
					deleteRequestList.Add(deletePersonContainer);
					numberOfPersons = 0;
					deletePersonContainer = new SyncJson.API3DeletePersonsRequest();
				}
			}

			if (deletePersonContainer.PersonGids.Count > 0)
			{
				deleteRequestList.Add(deletePersonContainer);
			}

			bool retryCurrentRequest = false;

			DateTime lastThrottleTime = DateTime.MinValue;

			foreach (var request in deleteRequestList)
			{
				SyncModel.DeletePersonsResponse response = null;
				delete_providers_client.PersonsRequest = request;
				// The batch's gids count as synced before sending, so progress includes batches
				// whose response reported errors.
				syncedGids.UnionWith(request.PersonGids);

				do
				{
					retryCurrentRequest = false;
					TimeSpan timeInThrottle = TimeSpan.Zero;
					if (API3ThrottleManager.Instance.IsInThrottle(ref timeInThrottle))
					{
						_onWaitingFenbera429Response?.Invoke();

						if (_wasOnlineTreeChangedSinceThrottleStart())
						{
							throw new TreeWasModifiedException();
						}
					}

					try
					{
						response = delete_providers_client.SendRequest();

						// A success stores DateTime.MinValue, so each
						// SetSuccessAfterThrottleRequestTime call in this method receives
						// MinValue.
						lastThrottleTime = DateTime.MinValue;
					}
					catch (Exception ex)
					{
						if (ex.Is429TooManyRequestsError())
						{
							// A null delegate sets the limit to 0.
							maxThreadCount = decreaseTaskCount?.Invoke() ?? 0;
							retryCurrentRequest = true;
							API3ThrottleManager.Instance.SetSuccessAfterThrottleRequestTime(lastThrottleTime);
						}
						else
						{
							throw;
						}
					}
				} while (retryCurrentRequest);

				if (response == null || response.Errors?.Any() == true)
				{
					var guid = Guid.NewGuid();
					SyncLog.AddLogEntry($"{guid.ToString()} Error delete Person request : {request?.ToJson()}");
					SyncLog.AddLogEntry($"{guid.ToString()} Error delete Person response : {response?.ToJson()}");
				}

				_syncManager.OnCurrentProgressChanged(string.Format(GlobalStrings.SyncPeopleFormatter, syncedGids.Count, totalSyncPeople, peopleString), syncedGids.Count);
			}
		}

		/// <summary>
		/// Sends the main updates for the modified people and returns the merged attribute ids
		/// assigned by the server. People are split into ranges of 50. For each range the writer
		/// builds container requests, an optional isNewPerson container, follow-up requests and a
		/// DummyFactList. Workers send the containers, then the isNewPerson container, then the
		/// follow-ups. Work cut short by throttling or a 429 goes onto problemsRequests as a tuple,
		/// and every worker serves that queue before taking a new range.
		/// </summary>
		private Dictionary<string, string> MakeUpdatePersonsFenberaTree(List<Person> people, int max_task_count, Func<int> decreaseTaskCount, HashSet<string> ignoreUnchangedUnionFacts)
		{
			_writer.ClearIndex();
			var sessionId = _syncManager.GetSettings()?.FTMSyncID;

			var mapResultList = new List<Dictionary<string, string>>();
			object mapResultListLocker = new object();
			ConcurrentQueue<int> intervals = new ConcurrentQueue<int>();
			object intervalsBlocker = new object();

			Dictionary<string, string> mapResult = new Dictionary<string, string>();
			// Tuple of unsent work: remaining container requests, the isNewPerson container, the
			// follow-up requests and the DummyFactList. A null member marks a part that no longer
			// needs sending.
			ConcurrentQueue<Tuple<List<SyncJson.API3UpdateContainerRequest>, SyncJson.API3UpdateContainerRequest, List<SyncJson.API3UpdateContainerRequest>, DummyFactList>> problemsRequests = new ConcurrentQueue<Tuple<List<SyncJson.API3UpdateContainerRequest>, SyncJson.API3UpdateContainerRequest, List<SyncJson.API3UpdateContainerRequest>, DummyFactList>>();
			int totalPeopleCount = people.Count;
			int kCount = 50;

			for (int i = 0; i < totalPeopleCount; i += kCount)
			{
				intervals.Enqueue(i);
			}

			var peopleGids = new HashSet<SyncModel.Gid>();
			object uploadingLocker = new object();
			var peopleString = GetIndividualString(totalPeopleCount);

			Action act = () =>
			{
				int bounds = -1;
				int end = -1;
				DateTime lastThrottleTime = DateTime.MinValue;
				do
				{
					TimeSpan timeInThrottle = TimeSpan.Zero;
					if (API3ThrottleManager.Instance.IsInThrottle(ref timeInThrottle))
					{
						API3ThrottleManager.Instance.SetSuccessAfterThrottleRequestTime(lastThrottleTime);
						return;
					}

					Tuple<List<SyncJson.API3UpdateContainerRequest>, SyncJson.API3UpdateContainerRequest, List<SyncJson.API3UpdateContainerRequest>, DummyFactList> requestWithIsNewPersonTuple = null;
					bounds = -1;
					// Requeued work is served first; a new range is dequeued only when no tuple
					// was available.
					if (!problemsRequests.TryDequeue(out requestWithIsNewPersonTuple) && intervals.Count != 0)
					{
						intervals.TryDequeue(out bounds);
					}

					if (bounds == -1 && requestWithIsNewPersonTuple == null)
					{
						// With both queues empty the worker ends here. This break is the normal
						// exit, since the loop condition at the bottom stays true and other exits
						// are returns or throws.
						break;
					}

					// Progress is estimated from the ranges still queued. With 120 people, after
					// the first range is taken two remain, so 120 - 2 * 50 = 20 is shown.
					var currentSyncPeople = totalPeopleCount - (intervals.Count * kCount);
					_syncManager.OnCurrentProgressChanged(string.Format(GlobalStrings.SyncPeopleFormatter, currentSyncPeople, totalPeopleCount, peopleString), currentSyncPeople);

					if (bounds != -1)
					{
						end = Utils.GetEndItem(bounds, kCount, people.Count);
					}

					List<SyncJson.API3UpdateContainerRequest> requestList;
					var personsAttributeMap = new Dictionary<string, string>();
					List<SyncJson.API3UpdateContainerRequest> problemsUpdatesList = new List<SyncJson.API3UpdateContainerRequest>();

					List<SyncJson.API3UpdateContainerRequest> personListFrameContainerRequest = null;
					DummyFactList updateMapFectIdAndAttirbutIdAfterUpdatingPeople = null;
					SyncJson.API3UpdateContainerRequest isNewPersonContainer = null;

					if (requestWithIsNewPersonTuple == null)
					{
						// Builds the requests for the range. The writer fills the isNewPerson
						// container, personsAttributeMap, the follow-up list and the DummyFactList
						// through the ref arguments.
						personListFrameContainerRequest = _writer.GetPersonsRequestContainerList(people, ref isNewPersonContainer, ref personsAttributeMap, ref problemsUpdatesList, true, sessionId, ref updateMapFectIdAndAttirbutIdAfterUpdatingPeople, null, bounds, end, ignoreUnchangedUnionFacts);
					}
					else
					{
						// Requeued work reuses the saved requests as they were when interrupted,
						// including ids already rewritten.
						personListFrameContainerRequest = requestWithIsNewPersonTuple.Item1;
						isNewPersonContainer = requestWithIsNewPersonTuple.Item2;
						problemsUpdatesList = requestWithIsNewPersonTuple.Item3;
						updateMapFectIdAndAttirbutIdAfterUpdatingPeople = requestWithIsNewPersonTuple.Item4;
					}

					var revertGidListTemp = new List<string>();

					if (personListFrameContainerRequest?.Any() == true)
					{
						// Drops empty containers and empty persons before sending.
						ClearPersonRequestContainerListByRemovingEmptyItems(ref personListFrameContainerRequest);

						// This copy loses its first entry after each successful send. A requeue
						// therefore holds exactly the request being sent and those after it.
						requestList = personListFrameContainerRequest?.ToList();

						foreach (var request in personListFrameContainerRequest)
						{
							timeInThrottle = TimeSpan.Zero;
							// When throttled before this request, everything unsent is requeued
							// and the worker stops.
							if (API3ThrottleManager.Instance.IsInThrottle(ref timeInThrottle))
							{
								problemsRequests.Enqueue(Tuple.Create(requestList, isNewPersonContainer, problemsUpdatesList, updateMapFectIdAndAttirbutIdAfterUpdatingPeople));
								API3ThrottleManager.Instance.SetSuccessAfterThrottleRequestTime(lastThrottleTime);
								return;
							}

							if (request.Container?.Persons != null)
							{
								// Swaps the ids of facts still marked None for server ids known to
								// the DummyFactList. It also records each person's identifier in
								// revertGidListTemp for the template reset at the end.
								UpdatePersonsFactIdsWithDummyFactList(request.Container.Persons, revertGidListTemp, updateMapFectIdAndAttirbutIdAfterUpdatingPeople);
							}

							// A request is flagged retryable only when every person and every
							// name, gender and event has a status other than None. Only retryable
							// requests get a repair attempt on error.
							var isSafeToRetry = IsSafeToRetryRequest(request);
							if (isSafeToRetry)
							{
								request.UpdateContainerCanBeRetry = true;
							}

							var createPersons = new UpdateContainerProvider(request);
							lock (uploadingLocker)
							{
								if (request.Container.Persons != null)
								{
									peopleGids.UnionWith(request.Container.Persons.Select(p => p.Gid));
								}
							}

							var errorfixMapping = new Dictionary<string, string>();
							try
							{
								var result = createPersons.SendRequest();
								lastThrottleTime = DateTime.UtcNow;
								if (result == null)
								{
									Log(request, null, "Error updating person items");
									throw new API3ResponseException(result);
								}

								// Errors at either response level are handled here. A retryable
								// request gets one repair attempt through
								// TryToFixFenberaEntityExistValidation, which may also fill
								// errorfixMapping with old fact id to FTM fact id pairs. An
								// unrepaired error is logged and thrown.
								if (result.UpdatePersonsResponse?.Errors?.Any() == true || result.Errors?.Any() == true)
								{
									bool problemFixed = false;
									if (isSafeToRetry)
									{
										Log(request, result, "Got error on update person. Start TryToFixFenberaEntityExistValidation");
										problemFixed = TryToFixFenberaEntityExistValidation(request, result, updateMapFectIdAndAttirbutIdAfterUpdatingPeople, revertGidListTemp, errorfixMapping, sessionId);
									}
									if (!problemFixed)
									{
										var guid = Guid.NewGuid();
										SyncLog.AddLogEntry($"{guid.ToString()} Error updating person items request : {request?.ToJson() ?? string.Empty}");
										SyncLog.AddLogEntry($"{guid.ToString()} Error updating person items response: {result.ToJson() ?? string.Empty}");
										throw new API3ResponseException(result);
									}
									
									SyncLog.AddLogEntry("TryToFixFenberaEntityExistValidation fix problem. Continue sync");
								}

								var resultAttributeIDMap = result?.UpdatePersonsResponse?.AttributeIdMap;
								// personsAttributeMap from the writer and the server's attribute
								// map are stored together; the server map may be null.
								_syncManager.ImportPersonAndFactMapping(personsAttributeMap, resultAttributeIDMap, DateTime.UtcNow, DateTime.UtcNow);

								if (resultAttributeIDMap != null)
								{
									updateMapFectIdAndAttirbutIdAfterUpdatingPeople.FillAtmIds(resultAttributeIDMap);
									lock (mapResultListLocker)
									{
										mapResultList.Add(resultAttributeIDMap);
									}

									// The isNewPerson container is sent later, so its gender ids
									// are switched to the server ids just returned.
									if (isNewPersonContainer?.Container?.Persons != null)
									{
										foreach (var person in isNewPersonContainer.Container.Persons)
										{
											foreach (var item in person.Genders)
											{
												if (resultAttributeIDMap.ContainsKey(item.Id))
												{
													item.Id = resultAttributeIDMap[item.Id];
												}
											}
										}
									}
								}

								// Follow-up requests refer to ids from this send. With a server
								// map, ids found in it are replaced directly; a name id n1 with
								// map entry n1 to s7 becomes s7. Without a server map, names and
								// genders are looked up through errorfixMapping and then the
								// DummyFactList. Events try both lookups in turn.
								if (problemsUpdatesList.Count > 0 && (resultAttributeIDMap != null || errorfixMapping?.Count > 0))
								{
									foreach (var updateRequest in problemsUpdatesList)
									{
										if (updateRequest?.Container?.Persons != null)
										{
											foreach (var item in updateRequest.Container.Persons)
											{
												if (item?.Names != null)
												{
													foreach (var nameItem in item.Names)
													{
														string amtId = string.Empty;
														if (resultAttributeIDMap != null)
														{
															if (resultAttributeIDMap.TryGetValue(nameItem.Id, out amtId))
															{
																nameItem.Id = amtId;
															}
														}
														else
														{
															if (errorfixMapping.TryGetValue(nameItem.Id, out string ftmId))
															{
																var newAtmId = updateMapFectIdAndAttirbutIdAfterUpdatingPeople.GetAmtIdByFtmId(ftmId);
																if (!string.IsNullOrEmpty(newAtmId))
																{
																	nameItem.Id = newAtmId;
																}
															}
														}
													}
												}

												if (item?.Genders != null)
												{
													foreach (var genderItem in item.Genders)
													{
														if (resultAttributeIDMap != null)
														{
															if (resultAttributeIDMap.ContainsKey(genderItem.Id))
															{
																genderItem.Id = resultAttributeIDMap[genderItem.Id];
															}
														}
														else
														{
															if (errorfixMapping.TryGetValue(genderItem.Id, out string ftmId))
															{
																var newAtmId = updateMapFectIdAndAttirbutIdAfterUpdatingPeople.GetAmtIdByFtmId(ftmId);
																if (!string.IsNullOrEmpty(newAtmId))
																{
																	genderItem.Id = newAtmId;
																}
															}
														}
													}
												}

												if (item?.Events != null)
												{
													foreach (var item2 in item.Events)
													{
														if (resultAttributeIDMap != null && resultAttributeIDMap.ContainsKey(item2.Id))
														{
															item2.Id = resultAttributeIDMap[item2.Id];
														}

														if (errorfixMapping.TryGetValue(item2.Id, out string ftmId))
														{
															var newAtmId = updateMapFectIdAndAttirbutIdAfterUpdatingPeople.GetAmtIdByFtmId(ftmId);
															if (!string.IsNullOrEmpty(newAtmId))
															{
																item2.Id = newAtmId;
															}
														}
													}
												}
											}
										}
									}
								}
							}
							catch (Exception e)
							{
								// On a 429 the current tuple is requeued before RemoveAt runs, so
								// the request that hit the 429 is resent later. The exception then
								// ends the worker and reaches the outer loop.
								if (e.Is429TooManyRequestsError())
								{
									API3ThrottleManager.Instance.SetSuccessAfterThrottleRequestTime(lastThrottleTime);
									problemsRequests.Enqueue(Tuple.Create(requestList, isNewPersonContainer, problemsUpdatesList, updateMapFectIdAndAttirbutIdAfterUpdatingPeople));
								}
								throw;
							}
							requestList.RemoveAt(0);
						}
					}

					// Sent once per pass, after all containers. Only errors inside
					// UpdatePersonsResponse count as failure here.
					if (isNewPersonContainer != null)
					{
						var temporrayIsNewPersonTupleContainter = isNewPersonContainer;
						if (temporrayIsNewPersonTupleContainter.Container?.Persons?.Any() == true)
						{
							var createIsNewPersons = new UpdateContainerProvider(isNewPersonContainer);

							try
							{
								var isNewPersonResponse = createIsNewPersons.SendRequest();
								lastThrottleTime = DateTime.UtcNow;
								if (isNewPersonResponse == null || isNewPersonResponse.UpdatePersonsResponse?.Errors?.Any() == true)
								{
									Log(isNewPersonContainer, isNewPersonResponse, "Error update gender media");
									throw new API3ResponseException(isNewPersonResponse);
								}
							}
							catch (Exception e)
							{
								if (e.Is429TooManyRequestsError())
								{
									API3ThrottleManager.Instance.SetSuccessAfterThrottleRequestTime(lastThrottleTime);
									// Requeued with no container list and no DummyFactList, so a
									// rerun resends only this container and the follow-ups.
									problemsRequests.Enqueue(Tuple.Create((List<SyncJson.API3UpdateContainerRequest>)null, isNewPersonContainer, problemsUpdatesList, (DummyFactList)null));
								}
								throw;
							}
						}
					}

					if (problemsUpdatesList != null && problemsUpdatesList.Any())
					{
						// This copy loses its first entry after each follow-up succeeds. On
						// throttle or a 429 it is requeued alone, so a rerun sends only the
						// follow-ups not yet done.
						var tempProblemList = problemsUpdatesList.ToList();
						foreach (var problemRequest in problemsUpdatesList)
						{
							timeInThrottle = TimeSpan.Zero;
							if (API3ThrottleManager.Instance.IsInThrottle(ref timeInThrottle))
							{
								problemsRequests.Enqueue(Tuple.Create((List<SyncJson.API3UpdateContainerRequest>)null, (SyncJson.API3UpdateContainerRequest) null, tempProblemList, (DummyFactList)null));
								API3ThrottleManager.Instance.SetSuccessAfterThrottleRequestTime(lastThrottleTime);
								return;
							}

							var repeatCounter = 0;

							// Each follow-up gets up to three sends. The first two failed
							// responses retry; the third is logged and thrown as
							// API3ResponseException.
							while (true)
							{
								var createPersons = new UpdateContainerProvider(problemRequest);
								try
								{
									var result = createPersons.SendRequest();
									lastThrottleTime = DateTime.UtcNow;
									if (result == null || result.UpdatePersonsResponse?.Errors?.Any() == true)
									{
										repeatCounter++;
										if (repeatCounter >= 3)
										{
											Log(problemRequest, result, "Error updating facts after update");
											throw new API3ResponseException(result);
										}
										continue;
									}
									break;
								}
								catch (Exception e)
								{
									if (e.Is429TooManyRequestsError())
									{
										problemsRequests.Enqueue(Tuple.Create((List<SyncJson.API3UpdateContainerRequest>)null, (SyncJson.API3UpdateContainerRequest)null, tempProblemList, (DummyFactList)null));
										API3ThrottleManager.Instance.SetSuccessAfterThrottleRequestTime(lastThrottleTime);
									}
									throw;
								}
							}

							tempProblemList.RemoveAt(0);
						}
					}

					// Clears the template flag for every person identifier collected during this
					// pass.
					_syncManager.SetPersonAndFactsIsTemplateToNull(revertGidListTemp);
				} while (bounds > -1 || problemsRequests.Count >= 0);
			};
			var retryCurrentRequest = false;
			do
			{
				retryCurrentRequest = false;
				TimeSpan timeInThrottle = TimeSpan.Zero;
				if (API3ThrottleManager.Instance.IsInThrottle(ref timeInThrottle))
				{
					_onWaitingFenbera429Response?.Invoke();

					if (_wasOnlineTreeChangedSinceThrottleStart())
					{
						throw new TreeWasModifiedException();
					}
				}

				// One task per 50 people plus one, capped at max_task_count; 120 people give 3
				// tasks.
				var maxTaskParallelSafeProject = people.Count / 50 + 1;

				if (maxTaskParallelSafeProject > max_task_count)
				{
					maxTaskParallelSafeProject = max_task_count;
				}

				try
				{
					Task.WaitAll(Utils.RunParallelTasksWithAction(act, maxTaskParallelSafeProject));
				}
				catch (Exception e)
				{
					if (e.Is429TooManyRequestsError())
					{
						// A 429 from any worker lowers the limit and reruns the workers, which
						// pick up the requeued tuples and ranges. A null delegate makes the limit
						// 0.
						max_task_count = decreaseTaskCount?.Invoke() ?? 0;
						retryCurrentRequest = true;
					}
					else
					{
						throw;
					}
				}

			} while (retryCurrentRequest);

			// On duplicate keys the first map stored wins; map order follows task completion.
			foreach (var item in mapResultList)
			{
				foreach (var currentItem in item)
				{
					if (!mapResult.ContainsKey(currentItem.Key))
					{
						mapResult.Add(currentItem.Key, currentItem.Value);
					}
				}
			}

			return mapResult;
		}

		/// <summary>
		/// Every person identifier is added to updatedPersonIds once. Each name, gender or event
		/// still marked None whose id the DummyFactList maps to a non-empty AmtId takes that AmtId
		/// as its id and is marked Update. Items without such a mapping stay None, which makes
		/// IsSafeToRetryRequest reject the request.
		/// </summary>
		private void UpdatePersonsFactIdsWithDummyFactList(List<SyncModel.Person> persons, List<string> updatedPersonIds, DummyFactList dummyAllFactList)
		{
			foreach (var person in persons)
			{
				string personGid = SyncApi.GidHelper.GetIdentifier(person.Gid);

				if (!updatedPersonIds.Contains(personGid))
				{
					updatedPersonIds.Add(personGid);
				}

				if (person.Names != null && person.Names.Any())
				{
					foreach (var item in person.Names)
					{
						if (item.Us == SyncModel.EntityBase.UsEnum.None)
						{
							var amtId = dummyAllFactList.GetAmtIdByFtmId(item.Id);
							if (!string.IsNullOrEmpty(amtId))
							{
								item.Us = SyncModel.EntityBase.UsEnum.Update;
								item.Id = amtId;
							}
						}
					}
				}

				if (person.Genders != null && person.Genders.Any())
				{
					foreach (var item in person.Genders)
					{
						if (item.Us == SyncModel.EntityBase.UsEnum.None)
						{
							var amtId = dummyAllFactList.GetAmtIdByFtmId(item.Id);
							if (!string.IsNullOrEmpty(amtId))
							{
								item.Us = SyncModel.EntityBase.UsEnum.Update;
								item.Id = amtId;
							}
						}
					}
				}

				if (person.Events != null && person.Events.Any())
				{
					foreach (var item in person.Events)
					{
						if (item.Us == SyncModel.EntityBase.UsEnum.None)
						{
							var amtId = dummyAllFactList.GetAmtIdByFtmId(item.Id);
							if (!string.IsNullOrEmpty(amtId))
							{
								item.Us = SyncModel.EntityBase.UsEnum.Update;
								item.Id = amtId;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Handles modified people that have at least one modified, non-private union fact with no
		/// spouse. The writer builds requests for those facts, which are sent in ranges of 50 on
		/// parallel tasks. Each request gets its own DummyFactList and is always flagged retryable;
		/// on errors it is resent person by person with repairs. Returns the merged FactMapping of
		/// all DummyFactLists, which Upload writes into the project.
		/// </summary>
		private Dictionary<string, string> UploadChangedSharedFactsWithNullSpoused(List<Person> changedPersons, Func<int> decreaseTaskCount, ref int maxThreadCount, HashSet<string> ignoreUnchangedUnionFacts)
		{
			// update only persons that has null spouse shared facts

			var updatedFacts = new Dictionary<string, string>();
			List<Person> listOfPersonsWithNullSpouseSharedFacts = changedPersons.Where(x => x.Operation == OperationType.Modify &&
					                                                                		x.Facts.Any(y => y.Operation == OperationType.Modify &&
										                                                                        string.IsNullOrEmpty(y.Spouse) && y.IsUnion && !y.IsPrivate))
			                                                                    .ToList();

			List<Dictionary<string, string>> mapResultList = new List<Dictionary<string, string>>();
			object mapResultListLocker = new object();
			ConcurrentQueue<Tuple<int, int>> intervals = new ConcurrentQueue<Tuple<int, int>>();
			object intervalsBlocker = new object();
			int totalPeopleCount = listOfPersonsWithNullSpouseSharedFacts.Count;
			int kCount = 50;

			// With no matching people the empty map is returned before any task starts.
			if (totalPeopleCount == 0)
			{
				return updatedFacts;
			}

			var sessionId = _syncManager.GetSettings()?.FTMSyncID;

			for (int i = 0; i < totalPeopleCount; i += kCount)
			{
				intervals.Enqueue(Tuple.Create(i, Utils.GetEndItem(i, kCount, totalPeopleCount)));
			}
			string peopleString = GetIndividualString(totalPeopleCount);

			Action act = () =>
			{
				int bounds = -1;
				int end = -1;
				DateTime lastThrottleTime = DateTime.MinValue;
				do
				{
					TimeSpan time = TimeSpan.Zero;
					if (API3ThrottleManager.Instance.IsInThrottle(ref time))
					{
						API3ThrottleManager.Instance.SetSuccessAfterThrottleRequestTime(lastThrottleTime);
						return;
					}

					Tuple<int, int> queueItem = null;

					List<SyncJson.API3UpdateContainerRequest> requestList;
					List<string> peopleUpdateIds = new List<string>();
					if (intervals.Count != 0 && intervals.TryDequeue(out queueItem))
					{
						bounds = queueItem.Item1;
						end = queueItem.Item2;
						lock (intervalsBlocker)
						{
							// Uses the same progress estimate as the person update, taken under a
							// lock so reports do not interleave.
							var currentSyncPeople = totalPeopleCount - (intervals.Count * kCount);
							_syncManager.OnCurrentProgressChanged(string.Format(GlobalStrings.SyncPeopleFormatter, currentSyncPeople, totalPeopleCount, peopleString), currentSyncPeople);
						}
					}
					else
					{
						return;
					}

					if (bounds == -1)
					{
						break;
					}

					requestList = _writer.GetPersonsUpdatedSharedFactsWithNullSpousesRequestContainerList(listOfPersonsWithNullSpouseSharedFacts, bounds, end);

					if (requestList?.Any() == true)
					{
						ClearPersonRequestContainerListByRemovingEmptyItems(ref requestList);
						foreach (var request in requestList)
						{
							var dummyFactList = new DummyFactList();
							if (request.Container?.Persons != null)
							{
								UpdatePersonsFactIdsWithDummyFactList(request.Container.Persons, peopleUpdateIds, dummyFactList);
							}

							request.UpdateContainerCanBeRetry = true;

							var createPersons = new UpdateContainerProvider(request);
							var errorfixMapping = new Dictionary<string, string>();
							SyncModel.UpdateContainerResponse response = null;

							try
							{
								response = createPersons.SendRequest();
								lastThrottleTime = DateTime.UtcNow;
							}
							catch (Exception e)
							{
								if (e.Is429TooManyRequestsError())
								{
									// A 429 on any request of the range requeues the whole range,
									// including requests of it already sent.
									intervals.Enqueue(queueItem);
									API3ThrottleManager.Instance.SetSuccessAfterThrottleRequestTime(lastThrottleTime);
								}
								throw;
							}

							if (response != null)
							{
								var responseResult = response;
								Exception exceptionFixOneByOne = null;
								if (responseResult.UpdatePersonsResponse?.Errors?.Any() == true || responseResult.Errors?.Any() == true)
								{
									var queueItemNew = queueItem;
									// The one-by-one repair works on a copy of the range, so it
									// can narrow the copy to the persons not yet sent when a 429
									// stops it.
									if (!TryToFixFenberaEntityExistValidationOneByOne(request, responseResult, dummyFactList, peopleUpdateIds, errorfixMapping, sessionId, ref queueItemNew, out exceptionFixOneByOne))
									{
										var guid = Guid.NewGuid();
										SyncLog.AddLogEntry($"{guid.ToString()} Error updating person items request : {request?.ToJson() ?? string.Empty}");
										SyncLog.AddLogEntry($"{guid.ToString()} Error updating person items response: {responseResult.ToJson() ?? response.ToJson() ?? string.Empty}");
										throw new API3ResponseException(responseResult);
									}

									if (exceptionFixOneByOne != null)
									{
										if (exceptionFixOneByOne.Is429TooManyRequestsError())
										{
											// The tail is requeued only if persons remain; a range
											// (0, 50) stopped at index 50 is not requeued.
											if (queueItemNew.Item1 < queueItem.Item2)
											{
												intervals.Enqueue(queueItemNew);
											}

											throw exceptionFixOneByOne;
										}
									}
								}

								// Reached after a clean send or a repair that ended without a 429;
								// the request's fact mapping joins the result.
								lock (mapResultListLocker)
								{
									mapResultList.Add(dummyFactList.FactMapping);
								}
							}
						}
					}
				} while (bounds > -1);
			};
			var retryCurrentRequest = false;
			do
			{
				retryCurrentRequest = false;
				TimeSpan timeInThrottle = TimeSpan.Zero;
				if (API3ThrottleManager.Instance.IsInThrottle(ref timeInThrottle))
				{
					_onWaitingFenbera429Response?.Invoke();

					if (_wasOnlineTreeChangedSinceThrottleStart())
					{
						throw new TreeWasModifiedException();
					}
				}

				// Same parallelism rule as the person update: one task per 50 people plus one,
				// capped at maxThreadCount.
				var maxTaskParallelSafeProject = listOfPersonsWithNullSpouseSharedFacts.Count / 50 + 1;

				if (maxTaskParallelSafeProject > maxThreadCount)
				{
					maxTaskParallelSafeProject = maxThreadCount;
				}

				try
				{
					Task.WaitAll(Utils.RunParallelTasksWithAction(act, maxTaskParallelSafeProject));
				}
				catch (Exception e)
				{
					if (e.Is429TooManyRequestsError())
					{
						maxThreadCount = decreaseTaskCount?.Invoke() ?? 0;
						retryCurrentRequest = true;
					}
					else
					{
						throw;
					}
				}

			} while (retryCurrentRequest);

			foreach (var item in mapResultList)
			{
				foreach (var currentItem in item)
				{
					if (!updatedFacts.ContainsKey(currentItem.Key))
					{
						updatedFacts.Add(currentItem.Key, currentItem.Value);
					}
				}
			}
			return updatedFacts;
		}

		/// <summary>
		/// Empty or null requests are not retryable. Otherwise each person and each of its names,
		/// events and genders must have a status other than None; a single None returns false.
		/// </summary>
		private bool IsSafeToRetryRequest(SyncJson.API3UpdateContainerRequest container)
		{
			if ((container?.Container?.Persons?.Count ?? 0) == 0)
			{
				return false;
			}

			foreach (var person in container.Container.Persons)
			{
				if (person.Us == SyncModel.EntityBase.UsEnum.None)
				{
					return false;
				}

				if (person.Events?.Any(x => x.Us == SyncModel.EntityBase.UsEnum.None) == true)
				{
					return false;
				}

				if (person.Names?.Any(x => x.Us == SyncModel.EntityBase.UsEnum.None) == true)
				{
					return false;
				}

				if (person.Genders?.Any(x => x.Us == SyncModel.EntityBase.UsEnum.None) == true)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Replaces the caller's list with a filtered one. Null entries are dropped, as are
		/// containers without persons, citations, media, sources or repositories. Containers with
		/// an empty person list but other content are kept. Where persons exist, persons with none
		/// of the listed content are removed, and the container survives only if one remains; three
		/// persons of which one has only a gid leave a container of two.
		/// </summary>
		private void ClearPersonRequestContainerListByRemovingEmptyItems(ref List<SyncJson.API3UpdateContainerRequest> personsRequestContainerList)
		{
			if ((personsRequestContainerList?.Count ?? 0) == 0)
			{
				return;
			}

			List<SyncJson.API3UpdateContainerRequest> resultList = new List<SyncJson.API3UpdateContainerRequest>();
			foreach (var item in personsRequestContainerList)
			{
				if (item?.Container != null)
				{
					if ((item.Container.Persons?.Count ?? 0) <= 0
					    && (item.Container.Citations?.Count ?? 0) <= 0
					    && (item.Container.Media?.Count ?? 0) <= 0
					    && (item.Container.Sources?.Count ?? 0) <= 0
					    && (item.Container.Repositories?.Count ?? 0) <= 0)
					{
						continue;
					}

					if (item.Container.Persons.Count > 0)
					{
						var tempListOfPersons = new List<SyncModel.Person>();
						foreach (var person in item.Container.Persons)
						{
							if (person.Ep?.Any() != true && person.Events?.Any() != true && person.Family?.Any() != true && person.Genders?.Any() != true && person.Identifiers?.Any() != true && person.Mp?.Any() != true && person.Names?.Any() != true && string.IsNullOrEmpty(person.Note?.Txt) && string.IsNullOrEmpty(person.Ppmp?.Id) && person.Relations?.Any() != true)
							{
								continue;
							}

							tempListOfPersons.Add(person);
						}

						if (tempListOfPersons.Count > 0)
						{
							item.Container.Persons = tempListOfPersons;
							resultList.Add(item);
						}
					}
					else
					{
						resultList.Add(item);
					}
				}
			}

			personsRequestContainerList = resultList;
		}

		/// <summary>
		/// Totals of 0 and 1 use the singular string; larger totals use the plural.
		/// </summary>
		private string GetIndividualString(int total)
		{
			if (total <= 1)
			{
				return GlobalStrings.PersonStringSmall;
			}

			return GlobalStrings.PeopleStringSmall;
		}

		/// <summary>
		/// Both lines share one guid so request and response can be paired in the log.
		/// </summary>
		private void Log(SyncModel.UpdateContainerRequest request, SyncModel.UpdateContainerResponse response, string message)
		{
			var errorGuid = Guid.NewGuid();
			SyncLog.AddLogEntry($"{errorGuid} {message} request: {request?.ToJson() ?? string.Empty}");
			SyncLog.AddLogEntry($"{errorGuid} {message} response: {response?.ToJson() ?? string.Empty}");
		}

		/// <summary>
		/// Resends a failed request one person at a time, counting from the range's first index.
		/// Each per-person request is flagged retryable. One that still returns errors goes through
		/// TryToFixFenberaEntityExistValidation, and an unrepaired one is logged and thrown. A null
		/// response counts as sent. On a 429, queueItem becomes (persons sent so far, end), so (50,
		/// 100) after three persons becomes (53, 100). The exception goes into exOut, and each
		/// return path yields true.
		/// </summary>
		private bool TryToFixFenberaEntityExistValidationOneByOne(SyncJson.API3UpdateContainerRequest updateFactRequest, SyncModel.UpdateContainerResponse responce, DummyFactList dummyAllFactList, List<string> updatedPersonIds, Dictionary<string, string> oldUpdatedFactsIdsMaping, string sessionId, ref Tuple<int, int> queueItem, out Exception exOut)
		{
			exOut = null;
			var lastThrottle = DateTime.MinValue;
			if (updateFactRequest.Container?.Persons?.Count > 0)
			{
				var personIndex = queueItem.Item1;
				var requestList = _writer.GetPerPersonRequestFromRequest(updateFactRequest);
				foreach (var personSpouseSharedFactsUpdateRequest in requestList)
				{
					var updateFactProvider = new UpdateContainerProvider(personSpouseSharedFactsUpdateRequest);
					personSpouseSharedFactsUpdateRequest.UpdateContainerCanBeRetry = true;
					try
					{
						var responceMain = updateFactProvider.SendRequest();
						lastThrottle = DateTime.UtcNow;
						if (responceMain != null && (responceMain.UpdatePersonsResponse?.Errors?.Any() == true || responceMain.Errors?.Any() == true))
						{
							var result = responceMain;
							if (!TryToFixFenberaEntityExistValidation(personSpouseSharedFactsUpdateRequest, result, dummyAllFactList, updatedPersonIds, oldUpdatedFactsIdsMaping, sessionId))
							{
								var guid = Guid.NewGuid();
								SyncLog.AddLogEntry($"{guid.ToString()} Error updating person items request : {personSpouseSharedFactsUpdateRequest?.ToJson() ?? string.Empty}");
								SyncLog.AddLogEntry($"{guid.ToString()} Error updating person items response: {result.ToJson() ?? responceMain.ToJson() ?? string.Empty}");
								throw new API3ResponseException(result);
							}
						}
						personIndex++;
					}
					catch (Exception ex)
					{
						if (ex.Is429TooManyRequestsError())
						{
							queueItem = Tuple.Create(personIndex, queueItem.Item2);
							API3ThrottleManager.Instance.SetSuccessAfterThrottleRequestTime(lastThrottle);
							exOut = ex;
							return true;
						}
						else
						{
							throw;
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Repairs an update the server rejected, with up to two resends. Each attempt fetches the
		/// online facts and relations of the request's persons.
		/// AnalyzePersonsInfoAgainstUpdateFactRequest then drops deletions of items missing online
		/// and turns other missing items into new facts, which are uploaded before the resend.
		/// Uploading new facts sets the counter to 0, so that attempt is the last; without new
		/// facts there are two resends. Any exception, a 429 included, returns false.
		/// </summary>
		private bool TryToFixFenberaEntityExistValidation(
			SyncJson.API3UpdateContainerRequest updateFactRequest, 
			SyncModel.UpdateContainerResponse responce, 
			DummyFactList dummyAllFactList, 
			List<string> updatedPersonIds, 
			Dictionary<string, string> oldUpdatedFactsIdsMaping,
			string sessionId)
		{
			var requestRepeatedCount = 2;

			var lastThrottle = DateTime.MinValue;

			try
			{
				do
				{
					var personsInUpdateFactsRequest = GetPersonsInUpdateFactRequest(updateFactRequest);
					var onlinePersonsInfo = GetPersonsOnlineInfo(personsInUpdateFactsRequest);
					// Null when the request has no persons or the download failed or returned
					// nothing; this is treated as unrepairable.
					if (onlinePersonsInfo == null)
					{
						Log(updateFactRequest, responce, "(TryToFixFenberaEntityExistValidation) Error updating facts after update");
						SyncLog.AddLogEntry("(TryToFixFenberaEntityExistValidation) Can't get persons info for analyze");
						throw new API3ResponseException(responce);
					}

					// Changes the persons of updateFactRequest in place and returns a separate
					// request with the facts and relations to create first.
					var newFactRequest = AnalyzePersonsInfoAgainstUpdateFactRequest(ref updateFactRequest, onlinePersonsInfo, dummyAllFactList, oldUpdatedFactsIdsMaping, sessionId);
					// new facts

					if (newFactRequest.Container?.Persons?.Count > 0)
					{
						requestRepeatedCount = 0;

						SyncModel.UpdateContainerResponse newFactResult;
						if (!UploadAddFactAndRelation(newFactRequest, dummyAllFactList, out newFactResult))
						{
							Log(updateFactRequest, responce, "(TryToFixFenberaEntityExistValidation) Error updating facts after update");
							Log(newFactRequest, newFactResult, "(TryToFixFenberaEntityExistValidation) Error adding expected facts and relations during update");

							throw new API3ResponseException(newFactResult);
						}

						// update gid and id mapping
						UpdatePersonsFactIdsWithDummyFactList(updateFactRequest.Container.Persons, updatedPersonIds, dummyAllFactList);
					}

					// Resends the repaired request. Before this, items re-created above were
					// switched to the server ids that UploadAddFactAndRelation stored in the
					// DummyFactList.
					var updateFactProvider = new UpdateContainerProvider(updateFactRequest);
					var updateResponce = updateFactProvider.SendRequest();
					lastThrottle = DateTime.UtcNow;
					// A null response neither succeeds nor is logged; it only uses up an attempt.
					if (updateResponce != null)
					{
						if (updateResponce.UpdatePersonsResponse?.Errors?.Any() == true || updateResponce.Errors?.Any() == true)
						{
							var guid = Guid.NewGuid();
							SyncLog.AddLogEntry($"{guid.ToString()}(TryToFixFenberaEntityExistValidation) Error updating person items request : {updateFactRequest?.ToJson() ?? string.Empty}");
							SyncLog.AddLogEntry($"{guid.ToString()}(TryToFixFenberaEntityExistValidation) Error updating person items response: {updateResponce.ToJson() ?? string.Empty}");
						}
						else
						{
							// fixed validation problems
							return true;
						}
					}

					requestRepeatedCount--;
				} while (requestRepeatedCount > 0);
			}
			catch (Exception ex)
			{
				if (ex.Is429TooManyRequestsError())
				{
					API3ThrottleManager.Instance.SetSuccessAfterThrottleRequestTime(lastThrottle);
				}
				return false;
			}

			return false;
		}

		/// <summary>
		/// Sends the new facts and relations, then stores the returned attribute ids in the sync
		/// manager and the DummyFactList. Returns false only when the response lists errors. An
		/// empty request, a null response and any caught exception, a 429 included, return true.
		/// </summary>
		private bool UploadAddFactAndRelation(SyncJson.API3UpdateContainerRequest addFactAndRelationsRequest, DummyFactList dummyAllFactList, out SyncModel.UpdateContainerResponse addFactAndRelationResponse)
		{
			var lastThrottle = DateTime.MinValue;
			addFactAndRelationResponse = null;
			try
			{

				if ((addFactAndRelationsRequest?.Container?.Persons?.Count ?? 0) == 0)
				{
					return true;
				}

				addFactAndRelationResponse = new UpdateContainerProvider(addFactAndRelationsRequest).SendRequest();
				lastThrottle = DateTime.UtcNow;
				if (addFactAndRelationResponse != null && (addFactAndRelationResponse.UpdatePersonsResponse?.Errors?.Any() == true || addFactAndRelationResponse.Errors?.Any() == true))
				{
					var guid = Guid.NewGuid();
					SyncLog.AddLogEntry($"{guid.ToString()}(UploadAddFactAndRelation) Error adding new items for persons request : {addFactAndRelationsRequest?.ToJson() ?? string.Empty}");
					SyncLog.AddLogEntry($"{guid.ToString()}(UploadAddFactAndRelation) Error adding new items for persons response: {addFactAndRelationResponse.ToJson() ?? string.Empty}");

					return false;
				}
				else if (addFactAndRelationResponse != null)
				{
					var resultMap = addFactAndRelationResponse?.UpdatePersonsResponse?.AttributeIdMap;
					_syncManager.ImportPersonAndFactMapping(null, resultMap, DateTime.UtcNow, DateTime.UtcNow);

					if (resultMap != null)
					{
						dummyAllFactList.FillAtmIds(resultMap);
					}
				}
			}
			catch(Exception e)
			{
				if (e.Is429TooManyRequestsError())
				{
					API3ThrottleManager.Instance.SetSuccessAfterThrottleRequestTime(lastThrottle);
				}
			}

			return true;
		}

		/// <summary>
		/// Compares each person in the update with its online snapshot. A name, gender or event
		/// whose id is not among the online attribute ids is removed from the request if marked
		/// Delete. Otherwise a new fact carrying the FTM fact id, status None and a marker text is
		/// added to the returned request, and the request item takes that FTM id and status None so
		/// it is remapped once the server id is known. Family entries follow the same rule. Persons
		/// missing from the snapshot are left unchanged.
		/// </summary>
		private SyncJson.API3UpdateContainerRequest AnalyzePersonsInfoAgainstUpdateFactRequest(ref SyncJson.API3UpdateContainerRequest updateFactRequest, Dictionary<SyncModel.Gid, Tuple<HashSet<string>, Dictionary<SyncModel.Gid, SyncModel.FamilyRelation.TEnum>>> personsInfo, DummyFactList dummyFactList, Dictionary<string, string> oldUpdatedFactsIdsMaping, string sessionId)
		{
			// Looks up the FTM fact id for the given id and owner. If one exists, it adds the new
			// fact through createTemplate, calls DeleteFact for the old id, registers the FTM id
			// in the DummyFactList and records old id to FTM id in oldUpdatedFactsIdsMaping,
			// keeping the first pair. Returns the FTM id; a null or empty result leaves the item
			// unchanged.
			string CreateTemplateFact(string amtId, long ownerId, Action<string> createTemplate)
			{
				var ftmFactId = _syncManager.GetFactFtmId(amtId, ownerId);

				if (!string.IsNullOrEmpty(ftmFactId))
				{
					createTemplate(ftmFactId);

					_syncManager.DeleteFact(amtId, ownerId, false);

					dummyFactList.Add(ftmFactId);
					if (!oldUpdatedFactsIdsMaping.ContainsKey(amtId))
					{
						oldUpdatedFactsIdsMaping.Add(amtId, ftmFactId);
					}
				}

				return ftmFactId;
			}

			if ((updateFactRequest?.Container?.Persons?.Count ?? 0) == 0 || personsInfo == null)
			{
				return null;
			}

			// Not flagged retryable; UploadAddFactAndRelation sends it once.
			var rerturnRequest = new SyncJson.API3UpdateContainerRequest()
			{
				Container = new SyncModel.Container(
					Persons: new List<RequestPerson>()),
				UpdateContainerCanBeRetry = false
			};
			foreach (var person in updateFactRequest.Container.Persons)
			{
				var nameFacts = new List<SyncModel.Name>();
				var genderFacts = new List<SyncModel.Gender>();
				var eventFacts = new List<SyncModel.ModelEvent>();
				var relations = new List<SyncModel.FamilyRelation>();
				bool needAdd = false;

				RequestPerson newPerson = new RequestPerson();
				newPerson.Gid = person.Gid;
				newPerson.Us = SyncModel.EntityBase.UsEnum.Update;

				var ftmPerson = _syncManager.GetPersonFtmId(SyncApi.GidHelper.GetIdentifier(person.Gid));

				Tuple<System.Collections.Generic.HashSet<string>, Dictionary<SyncModel.Gid, SyncModel.FamilyRelation.TEnum>> onlinePerson;
				if (personsInfo.TryGetValue(person.Gid, out onlinePerson))
				{
					if (person.Names != null)
					{
						foreach (var item in person.Names)
						{
							if (!onlinePerson.Item1.Contains(item.Id))
							{
								if (item.Us == SyncModel.EntityBase.UsEnum.Delete)
								{
									nameFacts.Add(item);
								}
								else
								{
									var ftmFactId = CreateTemplateFact(item.Id, ftmPerson, factId =>
									{
										needAdd = true;
										newPerson.Names = newPerson.Names ?? new List<SyncModel.Name>();
										// The marker text is built from the fact id and session
										// id; fact 42 in session s1 gives ~FTMID_42_s1.
										SyncModel.Name name = new SyncModel.Name(null, null, null, null, null)
										{
											Us = SyncModel.EntityBase.UsEnum.None,
											Id = factId,
											G = $"~FTMID_{factId}_{sessionId}"
										};

										newPerson.Names.Add(name);
									});

									if (!string.IsNullOrEmpty(ftmFactId))
									{
										item.Id = ftmFactId;
										item.Us = SyncModel.EntityBase.UsEnum.None;
									}
								}
							}
						}
					}

					if (person.Genders != null)
					{
						foreach (var gender in person.Genders)
						{
							if (!onlinePerson.Item1.Contains(gender.Id))
							{
								if (gender.Us == SyncModel.EntityBase.UsEnum.Delete)
								{
									genderFacts.Add(gender);
								}
								else
								{
									var ftmFactId = CreateTemplateFact(gender.Id, ftmPerson, factId =>
									{
										needAdd = true;
										newPerson.Genders = newPerson.Genders ?? new List<SyncModel.Gender>();
										SyncModel.Gender genderItem = new SyncModel.Gender(null, null)
										{
											Us = SyncModel.EntityBase.UsEnum.None,
											Id = factId,
											G = gender.G,
											P = $"~FTMID_{factId}_{sessionId}"
										};

										newPerson.Genders.Add(genderItem);
									});

									if (!string.IsNullOrEmpty(ftmFactId))
									{
										gender.Id = ftmFactId;
										gender.Us = SyncModel.EntityBase.UsEnum.None;
									}
								}
							}
						}
					}

					if (person.Events != null)
					{
						foreach (var ev in person.Events)
						{
							if (!onlinePerson.Item1.Contains(ev.Id))
							{
								if (ev.Us == SyncModel.EntityBase.UsEnum.Delete)
								{
									eventFacts.Add(ev);
								}
								else
								{
									var ftmFactId = CreateTemplateFact(ev.Id, ftmPerson, factId =>
									{
										needAdd = true;
										newPerson.Events = newPerson.Events ?? new List<SyncModel.ModelEvent>();
										SyncModel.ModelEvent eventItem = new SyncModel.ModelEvent()
										{
											Us = SyncModel.EntityBase.UsEnum.None,
											Id = factId,
											P = $"~FTMID_{factId}_{sessionId}",
											T = ev.T,
											Title = ev.Title
										};

										newPerson.Events.Add(eventItem);
									});

									if (!string.IsNullOrEmpty(ftmFactId))
									{
										ev.Id = ftmFactId;
										ev.Us = SyncModel.EntityBase.UsEnum.None;
									}
								}
							}
						}
					}

					if (person.Family != null)
					{
						foreach (var family in person.Family)
						{
							SyncModel.FamilyRelation.TEnum existRelationType;
							// Relations are matched by target gid only. An online relation to the
							// same target with another type counts as present and is left alone.
							if (!onlinePerson.Item2.TryGetValue(family.Tgid, out existRelationType))
							{
								if (family.Us == SyncModel.EntityBase.UsEnum.Delete)
								{
									relations.Add(family);
								}
								else
								{
									needAdd = true;
									if (newPerson.Family == null)
									{
										newPerson.Family = new List<SyncModel.FamilyRelation>();
									}
									SyncModel.FamilyRelation family_item = new SyncModel.FamilyRelation(null, null)
									{
										Us = SyncModel.EntityBase.UsEnum.None,
										Tgid = family.Tgid,
										Mod = family.Mod,
										T = family.T
									};

									newPerson.Family.Add(family_item);
								}
							}
						}
					}
				}

				// The returned request holds only persons that need new items.
				if (needAdd)
				{
					rerturnRequest.Container.Persons.Add(newPerson);
				}

				// Removals run after the loops because a List cannot be changed while a foreach
				// enumerates it.
				if (nameFacts.Any())
				{
					foreach (var f in nameFacts)
					{
						person.Names.Remove(f);
					}
				}

				if (genderFacts.Any())
				{
					foreach (var f in genderFacts)
					{
						person.Genders.Remove(f);
					}
				}

				if (eventFacts.Any())
				{
					foreach (var f in eventFacts)
					{
						person.Events.Remove(f);
					}
				}

				if (relations.Any())
				{
					foreach (var f in relations)
					{
						person.Family.Remove(f);
					}
				}
			}
			
			return rerturnRequest;
		}

		/// <summary>
		/// Returns each requested gid's attribute id set and relation map. Cached entries come
		/// first; the rest are downloaded in one GetPersons request with facts and relations only.
		/// Any download exception is logged and treated as no result. If a download was needed and
		/// returned no persons, null is returned even when some gids came from the cache. Gids the
		/// server did not return are missing from the result.
		/// </summary>
		private Dictionary<SyncModel.Gid, Tuple<HashSet<string>, Dictionary<SyncModel.Gid, SyncModel.FamilyRelation.TEnum>>> GetPersonsOnlineInfo(List<SyncModel.Gid> listOfPersonsInUpdateFactRequest)
		{
			if (listOfPersonsInUpdateFactRequest == null || listOfPersonsInUpdateFactRequest.Count == 0)
			{
				return null;
			}

			var returnValue = new Dictionary<SyncModel.Gid, Tuple<System.Collections.Generic.HashSet<string>, Dictionary<SyncModel.Gid, SyncModel.FamilyRelation.TEnum>>>();

			var rerquestDownload = new SyncJson.API3GetPersonsRequest();
			rerquestDownload.PersonGids = new List<SyncModel.MemberTreePersonGid>();

			// Get from cache
			foreach (var item in listOfPersonsInUpdateFactRequest)
			{
				Tuple<System.Collections.Generic.HashSet<string>, Dictionary<SyncModel.Gid, SyncModel.FamilyRelation.TEnum>> currentItem;
				if (cacheForPersonInfo.TryGetValue(item, out currentItem))
				{
					returnValue[item] = currentItem;
				}
				else
				{
					rerquestDownload.PersonGids.Add(new SyncModel.MemberTreePersonGid(item.V));
				}
			}

			if(rerquestDownload.PersonGids.Count > 0)
			{
				rerquestDownload.InitializeOptionsForFactsAndRelationsOnly();
				var getPersons = new BaseServiceProvider<SyncModel.GetPersonsRequest, SyncModel.GetPersonsResponse>(rerquestDownload, rerquestDownload);
				SyncModel.GetPersonsResponse getPersonResult = null;

				try
				{
					getPersonResult = getPersons.SendRequest();
				}
				catch (API3ResponseException<SyncModel.GetPersonsRequest, SyncModel.GetPersonsResponse> ex)
				{
					SyncLog.AddLogEntry(ex, "DownloadFullTreeServiceProvider getPersonsProvider.SendRequest(): result response contains error(s)");
					var guid = Guid.NewGuid();
					if (rerquestDownload != null)
					{
						SyncLog.AddLogEntry($"{guid.ToString()} {rerquestDownload.ToJson()}");
					}

					if (ex?.Response != null)
					{
						SyncLog.AddLogEntry($"{guid.ToString()} {ex.Response.ToJson()}");
					}

					SyncLog.AddLogEntry($"{guid.ToString()} Fatal failure - stop sync. Can't download persons ");
					getPersonResult = null;
				}
				catch (Exception ex)
				{
					SyncLog.AddLogEntry(ex, "DownloadFullTreeServiceProvider getPersonsProvider.SendRequest(): result error(s)");
					getPersonResult = null;
				}

				if ((getPersonResult?.Container?.Persons?.Count ?? 0) == 0)
				{
					return null;
				}

				foreach (var item in getPersonResult.Container.Persons)
				{
					Tuple<System.Collections.Generic.HashSet<string>, Dictionary<SyncModel.Gid, SyncModel.FamilyRelation.TEnum>> resultChecking;
					// Another worker may add the same gid at the same time. TryAdd keeps the first
					// entry, and the lookup below reads whichever entry won.
					if (!cacheForPersonInfo.ContainsKey(item.Gid))
					{
						// Names, genders and events share one id set, so a later lookup does not
						// tell the kinds apart.
						var attributesHashSet = new HashSet<string>();

						if (item.Names?.Count > 0)
						{
							foreach (var atrributItem in item.Names)
							{
								if (!attributesHashSet.Contains(atrributItem.Id))
								{
									attributesHashSet.Add(atrributItem.Id);
								}
							}
						}

						if (item.Genders?.Count > 0)
						{
							foreach (var atrributItem in item.Genders)
							{
								if (!attributesHashSet.Contains(atrributItem.Id))
								{
									attributesHashSet.Add(atrributItem.Id);
								}
							}
						}

						if (item.Events?.Count > 0)
						{
							foreach (var atrributItem in item.Events)
							{
								if (!attributesHashSet.Contains(atrributItem.Id))
								{
									attributesHashSet.Add(atrributItem.Id);
								}
							}
						}

						var relSet = new Dictionary<SyncModel.Gid, SyncModel.FamilyRelation.TEnum>();
						if (item.Family?.Count > 0)
						{
							foreach (var family in item.Family)
							{
								// When the online person lists several relations to one target
								// gid, the first one wins.
								if (!relSet.ContainsKey(family.Tgid))
								{
									relSet.Add(family.Tgid, family.T);
								}
							}
						}

						resultChecking = new Tuple<System.Collections.Generic.HashSet<string>, Dictionary<SyncModel.Gid, SyncModel.FamilyRelation.TEnum>>(attributesHashSet, relSet);
						cacheForPersonInfo.TryAdd(item.Gid, resultChecking);
					}

					if (cacheForPersonInfo.TryGetValue(item.Gid, out resultChecking)
						&& !returnValue.ContainsKey(item.Gid))
					{
						returnValue.Add(item.Gid, resultChecking);
					}
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Gids of the request's persons, or null when it has none.
		/// </summary>
		private List<SyncModel.Gid> GetPersonsInUpdateFactRequest(SyncJson.API3UpdateContainerRequest request)
		{
			if ((request?.Container?.Persons?.Count ?? 0) == 0)
			{
				return null;
			}

			return request.Container.Persons.Select(x => x.Gid).ToList();
		}
	}
}
