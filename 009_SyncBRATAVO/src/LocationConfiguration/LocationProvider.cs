namespace TaldaTor.Shared.LocationConfiguration
{
	/// <summary>
	/// Holds the location provider of the running program; set once at start-up.
	/// </summary>
	public static class LocationProvider
	{
		public static ILocationProvider Current { get; set; }
	}
}
