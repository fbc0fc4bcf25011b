using System;
using System.IO;
using System.Security.Principal;

using Microsoft.Win32.Security;

using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.DataManager;

namespace Obrefen.MivaLix.PluginApp.ConfigurationLogic
{
    /// <summary>
    /// Allow MivaLix to interact with the system access control and port
    /// security features.  MivaLix requires several parts of the operating
    /// system to be configured and to have the proper security privileges.
    /// This utility class allows applications to set access to a specific
    /// file or directory that they use in a very easy way.  
    /// </summary>
    public class AccessUtils
    {
        private const string ACCESSUTILS = "AccessUtils";
        
        /// <summary>
        /// Set file access on a path.
        /// </summary>
        /// <param name="a_strPath">Path to set access to.</param>
        /// <param name="a_sid">User or group to set access to.</param>
        /// <param name="a_access">Access type (read / write).</param>
        public static void SetFileAccess(string a_strPath, Sid a_sid, AccessType a_access)
        {
            // Reads only the DACL; the owner, group and SACL are neither read nor written.
            SecurityDescriptor sd = SecurityDescriptor.GetFileSecurity(a_strPath,
                SECURITY_INFORMATION.DaclSecurityInformation);

            using (sd)
            {
                // Get the DACL
                Dacl dacl = sd.Dacl;

                // Make the changes to grant access to the user or group specified.
                dacl.AddAce(new AceAccessAllowed(a_sid, a_access, AceFlags.ObjectInherit | AceFlags.ContainerInherit));

                // The way we set security requires that we save the dacl BEFORE
                // setting the security
                sd.SetDacl(dacl);

                // Save the security information.  At this point we could restore
                // the original state if we wanted (backup the SD then push it
                // back on the file).  Since we own the file we don't have to
                // be that vigilant.
                sd.SetFileSecurity(a_strPath, SECURITY_INFORMATION.DaclSecurityInformation);
            }
        }

        /// <summary>
        /// Remove file access on a path.
        /// </summary>
        /// <param name="a_strPath">Path to remove access from.</param>
        /// <param name="a_strSid">SID that needs to have access removed for.</param>
        public static void DeleteFileAccess(string a_strPath, string a_strSid)
        {
            // Translates the SID to a name and back to a Sid before removing every ACE that names
            // it.
            try
            {
                // Get the name associated with the SID
                string strName = SidUtils.GetUserName(a_strSid);
                Sid sid = new Sid(strName);

                // Get a reference to the DACL.
                SecurityDescriptor sd = SecurityDescriptor.GetFileSecurity(a_strPath,
                    SECURITY_INFORMATION.DaclSecurityInformation);
                using (sd)
                {
                    // Get the DACL
                    Dacl dacl = sd.Dacl;

                    // Remove the user.
                    if (dacl.RemoveAces(sid))
                    {
                        // The way we set security requires that we save the dacl BEFORE
                        // setting the security
                        sd.SetDacl(dacl);

                        // Save the security information.  At this point we could restore
                        // the original state if we wanted (backup the SD then push it
                        // back on the file).  Since we own the file we don't have to
                        // be that vigilant.
                        sd.SetFileSecurity(a_strPath, SECURITY_INFORMATION.DaclSecurityInformation);
                    }
                    else
                    {
                        Logger.LogWarning(ACCESSUTILS, "No access found for {0}.", new string[] { strName });
                    }
                }
            }
            catch (Exception ex)
            {
                // Falls back to the raw SID string for the log if the name lookup fails again.
                string strName = a_strSid;

                try
                {
                    strName = SidUtils.GetUserName(a_strSid);
                }
                catch (Exception )
                {
                    // So, we tried.
                }
                Logger.LogError(ACCESSUTILS, "Error granting access for {0} to {1}.  Error: {2}", new string[] { strName, a_strPath, ex.Message });
                // The inner exception is kept here, unlike in SidUtils.
                throw new Exception("ERROR_REMOVING_ACCESS", ex);
            }
        }

        /// <summary>
        /// Set file all access on a path.
        /// </summary>
        /// <param name="a_strPath">Path to set access to.</param>
        /// <param name="a_strSid">SID that needs to have all access set for.</param>
        public static void SetFileAllAccess(string a_strPath, string a_strSid)
        {
            // Grants GenericAll, inherited by files and subfolders, to the account named by the
            // SID.
            try
            {
                // Gets the name, then the sid, otherwise we lose some object rights
                string strName = SidUtils.GetUserName(a_strSid);
                Sid sid = new Sid(strName);
                SetFileAccess(a_strPath, sid, AccessType.GenericAll);
            }
            catch (Exception ex)
            {
                string strName = a_strSid;

                try
                {
                    strName = SidUtils.GetUserName(a_strSid);
                }
                catch (Exception )
                {
                    // So, we tried.
                }
                Logger.LogError(ACCESSUTILS, "Error granting access for {0} to {1}.  Error: {2}", new string[] { strName, a_strPath, ex.Message });
                throw new Exception("ERROR_GRANTING_ACCESS", ex);
            }
        }

        /// <summary>
        /// Set file modify access on a path.
        /// </summary>
        /// <param name="a_strPath">Path to set access to.</param>
        /// <param name="a_strSid">SID that needs to have modify access set for.</param>
        public static void SetFileModifyAccess(string a_strPath, string a_strSid)
        {
            // Grants read, write, execute and delete, the same rights ConfigureFolders gives.
            try
            {
                // Gets the name, then the sid, otherwise we lose some object rights.
                string strName = SidUtils.GetUserName(a_strSid);
                Sid sid = new Sid(strName);

                SetFileAccess(a_strPath, sid, (AccessType.GenericRead | AccessType.GenericWrite | AccessType.GenericExecute | AccessType.Delete));
            }
            catch (Exception ex)
            {
                string strName = a_strSid;

                try
                {
                    strName = SidUtils.GetUserName(a_strSid);
                }
                catch (Exception )
                {
                    // So, we tried.
                }
                Logger.LogError(ACCESSUTILS, "Error granting access for {0} to {1}.  Error: {2}", new string[] { strName, a_strPath, ex.Message });
                throw new Exception("ERROR_GRANTING_ACCESS", ex);
            }
        }

        /// <summary>
        /// Set file read all access on a path.
        /// </summary>
        /// <param name="a_strPath">Path to set access to.</param>
        /// <param name="a_strSid">SID that needs to have read access set for.</param>
        public static void SetFileReadAccess(string a_strPath, string a_strSid)
        {
            try
            {
                // Gets the name, then the sid, otherwise we lose some object rights.
                string strName = SidUtils.GetUserName(a_strSid);
                Sid sid = new Sid(strName);
                SetFileAccess(a_strPath, sid, AccessType.GenericRead);
            }
            catch (Exception ex)
            {
                string strName = a_strSid;

                try
                {
                    strName = SidUtils.GetUserName(a_strSid);
                }
                catch (Exception )
                {
                    // So, we tried.
                }
                Logger.LogError(ACCESSUTILS, "Error granting access for {0} to {1}.  Error: {2}", new string[] { strName, a_strPath, ex.Message });
                throw new Exception("ERROR_GRANTING_ACCESS", ex);
            }
        }

        /// <summary>
        /// Set file write all access on a path.
        /// </summary>
        /// <param name="a_strPath">Path to set access to.</param>
        /// <param name="a_strSid">SID that needs to have write access set for.</param>
        public static void SetFileWriteAccess(string a_strPath, string a_strSid)
        {
            // Grants read, write and execute but not delete.
            try
            {
                // Gets the name, then the sid, otherwise we lose some object rights.
                string strName = SidUtils.GetUserName(a_strSid);
                Sid sid = new Sid(strName);
                SetFileAccess(a_strPath, sid, (AccessType.GenericRead | AccessType.GenericWrite | AccessType.GenericExecute));
            }
            catch (Exception ex)
            {
                string strName = a_strSid;

                try
                {
                    strName = SidUtils.GetUserName(a_strSid);
                }
                catch (Exception )
                {
                    // So, we tried.
                }
                Logger.LogError(ACCESSUTILS, "Error granting access for {0} to {1}.  Error: {2}", new string[] { strName, a_strPath, ex.Message });
                throw new Exception("ERROR_GRANTING_ACCESS", ex);
            }
        }

        /// <summary>
        /// Make sure that we are running in the correct windows identity.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private static void VerifyImpersonation()
        {
            // Runs only in DEBUG builds; release builds drop every call to it.
            WindowsIdentity ident = WindowsIdentity.GetCurrent();

            // Treats any identity whose name contains "ASPNET", or the system account, as not
            // impersonating.
            if (-1 != ident.Name.IndexOf("ASPNET"))
            {
                throw new Exception("This method requires impersonation.");
            }
            if (ident.IsSystem)
            {
                throw new Exception("This method requires impersonation.");
            }
        }
    }
}
