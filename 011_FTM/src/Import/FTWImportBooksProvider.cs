namespace FTM.Import
{
	/// <summary>
	/// The importer of an older program's book file (Desktop.ftw), which may hold no people; its
	/// import is not in the first commit. ImportProvider only tells it apart.
	/// </summary>
	public abstract class FTWImportBooksProvider : ImportProvider
	{
	}
}
