/*
 * Wraps one ServiceType value and answers questions about it: which general group it falls in
 * (online registration or website), its display name, its integer form for storing in account
 * information, and the sync file name, if any. Each instance holds only the enum field, so
 * copying, comparing and converting all go through that single value. The static helpers build
 * fresh arrays of instances for each group and supply fixed description text for each group.
 */
using System;

namespace AccountManagerLibrary
{
    /**
     * A type of sync service (i.e. There are multiple types of online registration services, and a few type of websites)
     * that the scheduler can sync up with automatically.
     * 
     */
    public class Service
    {
        public Service()
        {
            // With no argument, an instance starts out as ZalnoroWebsite, so a new Service is
            // always a website type.
            ivServiceType = ServiceType.ZalnoroWebsite;
        }

        public Service(ServiceType pServiceType)
        {
            ivServiceType = pServiceType;
        }

        public Service(Service pService)
        {
            ivServiceType = pService.getServiceType();
        }

        public ServiceType getServiceType()
        {
            return ivServiceType;
        }

        public void setServiceType(ServiceType pServiceType)
        {
            ivServiceType = pServiceType;
        }

        /// <summary>
        /// The int is cast straight to the enum with no range check, so this is the inverse of
        /// ToInt: the values follow declaration order, ThirdPartyRegistration = 0 through
        /// ZalnoroWebsite = 4.
        /// </summary>
        public void setServiceType(int pServiceType)
        {
            ivServiceType = (ServiceType)pServiceType;
        }

        /// <summary>
        /// Two services are equal only when their types match; pService is dereferenced, so it must
        /// not be null.
        /// </summary>
        public bool Equals(Service pService)
        {
            return ivServiceType == pService.getServiceType();
        }

        public string getGeneralType()
        {
            // "None" is reached only for a value outside the declared members, e.g. after
            // setServiceType(7).
            switch (ivServiceType)
            {
                case ServiceType.ThirdPartyRegistration:
                case ServiceType.SportsSignupRegistration:
                case ServiceType.SolleTraOnlineRegistraion:
                    return "OnlineReg";
                case ServiceType.ZalnoroWebsite:
                case ServiceType.ThirdPartyWebsite:
                    return "Website";
                default:
                    return "None";
            }
        }

        /// <summary>
        /// Each call builds new instances, so callers may change the returned elements without
        /// touching later results.
        /// </summary>
        public static Array getAllOnlineRegistrationTypes()
        {
            return new Service[]
            {
                new Service(Service.ServiceType.SolleTraOnlineRegistraion),
                new Service(Service.ServiceType.SportsSignupRegistration),
                new Service( Service.ServiceType.ThirdPartyRegistration)
            };
        }

        public static Array getAllWebsiteTypes()
        {
            return new Service[]
            {
                new Service(Service.ServiceType.ZalnoroWebsite),
                new Service( Service.ServiceType.ThirdPartyWebsite)
            };
        }

        public bool isWebsiteType()
        {
            return ivServiceType == Service.ServiceType.ZalnoroWebsite || ivServiceType == Service.ServiceType.ThirdPartyWebsite;
        }

        public bool isOnlineRegistrationType()
        {
            // Defined as the negation of isWebsiteType, so every value that is not one of the two
            // website types counts as registration.
            return !isWebsiteType();
        }

        public static string getWebsiteDescription()
        {
            return "Website services such as SolleTra's Zalnoro.example can save you time by automatically synchronizing statistics and game information from the Scheduler.";
        }

        public static string getOnlineRegistrationDescription()
        {
            return "Online Registration provides an easy way to sign up players and collect both money and general information.  Services such as Sports Signup and SolleTra Online can automatically synchronize this information with the Scheduler to save you time.";
        }

        public override string ToString()
        {
            // Both third-party types display as "Third Party", so this text alone cannot tell a
            // third-party website from a third-party registration service; getGeneralType
            // separates them.
            switch (ivServiceType)
            {
                case Service.ServiceType.SolleTraOnlineRegistraion:
                    return "SolleTra Online";
                case Service.ServiceType.SportsSignupRegistration:
                    return "SportsSignup";
                case Service.ServiceType.ThirdPartyRegistration:
                    return "Third Party";
                case Service.ServiceType.ThirdPartyWebsite:
                    return "Third Party";
                case Service.ServiceType.ZalnoroWebsite:
                    return "Zalnoro";
                default:
                    return "None";
            }
        }

        /// <returns>An integer to be stored in the user's account information.</returns>
        public int ToInt()
        {
            // The stored number depends on the order of the enum members, so reordering or
            // inserting members changes how saved values are read back through
            // setServiceType(int).
            return (int)this.ivServiceType;
        }

        public string getSiteFilename()
        {
            // Only ZalnoroWebsite has a non-empty sync file name.
            switch (ivServiceType)
            {
                case Service.ServiceType.SolleTraOnlineRegistraion:
                    return "";
                case Service.ServiceType.SportsSignupRegistration:
                    return "";
                case Service.ServiceType.ThirdPartyRegistration:
                    return "";
                case Service.ServiceType.ThirdPartyWebsite:
                    return "";
                case Service.ServiceType.ZalnoroWebsite:
                    return "gamessync.php";
                default:
                    return "";
            }
        }

        /// <summary>
        /// The only state an instance has; Equals, ToString, ToInt and both group checks all read
        /// it.
        /// </summary>
        ServiceType ivServiceType;

        public enum ServiceType {
            ThirdPartyRegistration,
            SportsSignupRegistration,
            SolleTraOnlineRegistraion,
            ThirdPartyWebsite,
            ZalnoroWebsite
        };
    }
}
