/*
 * Classifies messages as requests, responses or notifications; Request is the zero default.
 */
using System.Resources;
using System.Security.Cryptography;
using System.Xml.Serialization;

namespace AppLife.Update.Controller.Internal {
	internal enum MessageKind {
		Request,
		Response,
		Notification
	}
}
