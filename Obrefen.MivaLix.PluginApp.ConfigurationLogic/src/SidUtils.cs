using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;

using Obrefen.MivaLix.PluginApp.Common;

namespace Obrefen.MivaLix.PluginApp.ConfigurationLogic
{
    /// <summary>
    /// Utility to translate between SIDs and user and group names.  
    /// A SID (security identifier) is a unique hexadecimal number 
    /// (called a string in .NET) that the operating system uses 
    /// to identify a computer, user, or group which is logged on 
    /// to that computer. When you provision a device, the application
    /// uses a local user or group if in a workgroup, and a shared
    /// domain user or group if operating in a domain so that it can 
    /// print back to the MivaLix service.  To set the SID access
    /// the utility needs to translate a user or group name to the SID.
    /// </summary>
    public class SidUtils
    {        // LocalAlloc flags
        /// <summary>
        /// LPTR asks LocalAlloc for fixed, zero-filled memory, so unused SID bytes are zero.
        /// </summary>
        private const int LPTR = (0x0040);
        private const string SIDUTILS = "SidUtils";

        #region P/Invokes

        /// <summary>
        /// These advapi32 and kernel32 exports are the Win32 account and SID APIs; string
        /// parameters follow the CharSet given on each declaration.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool ConvertStringSidToSid(string StringSid, ref IntPtr Sid);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool ConvertSidToStringSid(IntPtr sid, out string textSid);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool CreateWellKnownSid(
          Int32 WellKnownSidType,
          IntPtr DomainSid,
          IntPtr pSid,
          ref Int32 cbSid);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern void FreeSid(IntPtr pSid);

        /// <summary>
        /// Read right after the failing call so no other API call can overwrite the error code
        /// first.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern uint GetLastError();

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool GetTokenInformation(
            IntPtr tokenHandle,
            int tokenType,
            byte[] buffer,
            uint bufferLength,
            out uint returnLength
            );

        [DllImport("kernel32.dll")]
        private static extern IntPtr LocalAlloc(int flg, int cb);
        
        [DllImport("kernel32.dll")]
        private static extern IntPtr LocalFree(IntPtr ptr);

        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool LookupAccountName(
              string lpSystemName,
              string lpAccountName,
              IntPtr sid,
              ref int cbSid,
              System.Text.StringBuilder domainName,
              ref int cbDomainName,
              ref int use);

        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool LookupAccountSid(
             string lpSystemName,
             IntPtr sid,
             System.Text.StringBuilder acctName,
             ref int cbName,
             System.Text.StringBuilder domainName,
             ref int cbDomainName,
             ref int peUse);

        #endregion

        #region Enums

        /// <summary>
        /// Types of SIDS
        /// </summary>
        public enum SidType
        {
            /// <summary>
            /// Values follow the Win32 SID_NAME_USE numbering starting at 1, so a native result can
            /// be cast directly.
            /// </summary>
            SidTypeUser = 1,
            SidTypeGroup,
            SidTypeDomain,
            SidTypeAlias,
            SidTypeWellKnownGroup,
            SidTypeDeletedAccount,
            SidTypeInvalid,
            SidTypeUnknown,
            SidTypeComputer
        }

        /// <summary>
        /// Well known sids.  Use these to abstract the well known
        /// users and groups by SID.
        /// </summary>
        public enum WellKnownSidType
        {
            /// <summary>
            /// Values must match the Win32 WELL_KNOWN_SID_TYPE numbers because they are passed
            /// straight to CreateWellKnownSid.
            /// </summary>
            WinWorldSid = 1,
            WinLocalSystemSid = 22,
            WinNetworkServiceSid = 24,
            WinBuiltinAdministratorsSid = 26,
            WinBuiltinUsersSid = 27,
        }

        #endregion

        /// <summary>
        /// Convert an access token to a string S-1-#-#-#-# associated
        /// with that token
        /// </summary>
        /// <param name="a_strToken">Access token to convert to SID</param>
        /// <returns>The SID associated with the token</returns>
        /// <exception>Exception if there is some problem translating.</exception>
        /// <remarks>
        /// In situations where we use a different domain user than the default
        /// network user (NETWORK_SERVICE), we have to set access for port
        /// monitoring to this user.  This method takes the windows user token
        /// to determine the SID that is to be used for setting access.
        /// </remarks>
        public static string GetSID(IntPtr a_strToken)
        {
            // Returns the user SID in S-1-... form taken from the token's TokenUser information.
            string strSID = String.Empty;

            // A zero handle is rejected before any native call.
            if (IntPtr.Zero == a_strToken)
            {
                // No token!
                throw new ArgumentNullException();
            }

            GCHandle hTokenInfo = new GCHandle();
            try
            {
                // We get the buffer size and allocate it prior to getting the SID string from the token
                uint uiSidSize = 0;
                // Class 1 is TokenUser. This sizing call is expected to fail and only fills
                // uiSidSize.
                GetTokenInformation(a_strToken, 1, null, 0, out uiSidSize);

                // Dump our SID results in here
                byte[] tokenInformation = new byte[uiSidSize];
                // Pinned so the SID pointer written into the buffer stays valid until conversion.
                hTokenInfo = GCHandle.Alloc(tokenInformation, GCHandleType.Pinned);

                // This kicks off the job of determining the security identifier associated with the token
                if (GetTokenInformation(a_strToken, 1, tokenInformation, uiSidSize, out uiSidSize))
                {
                    // The token locator has the sid value. Read it in a pointer, then convert to a sid string
                    IntPtr pSid = Marshal.ReadIntPtr(tokenInformation, 0);
                    // The first pointer-sized field of TOKEN_USER points at the SID inside the
                    // same buffer, so the buffer must not be freed before conversion.
                    if (!ConvertSidToStringSid(pSid, out strSID))
                    {
                        uint iError = GetLastError();
                        Logger.LogError(SIDUTILS, "Error {0} converting SID to string.", new string[] { iError.ToString() });
                        throw new Exception("ERROR_SID_LOOKUP");
                    }
                }
                else
                {
                    uint iError = GetLastError();
                    Logger.LogError(SIDUTILS, "Error {0} while attempting to get SID from token.", new string[] { iError.ToString() });
                    throw new Exception("ERROR_SID_LOOKUP");
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(SIDUTILS, "Error converting token to SID: {0}", new string[] { ex.Message });
                // Every failure, including the ones thrown just above, is logged again and
                // rethrown as the same generic error, losing the inner exception.
                throw new Exception("ERROR_SID_LOOKUP");
            }
            finally
            {
                if (hTokenInfo.IsAllocated)
                {
                    hTokenInfo.Free();
                }
            }

            return strSID;
        }

        /// <summary>
        /// Gets the name of the default SYSTEM account
        /// for the device (machine) running MivaLix.
        /// </summary>
        /// <returns>SYSTEM account name</returns>
        public static string GetSystemUserName()
        {
            // Resolves the local system account through its well-known SID, so the name is correct
            // in any display language.
            string strSID = GetSystemUserSID();
            return GetUserName(strSID);
        }
 
        /// <summary>
        /// Gets the SID of the default SYSTEM account
        /// for the device (machine) running MivaLix.
        /// </summary>
        /// <returns>SYSTEM account SID</returns>
        public static string GetSystemUserSID()
        {
            string strSID = GetWellKnownSID(WellKnownSidType.WinLocalSystemSid);
            return strSID;
        }

        /// <summary>
        /// Gets the name associated with a passed SID.  In so doing, it
        /// gets the user and group name associated with the system that
        /// the application is running on (or logged on to)
        /// </summary>
        /// <param name="a_strSid">SID to get the account name for</param>
        /// <returns>Name associated with the SID</returns>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown when null is passed as the SID parameter.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// Thrown when an empty string is passed as the SID parameter.
        /// </exception>
        /// <exception cref="System.Exception">
        /// Thrown when the SID cannot be translated to a user / group name.
        /// </exception>
        public static string GetUserName(string a_strSid)
        {
            // Returns "DOMAIN\\account" for a string SID, for example "NT AUTHORITY\\SYSTEM" for
            // the local system SID.
            string strName = String.Empty;

            // error checking
            if (null == a_strSid)
            {
                throw new ArgumentNullException();
            }
            // Empty input is rejected separately so callers can tell it apart from null.
            if (String .Empty == a_strSid)
            {
                throw new ArgumentException(a_strSid);
            }

            IntPtr pSID = System.IntPtr.Zero;
            // ConvertStringSidToSid allocates pSID with LocalAlloc; the finally block frees it on
            // every path.
            try
            {
                // Convert string sid to sid
                if (!ConvertStringSidToSid(a_strSid, ref pSID))
                {
                    // failed
                    uint error = SidUtils.GetLastError();
                    Logger.LogError(SidUtils.SIDUTILS, "GetUsername: Error {0} converting SID string to SID for {1}.", new string[] { error.ToString(), a_strSid });
                    throw new Exception("ERROR_USER_LOOKUP");
                }

                // Initial call to get required buffer size.  This should work but it fails so
                // we increase the buffer sizes and then make the call later.
                Int32 cbSID = 0, cbDomain = 0, peUse = 0;
                // Sizing call: it fails on purpose and only fills the required lengths, which
                // include the terminating null.
                SidUtils.LookupAccountSid(null, pSID, null, ref cbSID, null, ref cbDomain, ref peUse);
                // A zero name length means the SID could not be resolved at all, so the error code
                // from the sizing call is reported.
                if (cbSID > 0)
                {
                    // Buffer for account name
                    System.Text.StringBuilder lpszAccountName =
                        new System.Text.StringBuilder((int)cbSID);

                    // Buffer for domain name
                    System.Text.StringBuilder lpszDomainName =
                        new System.Text.StringBuilder((int)cbDomain);

                    // Get account name and domain name.
                    // The sid is used to get the name of the account.
                    // The account name and domain name are returned in the StringBuilders.

                    if (SidUtils.LookupAccountSid(null, pSID, lpszAccountName, ref cbSID,
                       lpszDomainName, ref cbDomain, ref peUse))
                    {
                        // Joins the two parts with a backslash so the result can be passed back to
                        // a name lookup.
                        strName = lpszDomainName.ToString() + "\\" +
                           lpszAccountName.ToString();
                    }
                    else
                    {
                        // Could not find account name that matches the SID.
                        uint error = SidUtils.GetLastError();
                        Logger.LogError(SidUtils.SIDUTILS, "Error {0} looking up name from SID {1}.", new string[] { error.ToString(), a_strSid });
                        throw new Exception("ERROR_USER_LOOKUP");
                    }
                }
                else
                {
                    // Initial check to get required buffer size failed
                    uint error = SidUtils.GetLastError();
                    Logger.LogError(SidUtils.SIDUTILS, "GetUserName:  Error {0} looking up name from SID {1} (first call).", new string[] { error.ToString(), a_strSid });
                    throw new Exception("ERROR_USER_LOOKUP");

                }
            }
            catch (Exception ex)
            {
                Logger.LogError(SidUtils.SIDUTILS, "GetUserName:  Error looking up name for SID {0}.", new string[] { a_strSid });
                Logger.LogException(SidUtils.SIDUTILS, ex);
                // Inner failures are logged twice and all surface as ERROR_USER_LOOKUP with no
                // inner exception.
                throw new Exception("ERROR_USER_LOOKUP");
            }
            finally
            {
                // free the SID structure here.
                pSID = LocalFree(pSID);
            }
            return strName;
        }

        /// <summary>
        /// Gets the name of the USERS group on the local machine.
        /// </summary>
        /// <returns>Name of the USERS group.</returns>
        public static string GetUsersGroupName()
        {
            // Returns only the account part of the Users group name, without its domain or machine
            // prefix.
            string strUsersGroupName = String.Empty;
            string strUserSID = SidUtils.GetWellKnownSID(WellKnownSidType.WinBuiltinUsersSid);
            strUsersGroupName = SidUtils.GetUserName(strUserSID);

            // Strip the computer and domain info
            int iPosition = strUsersGroupName.IndexOf(Path.DirectorySeparatorChar);
            // DirectorySeparatorChar is a backslash on Windows, which matches the separator
            // GetUserName inserts.
            if(iPosition > -1)
            {
                strUsersGroupName = strUsersGroupName.Substring(iPosition+1);
            }

            return strUsersGroupName;
        }

        /// <summary>
        /// Gets the SID of the USERS group on the local machine.
        /// </summary>
        /// <returns>String representing the USERS group.</returns>
        public static string GetUsersGroupSID()
        {
            string strSID = SidUtils.GetWellKnownSID(WellKnownSidType.WinBuiltinUsersSid);

            return strSID;
        }

        /// <summary>
        /// Gets the SID of the EVERYONE group on the local machine.
        /// </summary>
        /// <returns>String representing the EVERYONE group.</returns>
        public static string GetEveryoneGroupSID()
        {
            string strSID = GetWellKnownSID(WellKnownSidType.WinWorldSid);
            return strSID;
        }

        /// <summary>
        /// Gets the SID of the NETWORK_SERVICE account
        /// for the device (machine) running MivaLix.
        /// </summary>
        /// <returns>Network service account SID</returns>
        public static string GetNetworkServiceUserSID()
        {
            string strSID = GetWellKnownSID(WellKnownSidType.WinNetworkServiceSid);
            return strSID;
        }

        /// <summary>
        /// Gets the SID of the ADMINISTRATORS group on the local machine.
        /// </summary>
        /// <returns>String representing the ADMINISTRATORS group.</returns>
        /// <remarks>
        /// In some cases we need to be sure admins and network service have
        /// access to the Port Monitor to avoid "The server or device denied
        /// access; check account privilege settings." errors caused after
        /// a redirect.
        /// </remarks>
        public static string GetAdministratorsGroupSID()
        {
            string strSID = GetWellKnownSID(WellKnownSidType.WinBuiltinAdministratorsSid);
            return strSID;
        }

        /// <summary>
        /// Gets the SID associated with a user or group name.
        /// </summary>
        /// <param name="a_strName">Account name to get the SID for.</param>
        /// <returns>The SID</returns>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown when null is passed as the user or group name parameter.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// Thrown when an empty string is passed as the user or group name parameter.
        /// </exception>
        /// <exception cref="System.Exception">
        /// Thrown when the SID cannot be translated to a user / group name.
        /// </exception>
        public static string GetUserSID(string a_strName)
        {
            // The looked-up type is discarded; use the other overload to receive it.
            SidUtils.SidType sidType = SidType.SidTypeUnknown;
            return SidUtils.GetUserSID(a_strName, ref sidType);
        }

        /// <summary>
        /// Gets the SID associated with a user or group name.
        /// </summary>
        /// <param name="a_strName">Account name to get the SID for.</param>
        /// <param name="a_sidType">SidType enumeration that describes the type of SID that is the result of this call.</param>
        /// <returns>The SID</returns>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown when null is passed as the user or group name parameter.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// Thrown when an empty string is passed as the user or group name parameter.
        /// </exception>
        /// <exception cref="System.Exception">
        /// Thrown when the SID cannot be translated to a user / group name.
        /// </exception>
        public static string GetUserSID(string a_strName, ref SidUtils.SidType a_sidType)
        {
            string strSID = String.Empty;

            // error checking
            if (null == a_strName)
            {
                throw new ArgumentNullException();
            }
            if (String.Empty == a_strName)
            {
                throw new ArgumentException(a_strName);
            }

            // Zero on the sizing call asks LookupAccountName only for the buffer lengths.
            IntPtr pSID = IntPtr.Zero;

            try
            {
                // Default system
                string strSystem = null;
                 
                // Initial call to get the required buffer size.
                Int32 cbSID = 0, cbDomain = 0, sidType = 0;
                // Expected to fail with the required SID and domain lengths filled in; a null
                // system name means the local machine.
                SidUtils.LookupAccountName(strSystem, a_strName, pSID, ref cbSID, null, ref cbDomain, ref sidType);

                // A zero SID length means the name was not found, so the sizing call's error is
                // reported.
                if (cbSID > 0)
                {
                    // The buffer must hold exactly the reported size; the finally block frees it
                    // whether or not the lookup succeeds.
                    pSID = SidUtils.LocalAlloc(LPTR, cbSID);

                    // Buffer for domain name
                    System.Text.StringBuilder sbDomain = new System.Text.StringBuilder((int)cbDomain);

                    if (SidUtils.LookupAccountName(strSystem, a_strName, pSID, ref cbSID, sbDomain, ref cbDomain, ref sidType))
                    {
                        if (!SidUtils.ConvertSidToStringSid(pSID, out strSID))
                        {
                            strSID = String.Empty;
                            uint error = SidUtils.GetLastError();
                            Logger.LogError(SidUtils.SIDUTILS, "GetUserSID:  Error {0} converting SID to string for user {1}.", new string[] { error.ToString(), a_strName });
                            throw new Exception("ERROR_SID_LOOKUP2");
                        }

                        // Set only on full success; on any throw the caller's value is left
                        // unchanged.
                        a_sidType = (SidUtils.SidType)sidType;
                    }
                    else
                    {
                        // Name not found
                        uint error = SidUtils.GetLastError();
                        Logger.LogError(SidUtils.SIDUTILS, "GetUserSID:  Error {0} looking up SID for user{1}.", new string[] { error.ToString(), a_strName });
                        throw new Exception("ERROR_SID_LOOKUP2");
                    }
                }
                else
                {
                    uint error = SidUtils.GetLastError();
                    Logger.LogError(SidUtils.SIDUTILS, "GetUserSID:  Error {0} looking up SID for user {1} (call 1).", new string[] { error.ToString(), a_strName });
                    throw new Exception("ERROR_SID_LOOKUP2");
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(SidUtils.SIDUTILS, "GetUserSID:  Error looking up SID for user {0}.", new string[] { a_strName });
                Logger.LogError(SidUtils.SIDUTILS, "Exception: {0}", new string[] { ex.Message });
                // All inner failures collapse to ERROR_SID_LOOKUP2 after logging the message.
                throw new Exception("ERROR_SID_LOOKUP2");
            }
            finally
            {
                // free the SID structure here.
                pSID = SidUtils.LocalFree(pSID);
            }

            return strSID;
        }

        /// <summary>
        /// Gets the SID associated with a user or group name on a specific machine.
        /// </summary>
        /// <param name="a_strSystem">System on which we will search for name.</param>
        /// <param name="a_strName">Account name to get the SID for.</param>
        /// <returns>The SID</returns>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown when null is passed as the user or group name parameter.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// Thrown when an empty string is passed as the user or group name parameter.
        /// </exception>
        /// <exception cref="System.Exception">
        /// Thrown when the SID cannot be translated to a user / group name.
        /// </exception>
        public static string GetUserSID(string a_strSystem, string a_strName)
        {
            // Same as the local overload, but resolves the name on the given machine and does not
            // return the SID type.
            string strSID = String.Empty;

            // error checking
            if (null == a_strName)
            {
                throw new ArgumentNullException();
            }
            if (String.Empty == a_strName)
            {
                throw new ArgumentException(a_strName);
            }

            IntPtr pSID = IntPtr.Zero;

            try
            {
                // Initial call to get the required buffer size.
                Int32 cbSID = 0, cbDomain = 0, sidType = 0;
                // A null system name falls back to the local machine, the same as the single-name
                // overload.
                SidUtils.LookupAccountName(a_strSystem, a_strName, pSID, ref cbSID, null, ref cbDomain, ref sidType);

                if (cbSID > 0)
                {
                    pSID = SidUtils.LocalAlloc(LPTR, cbSID);

                    // Buffer for domain name
                    System.Text.StringBuilder sbDomain = new System.Text.StringBuilder((int)cbDomain);

                    if (SidUtils.LookupAccountName(a_strSystem, a_strName, pSID, ref cbSID, sbDomain, ref cbDomain, ref sidType))
                    {
                        if (!SidUtils.ConvertSidToStringSid(pSID, out strSID))
                        {
                            strSID = String.Empty;
                            uint error = SidUtils.GetLastError();
                            Logger.LogError(SidUtils.SIDUTILS, "GetUserSID:  Error {0} converting SID to string for user {1}.", new string[] { error.ToString(), a_strName });
                            throw new Exception("ERROR_SID_LOOKUP2");
                        }
                    }
                    else
                    {
                        // Name not found
                        uint error = SidUtils.GetLastError();
                        Logger.LogError(SidUtils.SIDUTILS, "GetUserSID:  Error {0} looking up SID for user{1}.", new string[] { error.ToString(), a_strName });
                        throw new Exception("ERROR_SID_LOOKUP2");
                    }
                }
                else
                {
                    uint error = SidUtils.GetLastError();
                    Logger.LogError(SidUtils.SIDUTILS, "GetUserSID:  Error {0} looking up SID for user {1} (call 1).", new string[] { error.ToString(), a_strName });
                    throw new Exception("ERROR_SID_LOOKUP2");
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(SidUtils.SIDUTILS, "GetUserSID:  Error looking up SID for user {0}.", new string[] { a_strName });
                Logger.LogError(SidUtils.SIDUTILS, "Exception: {0}", new string[] { ex.Message });
                throw new Exception("ERROR_SID_LOOKUP2");
            }
            finally
            {
                // free the SID structure here.
                pSID = SidUtils.LocalFree(pSID);
            }

            return strSID;
        }

        /// <summary>
        /// Gets the SID for a well known user or group.
        /// </summary>
        /// <param name="a_iSidType">Type of sid for which we are requesting the string SID.</param>
        /// <returns>String SID for well known user or group.</returns>
        /// <remarks>
        /// Using the well known SID gives us a semi-abstract way of getting system
        /// users and groups that are valid on any Windows NT or Windows 20x 
        /// operating system.  For example in accessing the users group on an English 
        /// system you can simply string "Users", on the same system in French you
        /// would use "Utilisateurs".  On Windows XP systems, in addition the system
        /// will prepend the domain and machine so it comes up "XPPRO2006\Users".
        /// </remarks>
        public static string GetWellKnownSID(WellKnownSidType a_iSidType)
        { 
            // Builds a well-known SID with no domain SID, which works only for types that do not
            // need a domain.
            string strSID = String.Empty;     
            IntPtr sid= IntPtr.Zero;
            IntPtr pDomainSid = IntPtr.Zero;
            try
            {
                // 80 bytes is enough for any of the listed well-known SIDs; cbSid is updated to
                // the actual size.
                Int32 cbSid = 80;
                sid = LocalAlloc(LPTR, cbSid);
                // retrieve the well known sid of this machine
                if (CreateWellKnownSid((int)a_iSidType, pDomainSid, sid, ref cbSid))
                {
                    if (!ConvertSidToStringSid(sid, out strSID))
                    {
                        // failed
                        uint iError = GetLastError();
                        Logger.LogError(SIDUTILS, "Error {0} converting SID to string.", new string[] { iError.ToString() });
                        throw new Exception("ERROR_SID_LOOKUP");
                    }
                }
                else
                {
                    // failed
                    uint iError = GetLastError();
                    Logger.LogError(SIDUTILS, "Error {0} creating well known sid.", new string[] { iError.ToString() });
                    throw new Exception("ERROR_SID_LOOKUP");
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(SIDUTILS, "Error creating well known sid.  {0}", new string[] { ex.Message });
                throw new Exception("ERROR_SID_LOOKUP");
            }
            finally 
            {
                // free all memory
                if (IntPtr.Zero != sid)
                {
                    // Only the SID buffer is freed; pDomainSid is never allocated.
                    LocalFree(sid);
                }
            } 
            return strSID;
        }

    }

}
