/*
 * Wraps another exception as an access-denied error, with the fixed message "Access Denied" and
 * the original kept as the inner exception.
 */
using System;

namespace Obrefen.MivaLix.PluginApp.BrowseLogic
{
    /// <summary>Encapsulates an Browse Application exception.</summary>
    public class BrowseAccessDenied : Exception
    {
        #region Public Methods

        public BrowseAccessDenied(Exception e)
            : base("Access Denied", e)
        {
        } //end constructor

        #endregion Public Methods
    }
}
