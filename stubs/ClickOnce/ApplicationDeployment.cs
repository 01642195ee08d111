/*
 * Stand-in for System.Deployment.Application (ClickOnce), whose ApplicationDeployment Global.VERSION
 * asks in a static initializer. Mono's System.Deployment holds no types, so without this the first
 * touch of Global fails. A program started here is never a ClickOnce install: IsNetworkDeployed is
 * false, and CurrentDeployment refuses as it does outside one. Only the members the program names:
 * ApplicationDeployment (IsNetworkDeployed, CurrentDeployment, CurrentVersion) and the
 * CheckForUpdateCompletedEventArgs (UpdateAvailable) of MotherMDI's update handler.
 */
using System;
using System.ComponentModel;

namespace System.Deployment.Application
{
    public sealed class ApplicationDeployment
    {
        private Version ivCurrentVersion;

        private ApplicationDeployment(Version pCurrentVersion)
        {
            ivCurrentVersion = pCurrentVersion;
        }

        /// <summary>
        /// True only for a program started from a ClickOnce deployment, which never happens here.
        /// </summary>
        public static Boolean IsNetworkDeployed
        {
            get { return false; }
        }

        public static ApplicationDeployment CurrentDeployment
        {
            get { throw new InvalidOperationException("Application identity is not set: the application was not deployed through ClickOnce."); }
        }

        public Version CurrentVersion
        {
            get { return ivCurrentVersion; }
        }
    }

    public class CheckForUpdateCompletedEventArgs : AsyncCompletedEventArgs
    {
        private Boolean ivUpdateAvailable;

        internal CheckForUpdateCompletedEventArgs(Exception pError, Boolean pCancelled, object pUserState, Boolean pUpdateAvailable)
            : base(pError, pCancelled, pUserState)
        {
            ivUpdateAvailable = pUpdateAvailable;
        }

        public Boolean UpdateAvailable
        {
            get { return ivUpdateAvailable; }
        }
    }
}
