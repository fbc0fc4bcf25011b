/*
 * Adds two display values to named location data, each computed on first read and cached: the
 * application's label and the location text held inside the Handle XML. Each getter fills its
 * backing field only while it is null, and each setter replaces the cached value directly.
 */
using System;
using System.Xml;

using Obrefen.MivaLix.PluginApp.DataManager;

namespace Obrefen.MivaLix.PluginApp.Common
{
    [Serializable]
    public class NamedLocationDisplayData : NamedLocationData
    {

        /// <summary>
        /// Only the copy constructor sets this, so with the six-argument constructor an
        /// all-applications entry shows an empty name.
        /// </summary>
        private string m_strDefaultAllApplicationName = String.Empty;
        private string m_strApplicationName = null;
        private string m_strLocationHandle = null;


        private string DefaultAllApplicationName
        {
            get
            {
                return this.m_strDefaultAllApplicationName;
            }
        }

        public string ApplicationName
        {
            get
            {
                // Null means not yet resolved; setting the property to null makes the next read
                // look the name up again.
                if (m_strApplicationName == null)
                {
                    NamedLocationManager nlm = new NamedLocationManager();
                    // Case-insensitive match against the all-applications id uses the default name
                    // given at construction; any other id takes its label from that application's
                    // registration settings.
                    if (String.Compare(nlm.ALL_APPLICATIONS_ID, this.ApplicationID, true) == 0)
                    {
                        this.m_strApplicationName = this.DefaultAllApplicationName;
                    }
                    else
                    {
                        AppRegistrationSettings ars = new AppRegistrationSettings(this.ApplicationID, null, null);
                        this.m_strApplicationName = ars.AppLabel;
                    }
                }
                return this.m_strApplicationName;
            }
            set
            {
                this.m_strApplicationName = value;
            }
        }

        public string Location
        {
            get
            {
                if (this.m_strLocationHandle == null)
                {
                    // Handle must be well-formed XML or LoadXml throws; the result is the root
                    // element's inner text, so a Handle of "<path>C:\scans</path>" yields
                    // "C:\scans".
                    XmlDocument xdoc = new XmlDocument();
                    xdoc.LoadXml(this.Handle);
                    this.m_strLocationHandle = xdoc.DocumentElement.InnerText;
                }
                return this.m_strLocationHandle;
            }
            set
            {
                this.m_strLocationHandle = value;
            }
        }

        public NamedLocationDisplayData(string a_strLocationName, string a_strServiceID, string a_strServiceName, string a_strHandle, bool a_bIsFile, string a_strApplicationID)
            : base(a_strLocationName, a_strServiceID, a_strServiceName, a_strHandle, a_bIsFile, a_strApplicationID)
        {
            this.m_strLocationHandle = null;
        }

        /// <summary>
        /// Copies every base field from the given data; both caches stay empty until first read.
        /// </summary>
        public NamedLocationDisplayData(NamedLocationData a_nlData, string a_strDefaultAllAppName)
            : base(a_nlData.DisplayName, a_nlData.ServiceID, a_nlData.ServiceName, a_nlData.Handle, a_nlData.IsFile, a_nlData.ApplicationID)
            {
                this.m_strLocationHandle = null;
                this.m_strApplicationName = null;
                this.m_strDefaultAllApplicationName = a_strDefaultAllAppName;
            }
    }
}
