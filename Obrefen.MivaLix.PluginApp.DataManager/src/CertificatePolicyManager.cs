using System;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace Obrefen.MivaLix.PluginApp.DataManager
{
    /// <summary>
    /// A helper class to make it easier for a caller to configure the certificate policy settings.
    /// </summary>
    /// <remarks>
    /// The class's static methods insulate the caller by grabbing appropriate elements from the 
    /// <see ref="Settings"/> class to create a new instance of a policy object and
    /// assign it to the calling AppDomain. This will only affect the calling application
    /// it sets the policy for the calling AppDomain.
    /// </remarks>
    public class CertificatePolicyManager
    {
        /// <summary>
        /// Must be called whenever certificate related settings change in the calling appdomain.
        /// </summary>
        public static void ApplyCurrentCertificateSettings()
        {
            Settings settings = new Settings();
            // Builds a new policy from the current Settings values and installs it in
            // ServicePointManager, so it governs every later request in the AppDomain. The
            // constructor takes the flags in the order name, authority, expiration, which is not
            // the order SetCertificateTrust uses.
            ServicePointManager.CertificatePolicy = new CertificatePolicy(settings.TrustCertName, settings.TrustCertAuthority, settings.TrustCertExpiration);

        }

        /// <summary>
        /// Gets or sets "single value" indicating whether or not certificate errors
        /// should be tolerated.
        /// </summary>
        /// <remarks>
        /// When set to true AND the individual <see cref="Settings"/> instances indicate
        /// name, authority and expiration should all be tolerated certificate problems will 
        /// not generate errors.
        /// </remarks>
        public static bool TrustCertificates
        {
            get
            {
                Settings settings = new Settings();
                // True only when all three flags are true. After setting this property to false it
                // reads false, yet expired certificates are still accepted.
                return (settings.TrustCertAuthority && settings.TrustCertExpiration && settings.TrustCertName);
            }
            set
            {
                Settings settings = new Settings();
                if (value)
                    settings.TrustCertAuthority = settings.TrustCertExpiration = settings.TrustCertName = true;
                else
                {
                    // Turning trust off clears only name and authority, leaving name=false,
                    // authority=false, expiration=true.
                    settings.TrustCertAuthority = false;
                    settings.TrustCertName = false;
                    settings.TrustCertExpiration = true; // leave this one true, if false values of one is unlikely to lead to sucessful SSL
                }
                // Must run after the writes above so the installed policy gets the new flags;
                // until then the running policy keeps the old ones.
                ApplyCurrentCertificateSettings();
            }
        }

        /// <summary>
        /// Sets certificate trust parameters of <see ref="Settings"/> and applies.
        /// </summary>
        /// <param name="trustCertExpir">Indicates whether to accept expired certificates.</param>
        /// <param name="trustCertAuth">Indicates whether to trust authorities the PP does not know about.</param>
        /// <param name="trustCertName">Indicates whether to accept certificates with non-matching CN.</param>
        /// <remarks>
        /// This is a convenience method that sets the <see cref="Settings"/>trust
        /// properties directly then calls <see cref="CertificatePolicyManager.ApplyCurrentCertificateSettings"/>
        ///</remarks>
        public static void SetCertificateTrust(bool trustCertExpir, bool trustCertAuth, bool trustCertName)
        {
            Settings settings = new Settings();
            settings.TrustCertExpiration = trustCertExpir;
            settings.TrustCertAuthority = trustCertAuth;
            settings.TrustCertName = trustCertName;
            // The parameters arrive as expiration, authority, name; each is written to its
            // matching property before the policy is rebuilt.
            ApplyCurrentCertificateSettings();
        }
    } // end class CertificatePolicyManager 

    /// <summary>
    /// Class that implements a ICertificatePolicy for plugin host
    /// </summary>
    /// <remarks>
    /// This inherits from ICertificatePolicy and can be assigned to a ServicePointManager.CertificatePolicy
    /// member to change the SSL handshake logic the plugin host invokes.
    /// </remarks>
    class CertificatePolicy : ICertificatePolicy
    {
        /// <summary>
        /// The flags are copied once. Later changes to Settings do not reach this instance until
        /// ApplyCurrentCertificateSettings installs a new one.
        /// </summary>
        public CertificatePolicy(bool trustCertName, bool trustCertAuthority, bool trustCertExpiration)
        {
            _trustCertAuthority = trustCertAuthority;
            _trustCertExpiration = trustCertExpiration;
            _trustCertName = trustCertName;
        }

        /// <summary>
        /// All certificate problems that can be encountered when connecting to a cert server.
        /// on Windows 2k with IE5
        /// </summary>
        protected enum CertificateProblem : uint
        {
            /// <summary>
            /// These values must equal the codes passed to CheckValidationResult. Only None,
            /// CertEXPIRED, the three untrusted root or CA codes and CertCN_NO_MATCH are mapped to
            /// a trust flag.
            /// </summary>
            None = 0,
            CertEXPIRED = 0x800B0101,
            CertVALIDITYPERIODNESTING = 0x800B0102,
            CertROLE = 0x800B0103,
            CertPATHLENCONST = 0x800B0104,
            CertCRITICAL = 0x800B0105,
            CertPURPOSE = 0x800B0106,
            CertISSUERCHAINING = 0x800B0107,
            CertMALFORMED = 0x800B0108,
            CertUNTRUSTEDROOT = 0x800B0109,
            CertCHAINING = 0x800B010A,
            CertREVOKED = 0x800B010C,
            CertUNTRUSTEDTESTROOT = 0x800B010D,
            CertREVOCATION_FAILURE = 0x800B010E,
            CertCN_NO_MATCH = 0x800B010F,
            CertWRONG_USAGE = 0x800B0110,
            CertUNTRUSTEDCA = 0x800B0112

        }
        
        protected bool _trustCertName;
        protected bool _trustCertAuthority;
        protected bool _trustCertExpiration;
 
        #region ICertificatePolicy
        public bool CheckValidationResult(ServicePoint srvPoint, X509Certificate certificate, WebRequest request, int certificateProblem)
        {
            bool retVal = false;
            // Return true to force the certificate to be accepted
            CertificateProblem certproblem = (CertificateProblem)certificateProblem;
            switch (certproblem)
            {
                case CertificateProblem.None:
                    retVal = true;
                    break;
                case CertificateProblem.CertEXPIRED:
                    retVal = _trustCertExpiration;
                    break;
                case CertificateProblem.CertUNTRUSTEDROOT:
                case CertificateProblem.CertUNTRUSTEDTESTROOT:
                case CertificateProblem.CertUNTRUSTEDCA:
                    retVal = _trustCertAuthority;
                    break;
                case CertificateProblem.CertCN_NO_MATCH:
                    retVal = _trustCertName;
                    break;
                // Every other code, including revoked, malformed and unlisted ones, is rejected
                // whatever the trust flags say.
                default:
                    retVal = false;
                    break;
            }
            return retVal;
        }
        #endregion ICertificatePolicy

    }
} // end namespace Obrefen.MivaLix.PluginApp.DataManager
