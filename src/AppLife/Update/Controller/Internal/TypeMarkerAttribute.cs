/*
 * Declares an empty, inherited marker attribute for classes, structs or enums, once each.
 */
namespace AppLife.Update.Controller.Internal {
	[System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Struct | System.AttributeTargets.Enum, Inherited = true, AllowMultiple = false)]
	internal sealed class TypeMarkerAttribute : System.Attribute { }
}
