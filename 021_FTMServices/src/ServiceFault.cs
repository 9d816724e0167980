/*
 * Data contract carrying an error message. The Exception constructor copies only Message, not the
 * type or stack.
 */
using System;
using System.Runtime.Serialization;

namespace FTM.Services
{
	[DataContract]
	public class ServiceFault
	{
		public ServiceFault()
		{
		}

		public ServiceFault(Exception error)
		{
			Error = error.Message;
		}

		[DataMember]
		public string Error { get; set; }
	}
}
