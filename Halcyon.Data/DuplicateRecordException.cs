using System.Runtime.Serialization;
using System;

namespace Halcyon.Data
{
	/// <summary>
	/// Represents an exception that is thrown when a duplicate record is encountered.
	/// </summary>
	[Serializable()]
	public class DuplicateRecordException
		:
			Exception
		{

		/// <summary>
		/// Initializes an instance of the <c>DuplicateRecordException</c> class.
		/// </summary>
		public DuplicateRecordException()
			{}

		/// <summary>
		/// Initializes an instance of the <c>DuplicateRecordException</c>
		/// class using the specified message.
		/// </summary>
		/// <param name="message">The exception message.</param>
		/// <returns>An instance of the <c>DuplicateRecordException</c> class.</returns>
		public DuplicateRecordException(string message)
			:
				base (message)
			{}

		/// <summary>
		/// Initializes a new instance of the <c>DuplicateRecordException</c> class
		/// with serialized data.
		/// </summary>
		/// <param name="info">The <c>SerializationInfo</c> that holds serialized
		/// object data about the exception being dispatched.</param>
		/// <param name="context">The <c>StreamingContext</c> that contains
		/// contextual information about the source or descintation.</param>
		/// <returns>An instance of the <c>DuplicateRecordException</c> class.</returns>
		[System.Security.SecuritySafeCritical()]
		protected DuplicateRecordException(
			System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context
			) : base (info, context)
			{}

		/// <summary>
		/// Initializes an instance of the <c>DuplicateRecordException</c>
		/// class using the specified message and inner exception.
		/// </summary>
		/// <param name="message">The exeption message.</param>
		/// <param name="innerException">The inner exception.</param>
		/// <returns>An instance of the <c>DuplicateRecordException</c> class.</returns>
		public DuplicateRecordException(string message, Exception innerException)
			:
				base (message, innerException)
			{}

		}
}
