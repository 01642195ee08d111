using System.Diagnostics.CodeAnalysis;

namespace Ralbevio.AppLife.Update.Controller {
    /// <summary>Represents a method to handle a
    /// <see cref="UpdateAssistant.DownloadProgressChanged"/> event.</summary>
    [SuppressMessage("Microsoft.Design", "CA1003:UseGenericEventHandlerInstances")]
    public delegate void DownloadUpdateProgressChangedEventHandler(object sender, DownloadUpdateProgressChangedEventArgs e);
}
