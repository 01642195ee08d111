/*
 * Declares two serializable exception types for updater failures, each with the usual message,
 * inner-exception and serialization constructors. InstanceShutdownException derives directly from
 * Exception, so a catch for UpdateException does not catch it.
 */
using System;
using System.Runtime.Serialization;
using Ralbevio.AppLife.Update.Controller.Properties;

namespace Ralbevio.AppLife.Update.Controller
{
	/// <summary>
	/// This type represents an exception that is thrown from within an updater component.
	/// </summary>
	[Serializable()]
	public class UpdateException : Exception
	{
		//***********************************************************************
		//     C O N S T R U C T O R S
		//***********************************************************************
		public UpdateException()
		{
		}

		public UpdateException(string message)
			: base(message)
		{
		}

		public UpdateException(string message, Exception inner)
			: base(message, inner)
		{
		}

		/// <summary>
		/// This serialization constructor lets the exception be rebuilt when it is deserialized,
		/// for example across an application domain boundary.
		/// </summary>
		protected UpdateException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	/// <summary>
	/// This type represents an exception that is thrown when the updater component is unable to connect to its previous instance after requesting a shutdown.
	/// </summary>
	[Serializable()]
	public class InstanceShutdownException : Exception
	{
		//***********************************************************************
		//     C O N S T R U C T O R S
		//***********************************************************************
		public InstanceShutdownException()
		{
		}

		public InstanceShutdownException(string message)
			: base(message)
		{
		}

		public InstanceShutdownException(string message, Exception ex)
			: base(message, ex)
		{
		}

		/// <summary>
		/// This constructor serves the same deserialization role as the one in UpdateException.
		/// </summary>
		protected InstanceShutdownException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
