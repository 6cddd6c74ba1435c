using System.Runtime.Serialization;
using System;

namespace Halcyon.Data
{
	/// <summary>
	/// Represents an exception that is thrown during a delete operation.
	/// </summary>
	/// <remarks>
	/// The <see cref="ForeignKeyException"/> is thrown is a delete operation
	/// encounters a foreign key constraint.
	/// </remarks>
	[Serializable()]
	public class ForeignKeyException
		:
			Exception
		{

		/// <summary>
		/// Initializes an instance of the <c>ForeignKeyException</c> class.
		/// </summary>
		public ForeignKeyException()
			{}

		/// <summary>
		/// Initializes an instance of the <c>ForeignKeyException</c>
		/// class using the specified message.
		/// </summary>
		/// <param name="message">The exception message.</param>
		/// <returns>An instance of the <c>ForeignKeyException</c> class.</returns>
		public ForeignKeyException(string message)
			:
				base (message)
			{}

		/// <summary>
		/// Initializes a new instance of the <c>ForeignKeyException</c> class
		/// with serialized data.
		/// </summary>
		/// <param name="info">The <c>SerializationInfo</c> that holds serialized
		/// object data about the exception being dispatched.</param>
		/// <param name="context">The <c>StreamingContext</c> that contains
		/// contextual information about the source or descintation.</param>
		/// <returns>An instance of the <c>ForeignKeyException</c> class.</returns>
		[System.Security.SecuritySafeCritical()]
		protected ForeignKeyException(
			System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context
			) : base (info, context)
			{}

		/// <summary>
		/// Initializes an instance of the <c>ForeignKeyException</c>
		/// class using the specified message and inner exception.
		/// </summary>
		/// <param name="message">The exeption message.</param>
		/// <param name="innerException">The inner exception.</param>
		/// <returns>An instance of the <c>ForeignKeyException</c> class.</returns>
		public ForeignKeyException(string message, Exception innerException)
			:
				base (message, innerException)
			{}

		}
}
