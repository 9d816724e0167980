/*
 * Report-specific person queries, each returning a list of data objects. It does not inherit
 * IDataObjectProvider.
 */
using System.Collections.Generic;
using FTM.Data.DF.DataObjects;

namespace FTM.Data.DF.DataObjectProvider
{
    public interface IPersonProviderForReports
    {
        IList<IDataObject> GetAllPersonsForSurmaneReport();
        IList<IDataObject> GetAllPersonsForListOfIndividualsReport();
        IList<IDataObject> GetAllPersonsForDataErrorsReport();
    }
}
