using FTM.Logging;

namespace WebServiceProxies.SearchService.Commands
{
    using FenberaPerson;
    using System;

    using Extensions;
    using Microsoft.Practices.SmartClient.Library.Commands;
    using global::Fenbera.PersonModel;
    using global::Fenbera.PersonModel.Client;
    using FTM.Services;
    using FTM.Shared.NativeExtensions;
    using Sync.BRATAVO.Model;
    using Sync.BRATAVO;
    using WebServiceProxies.SearchService.Exceptions;
    using SearchResult = Sync.BRATAVO.JSON.FS.DocumentsModel.SearchResult;
    using Treetops = Sync.BRATAVO.JSON.PersonModel.Pid.Treetops;
    using CTP.Shared.Tokens;

    /// <summary>
    /// Fetches one record by moniker through Service.FenberaSearchService, and the tuple that call
    /// returns is this command's result unchanged. SearchServiceProxy.FetchRecord starts it through
    /// RunCommandAsTask, so its exceptions never reach the caller.
    /// </summary>
    public class FetchRecordCommand : CommandWithCallback<ISearchService, Tuple<string, GetPersonResponse, RecordType, string>>
    {
        private string _moniker;
                
        public FetchRecordCommand(ISearchService service, int timeout, string moniker, CommandWithCallback<ISearchService, Tuple<string, GetPersonResponse, RecordType, string>>.CallbackType callback)
            : base(service, timeout, callback)
        {
            _moniker = moniker;
        }

        protected override Tuple<string, GetPersonResponse, RecordType, string> DoCallService()
        {
            return Service.FenberaSearchService.FetchRecord(_moniker);
        }
    }
}
