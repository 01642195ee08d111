using System.Diagnostics.CodeAnalysis;

namespace Ralbevio.AppLife.Update.Controller {
    /// <summary>Represents a <see cref="UpdateAssistant.CheckForUpdateCompleted"/> event handler.</summary>
    [SuppressMessage("Microsoft.Design", "CA1003:UseGenericEventHandlerInstances")]
    public delegate void CheckForUpdateCompletedEventHandler(object sender, CheckForUpdateCompletedEventArgs e);
}
