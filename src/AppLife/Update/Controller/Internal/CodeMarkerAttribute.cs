/*
 * Declares an empty, inherited marker attribute for classes, enums, methods or fields, once each.
 */
namespace AppLife.Update.Controller.Internal {
	[System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Enum | System.AttributeTargets.Method | System.AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	internal sealed class CodeMarkerAttribute : System.Attribute { }
}
