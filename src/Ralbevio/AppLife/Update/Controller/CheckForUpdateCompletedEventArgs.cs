/*
 * Carries the outcome of an asynchronous update check: the base class holds the error, the
 * cancelled flag and the user state, and Result tells whether an update was found.
 */
namespace Ralbevio.AppLife.Update.Controller
{
    using System;
    using System.ComponentModel;

    public class CheckForUpdateCompletedEventArgs : AsyncCompletedEventArgs
    {
        private bool mResult;

        internal CheckForUpdateCompletedEventArgs(Exception error, bool cancelled, object userState, bool result) : base(error, cancelled, userState)
        {
            this.mResult = result;
        }

        /// <summary>
        /// True when an update was found. A plain getter: it does not rethrow Error, and it is
        /// false whenever the check failed or was cancelled.
        /// </summary>
        public bool Result
        {
            get
            {
                return this.mResult;
            }
        }
    }
}
