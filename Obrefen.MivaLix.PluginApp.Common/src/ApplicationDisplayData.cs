/*
 * Carries four attributes of one application: an ID, a default custom service name, a display name
 * and an active flag. The constructor sets every value once and the properties only read them, so
 * an instance cannot change after construction.
 */
using System;

namespace Obrefen.MivaLix.PluginApp.Common
{
    /// <summary>
    /// Ver5.0 Plugin
    /// Very simple data structure to carry the primary attributes of an application (per scan application).
    /// </summary>
    /// 

    [Serializable]
    public class ApplicationDisplayData
    {
        public string ApplicationID
        {
            get { return m_strAppID; }
        }

        public string DefaultCustomServiceName
        {
            get { return m_strDefaultCustomServiceName; }
        }

        public string DisplayName
        {
            get { return m_strDisplayName; }
        }

        public bool Active
        {
            get { return m_bActive; }
        }
        /// <summary>
        /// Stores each argument unchanged; a null string is accepted and later returned as null by
        /// the matching property.
        /// </summary>
        public ApplicationDisplayData(string a_strAppID, string a_strDefaultCustomService, string a_strDisplayName, bool a_bActive)
        {
            m_strAppID = a_strAppID;
            m_strDefaultCustomServiceName = a_strDefaultCustomService;
            m_strDisplayName = a_strDisplayName;
            m_bActive = a_bActive;
        }

        private string m_strAppID;
        private string m_strDefaultCustomServiceName;
        private string m_strDisplayName;
        private bool m_bActive;
    }
}
