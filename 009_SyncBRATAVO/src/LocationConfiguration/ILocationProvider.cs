namespace TaldaTor.Shared.LocationConfiguration
{
	/// <summary>
	/// The location set the program reads its web addresses from (see LocationProvider.Current).
	/// </summary>
	public interface ILocationProvider : ILocationSet
	{
		/// <summary>
		/// The resource center's web page (help, videos and articles).
		/// </summary>
		System.Uri ResourceCenterURL { get; }
	}
}
