/*
 * Defines the two callback contracts around the native GEDCOM library: callers push personas,
 * relationships, data and objects into an IExportGedCom to have them written out, and supply an
 * IImportGedCom that receives the same kinds of records while a buffer or file is imported. On
 * import, returning false from a callback becomes a cancel status handed back to the native side.
 */
namespace ImExGED
{
    public interface IExportGedCom
    {
        bool Initialize();
        bool OnPersona(int nPID, int fAttributes, string sAssertionXML, string sPIDCookie);
        bool OnRelationship(int nPID, string sRelationshipType, int nRID, int fRelationshipAttributes, string sRelationshipXML, string sCookie);
        bool OnData(int nID, string sType, string sDataXML, string sCookie);
        bool OnObject(string pszGUID, string pszName, byte[] data, string pszType, string pszSubType, string pszMetaDataXML);
        bool OnObjectReference(string pszGUID, int idPersona);
        bool OnCompletion();
        void Terminate();
    }
    public interface IImportGedCom
    {
        /// <summary>
        /// The returned int goes back to the native library unchanged as the result of its ID
        /// allocation request.
        /// </summary>
        int GenerateIDs(string sType, int nCount);
        bool OnPersona(int nPID, int fAttributes, string sAssertionXML, string sPIDCookie);
        bool OnRelationship(int nPID, string sRelationshipType, int nRID, int fRelationshipAttributes, string sRelationshipXML, string sCookie);
        bool OnData(int nID, string sType, string sDataXML, string sCookie);
        bool OnObject(string pszGUID, string pszName, byte[] data, string pszType, string pszSubType, string pszMetaDataXML);
        bool OnObjectReference(string pszGUID, int idPersona);
        bool OnProgress(int nPercentComplete);
        bool OnCompletion();
    }
}
