using System.ServiceModel;

namespace FTM.Services.Wcf
{
    /// <summary>
    /// The search web service's contract: the search providers and their forms, records, hints and
    /// the status kept per record and person.
    /// </summary>
    [ServiceContract(Namespace = "urn:service.treeapp.example/Search")]
    public interface ISearchService
    {
        [OperationContract]
        SearchProviderType[] GetProviders();

        [OperationContract]
        SearchTemplateType GetTemplate(int providerId, SearchCriteriaType criteria);

        [OperationContract]
        RecordType FetchRecord(int providerId, string moniker);

        [OperationContract]
        HintType GetHint(int providerId, SearchCriteriaType criteria);

        [OperationContract]
        void PushHints(int providerId, PersonType[] people);

        [OperationContract]
        void PullHints(int providerId, PersonType[] people);

        [OperationContract]
        int GetPersonRecordStatus(int providerId, string moniker, PersonType context);

        [OperationContract]
        void SetPersonRecordStatus(int providerId, string moniker, PersonType context, int status);

        [OperationContract]
        string[] GetPersonRecordsByStatus(int providerId, PersonType context, int status);

        [OperationContract]
        string[] GetDenyUrls();
    }
}
