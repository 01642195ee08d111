namespace Ralbevio.AppLife.Update.Controller {
    /// <summary>
    /// Specifies how the error details should be displayed to the end user.
    /// </summary>
    public enum ErrorDisplayLevel {
        /// <summary>
        /// Displays the exception message along with a description of what
        /// the operation was attempting to do when the exception was thrown.
        /// Also displays a detail link that when clicked will display the
        /// exception stack trace.
        /// </summary>
        ShowExceptionMessage,

        /// <summary>
        /// Hides all exception details. The user is instead given a simple 
        /// message and a generic contact error message.
        /// </summary>
        HideAllDetails
    }

}
