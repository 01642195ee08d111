using System.Diagnostics.CodeAnalysis;

namespace Ralbevio.AppLife.Update.Controller {
    /// <summary>Represents a method that will handle the <see cref="UpdateAssistant.UpdateFound"/> event.</summary>
    [SuppressMessage("Microsoft.Design", "CA1003:UseGenericEventHandlerInstances")]
    public delegate void UpdateFoundEventHandler(object sender, UpdateFoundEventArgs e);
}
