using System;
using System.Runtime.Serialization;

namespace Ralbevio.AppLife.Update.Controller
{
	/// <summary>Raised when a needed update fails to download.</summary>
	[Serializable]
	public class DownloadException : Exception
	{
		/// <summary>Initializes a new instance of the 
		/// <see cref="DownloadException">DownloadException</see> class.</summary>
		public DownloadException()
		{
		}

		/// <summary>Initializes a new instance of the 
		/// <see cref="DownloadException">DownloadException</see> class with a specific
		/// error message.</summary>
		/// <param name="message">A <see cref="System.String">String</see> that describes the error.</param>
		public DownloadException(string message)
			: base(message)
		{
		}

		/// <summary>Initializes a new instance of the
		/// <see cref="DownloadException">DownloadException</see> class with a specified
		/// <see cref="System.String">String</see> message and a reference to the inner exception
		/// that is the cause of this exception.</summary>
		/// <param name="message">A <see cref="System.String">String</see> that describes the error.</param>
		/// <param name="inner">The exception that is the cause of the current exception.
		/// If the inner parameter is not <c>null</c>,
		/// the current exception is raised in a <c>catch block</c> that handles the inner exception.</param>
		public DownloadException(string message, Exception inner)
			: base(message, inner)
		{
		}

		/// <summary>Initializes a new instance of the 
		/// <see cref="DownloadException">DownloadException</see>
		/// class with serialized data.</summary>
		/// <param name="info">The object that holds the serialized object data.</param>
		/// <param name="context">The contextual information about the source or destination.</param>
		/// <exception cref="T:System.Runtime.Serialization.SerializationException">
		/// The class name is <c>null</c> or <see cref="P:System.Exception.HResult">HResult</see> is zero (0).
		/// </exception>
		/// <exception cref="T:System.ArgumentNullException">The <paramref name="info" /> 
		/// parameter is <c>null</c>.</exception>
		protected DownloadException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
