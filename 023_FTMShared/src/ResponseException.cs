/*
 * An exception that carries an error code with its message; the message also goes to the base
 * Exception, so Message and ErrorMessage always match.
 */
using System;

namespace FTM.Shared
{
	public class ResponseException : Exception
	{
		public ResponseException(string errorCode, string errorMessage) : 
			base(errorMessage)
		{
			ErrorCode = errorCode;
			ErrorMessage = errorMessage;
		}

		public string ErrorCode { get; protected set; }

		public string ErrorMessage { get; protected set; }
	}
}
