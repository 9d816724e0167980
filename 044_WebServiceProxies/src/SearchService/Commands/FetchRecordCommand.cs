
namespace WebServiceProxies.SearchService.Commands
{
    using System;

    using Microsoft.Practices.SmartClient.Library.Commands;
    using global::Fenbera.PersonModel;
    using FTM.Services;
    using Sync.BRATAVO.Model;
    using Sync.BRATAVO;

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
