using System.Diagnostics.CodeAnalysis;

namespace Ralbevio.AppLife.Update.Controller {
    /// <summary>Represents the method that will handle the <see cref="UpdateAssistant.UpdateDialogShowing" /> event of a <see cref="UpdateAssistant"/>.</summary>
    [SuppressMessage("Microsoft.Design", "CA1003:UseGenericEventHandlerInstances")]
    public delegate void UpdateDialogShowingEventHandler(object sender, UpdateDialogShowingEventArgs e);
}
