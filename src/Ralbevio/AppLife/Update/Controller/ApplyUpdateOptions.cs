using System;

namespace Ralbevio.AppLife.Update.Controller {
    /// <summary>
    /// Specifies options for the <see cref="UpdateAssistant.ApplyUpdate()"/>
    /// method.
    /// </summary>
    [Flags]
    public enum ApplyUpdateOptions {
        /// <summary>
        /// No options.
        /// </summary>
        None = 0x00,

        /// <summary>
        /// Force update applicator to not launch the new assembly after 
        /// applying an update.
        /// </summary>
        NoRestart = 0x01,

        /// <summary>
        /// Force update applicator to operate in headless mode.
        /// </summary>
        NoUpdateWindow = 0x02,

        /// <summary>
        /// To disable calling System.Windows.Forms.Application.Exit() when
        /// launching update and applicator to apply an update.
        /// </summary>
        NoShutdown = 0x08,

        /// <summary>
        /// To auto close the parent after command line update.
        /// </summary>
        AutoClose = 0x04
    }
}
