/*
 * Declares an upload service with two operations: authorizing an upload of a given byte size to a
 * destination, and finalizing a file by its ID, MIME type and name. Each operation has a callback
 * form and a direct-return form.
 */
using System;

namespace FTM.Services
{
	public enum Destination
	{
		MEMBERTREES,
		FENBERAPRESS,
		SYNC,
		MEDIA,
		INSTRUMENTATION,
		VAULT
	}

	public interface ITransferService
	{
        
        void AuthorizeUpload(Destination dest, Int64 fileSize, Action<bool, Authorization> callback);

        Authorization AuthorizeUpload(Destination dest, Int64 filesize);

        
        void FinalizeUpload(String fileID, String mimeType, String filename, Destination dest, Action<bool, Endpoint> callback);

		Endpoint FinalizeUpload(String fileID, String mimeType, String filename, Destination dest);
	}
}
