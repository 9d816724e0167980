/*
 * Declares the serializable exceptions that line intersection code throws. LineException is the
 * common base, ParallelLineException covers lines that never meet, and CoincidentLineException
 * covers lines lying on each other; each type only forwards the four standard exception
 * constructors to its base.
 */
using System;
using System.Runtime.Serialization;

namespace FTM.Charting.Shared.Drawing {
	/// <summary>
	/// Summary description for LineExceptions.
	/// </summary>
	[Serializable()]
	public class LineException : System.Exception {

		public LineException() : base() {
		}

		public LineException(String message) : base(message) {
		}

		/// <summary>
		/// Goes with the Serializable attribute so that a deserialized exception is rebuilt by the
		/// base class from the stored info.
		/// </summary>
		public LineException(SerializationInfo info, StreamingContext context) : base(info, context) {
		}

		public LineException(String message, Exception innerException) : base(message, innerException) {
		}
	}


	[Serializable()]
	public class ParallelLineException : LineException {

		public ParallelLineException() : base() {
		}

		public ParallelLineException(String message) : base(message) {
		}

		public ParallelLineException(SerializationInfo info, StreamingContext context) : base(info, context) {
		}

		public ParallelLineException(String message, Exception innerException) : base(message, innerException) {
		}
	}


	[Serializable()]
	public class CoincidentLineException : LineException {

		public CoincidentLineException() : base() {
		}

		public CoincidentLineException(String message) : base(message) {
		}

		public CoincidentLineException(SerializationInfo info, StreamingContext context) : base(info, context) {
		}

		public CoincidentLineException(String message, Exception innerException) : base(message, innerException) {
		}
	}
}
