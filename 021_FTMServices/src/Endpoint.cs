using System;

namespace FTM.Services
{
	/// <summary>
	/// A web address the program is sent to or posts to: the client form of EndpointType, with
	/// the method carried as its name ("GET" or "POST").
	/// </summary>
	public class Endpoint
	{
		public Endpoint(string location, string method, string contentType, byte[] data = null, DateTime? expiration = null)
		{
			Location = location;
			Method = method;
			ContentType = contentType;
			Data = data;
			Expiration = expiration.GetValueOrDefault();
		}

		public string Location { get; private set; }

		public string Method { get; private set; }

		public string ContentType { get; private set; }

		public byte[] Data { get; private set; }

		public DateTime Expiration { get; private set; }
	}
}
