/*
 * Holds the settings for one remote service account: login credentials, a site address, a Service
 * and a ConflictAction object, and separate HTTPS credentials with a flag that selects them. The
 * default constructor sets every string to an empty string and creates new Service and
 * ConflictAction objects, so no field starts null. The copy constructor and copy() take over the
 * strings and flag and build new Service and ConflictAction instances from the source's, whereas
 * setService and setConflictAction store the object passed in. getSiteURLFull combines the site
 * address, the HTTPS flag and the service's file name into the address requests are sent to.
 */
using System;

namespace AccountManagerLibrary
{
    // Account information.
    public class Account
    {
        private string ivUsername;
        private string ivPassword;
        private string ivSiteURL;
        private Service ivService;
        private ConflictAction ivConflictAction;
        private string ivHTTPSUsername;
        private string ivHTTPSPassword;
        private bool ivUseHTTPS;

        public Account()
        {
            this.ivUsername = "";
            this.ivPassword = "";
            this.ivSiteURL = "";
            this.ivService = new Service();
            this.ivConflictAction = new ConflictAction();
            this.ivHTTPSUsername = "";
            this.ivHTTPSPassword = "";
            this.ivUseHTTPS = false;
        }

        /// <summary>
        /// Delegates to copy, so pAccount must not be null.
        /// </summary>
        public Account(Account pAccount)
        {
            this.copy(pAccount);
        }

        /// <summary>
        /// Overwrites every field; strings and the flag are assigned directly, while Service and
        /// ConflictAction are rebuilt through their copy constructors, so this account holds its
        /// own instances of those two objects rather than pAccount's.
        /// </summary>
        public void copy(Account pAccount)
        {
            this.ivUsername = pAccount.Username;
            this.ivPassword = pAccount.Password;
            this.ivSiteURL = pAccount.SiteURL;
            this.ivService = new Service(pAccount.getService());
            this.ivConflictAction = new ConflictAction(pAccount.getConflictAction());
            this.ivHTTPSUsername = pAccount.HTTPSUsername;
            this.ivHTTPSPassword = pAccount.HTTPSPassword;
            this.ivUseHTTPS = pAccount.UseHTTPS;
        }

        public string Username
        {
            get
            {
                return this.ivUsername;
            }
            set
            {
                this.ivUsername = value;
            }
        }

        public string Password
        {
            get
            {
                return this.ivPassword;
            }
            set
            {
                this.ivPassword = value;
            }
        }

        public string SiteURL
        {
            get
            {
                return this.ivSiteURL;
            }
            set
            {
                this.ivSiteURL = value;
            }
        }

        public string HTTPSUsername
        {
            get
            {
                return this.ivHTTPSUsername;
            }
            set
            {
                this.ivHTTPSUsername = value;
            }
        }

        public string HTTPSPassword
        {
            get
            {
                return this.ivHTTPSPassword;
            }
            set
            {
                this.ivHTTPSPassword = value;
            }
        }

        public bool UseHTTPS
        {
            get
            {
                return this.ivUseHTTPS;
            }
            set
            {
                this.ivUseHTTPS = value;
            }
        }

        public Service getService()
        {
            return this.ivService;
        }

        /// <summary>
        /// Stores the reference given, unlike copy; a null stored here makes getSiteURLFull throw
        /// when it calls getSiteFilename.
        /// </summary>
        public void setService(Service pService)
        {
            this.ivService = pService;
        }

        public ConflictAction getConflictAction()
        {
            return this.ivConflictAction;
        }

        public void setConflictAction(ConflictAction pConflictAction)
        {
            this.ivConflictAction = pConflictAction;
        }

         // Create the full URL from siteURL and the service
        public string getSiteURLFull()
        {
            string urlFull = this.ivSiteURL;

            // Check for HTTP/HTTPS -- automatically add http:// if this string doesn't contain it
            if (!urlFull.Contains("://"))
            {
                if (this.ivUseHTTPS)
                {
                    urlFull = "https://" + urlFull;
                }
                else
                {
                    urlFull = "http://" + urlFull;
                }
            }

            // Create the full URL
            string serviceFilename = this.ivService.getSiteFilename();
            if (serviceFilename.Length > 0)
            {
                if (!urlFull.EndsWith("/"))
                {
                    urlFull += "/" + serviceFilename;
                }
                else
                {
                    urlFull += serviceFilename;
                }
            }

            return urlFull;
        }
    }
}
