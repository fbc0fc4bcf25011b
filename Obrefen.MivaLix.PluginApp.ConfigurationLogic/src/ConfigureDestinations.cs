namespace Obrefen.MivaLix.PluginApp.ConfigurationLogic
{
    using System;
    using System.ComponentModel;
    
    using Obrefen.MivaLix.PluginApp.Common;
    using Obrefen.MivaLix.PluginApp.DataManager;
    using Obrefen.MivaLix.PluginApp.DSPWebAPIConnection;

    public class ConfigureDestinations
    {
        #region const, enums
        /// <summary>
        /// {0} is the service ID and {1} is the URL. The URL is inserted as-is, with no XML
        /// escaping.
        /// </summary>
        private const string HANDLE_FORMAT =
            "<ssServiceNodeAccessor serviceID=\"{0}\"><dspdata:Handle xmlns:dspdata=\"http://www.obrefen.com/office/dsp/api-data\" xsi:type=\"dspdata:URLHandle\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><dspdata:url>{1}</dspdata:url></dspdata:Handle></ssServiceNodeAccessor>";

        public enum DestinationValidationStatus
        {
            UNKNOWN = 0,                      // Failed for unknown reasons
            SUCCESS,                          // Validated successfully
            EMPTY,                            // Primary destination was empty (null string)
            INVALID_URI,                      // Not a valid URI
            UNSUPPORTED_DOCUMENT_TYPE         // Must be a document not an application                
        }
        #endregion const, enums

        #region Private members
        NamedLocationManager m_LocationMgr = new NamedLocationManager();

        #endregion Private members

        public NamedLocationDisplayData[] GetNamedLocations(string a_strDefaultAllApplicationsName, string a_strOrderBy, bool a_bAscending)
        {
            // An order-by value that is not recognized falls back to DisplayName.
            NamedLocationOrderBy orderBy = NamedLocationOrderBy.DisplayName;

            if (String.Compare(a_strOrderBy, "DisplayName", true) == 0)
            {
                // do nothing
            }
            else if (String.Compare(a_strOrderBy, "ServiceName", true) == 0)
            {
                orderBy = NamedLocationOrderBy.ServiceName;
            }

            NamedLocationData[] locData = m_LocationMgr.GetNamedLocations(orderBy, a_bAscending);

            NamedLocationDisplayData[] wsLocData = new NamedLocationDisplayData[locData.Length];
            int i = 0;
            foreach (NamedLocationData loc in locData)
            {
                // Each location's display data is built using the caller's name for "all
                // applications".
                NamedLocationDisplayData item = new NamedLocationDisplayData(loc, a_strDefaultAllApplicationsName);
                wsLocData[i] = item;
                i++;
            }
            return wsLocData;
        }

        /// <summary>
        /// Perform basic validation on a user-specified primary destination.
        /// The only validation performed is to verify that a destination has been
        /// provided by the user, that the URI is properly formed and, if requested,
        /// that the document type is supported.
        /// </summary>
        /// <param name="a_strDestination">Primary destination</param>
        /// <param name="a_bCheckSupportedDoc">Whether to check that the document is printable</param>
        public static ConfigureDestinations.DestinationValidationStatus ValidateDestination(string a_strDestination, bool a_bCheckSupportedDoc)
        {
            DestinationValidationStatus status  = DestinationValidationStatus.SUCCESS;
            
            // Check for emtpy or null.
            if (String.Empty == a_strDestination)
            {
                // Error
                status = DestinationValidationStatus.EMPTY;
            }
            else
            {
                try
                {
                    // The Uri is built only to check its syntax; relative paths are rejected, and
                    // an exception here becomes INVALID_URI.
                    Uri uri = new System.Uri(a_strDestination);

                    if (a_bCheckSupportedDoc)
                    {
                        // The printable check runs only after the URI has parsed, and it gets the
                        // original string.
                        if( false == Printable.IsFilePrintable( a_strDestination ) )
                        {
                            status = DestinationValidationStatus.UNSUPPORTED_DOCUMENT_TYPE;
                        }
                    }

                    // Success
                }
                catch
                {
                    status = DestinationValidationStatus.INVALID_URI;
                }
            }

            return status;
        }
    }
}
