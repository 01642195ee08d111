/*
 * An argument exception whose message is a resource format string filled, in the current culture,
 * with the parameter name, which is also passed on as ParamName.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using PrivoTra.Core.Properties;
using System.Globalization;

namespace PrivoTra.Core {
    /// <summary>
    /// The exception that is thrown when the value
    /// of the specified argument is unexpected.
    /// </summary>
    [Serializable]
    public class ArgumentUnexpectedValueException : ArgumentException {
        public ArgumentUnexpectedValueException(string param)
            : base(string.Format(CultureInfo.CurrentCulture, Resources.ExArgumentUnexpectedValue, param), param) {
        }

        public ArgumentUnexpectedValueException(string param, Exception innerException)
            : base(string.Format(CultureInfo.CurrentCulture, Resources.ExArgumentUnexpectedValue, param), param, innerException) {
        }

        /// <summary>
        /// Uses ArgumentException's default message and no parameter name.
        /// </summary>
        public ArgumentUnexpectedValueException()
            : base() {
        }

        /// <summary>
        /// Lets the serializable exception be rebuilt when it is deserialized.
        /// </summary>
        protected ArgumentUnexpectedValueException(SerializationInfo info, StreamingContext context)
            : base(info, context) {
        }
    }
}
