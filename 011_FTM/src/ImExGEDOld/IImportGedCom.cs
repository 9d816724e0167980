/*
 * Declares the callbacks an import target implements: per-item handlers for personas,
 * relationships, data, binary objects and object references, plus GenerateIDs, OnProgress and
 * OnCompletion, where GenerateIDs alone returns an int and every other member returns bool.
 */
namespace ImExGEDOld
{           
	/// <summary>
	/// Callbacks for importing GEDCOM data.
	/// </summary>
	public interface IImportGedCom
	{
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
