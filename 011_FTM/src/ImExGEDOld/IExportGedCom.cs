/*
 * Declares the callbacks an export consumer implements: Initialize, OnCompletion and Terminate
 * alongside per-item handlers for personas, relationships, data records, binary objects and
 * object-to-persona references, with Terminate the only one returning nothing.
 */
namespace ImExGEDOld
{
	/// <summary>
	/// Callbacks for exporting GEDCOM data.
	/// </summary>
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
}
