namespace FTM.Services
{
	/// <summary>
	/// The transfer service's leave to upload one file: where to post it and the file's id.
	/// </summary>
	public abstract class Authorization
	{
		public abstract Endpoint Location { get; }

		public abstract string FileID { get; }
	}
}
