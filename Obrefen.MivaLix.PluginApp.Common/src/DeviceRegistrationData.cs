/*
 * Holds one application's registration on one device: its id, display name and enabled flag, the
 * device's name and address, a device id, and two integer status codes. The five-argument
 * constructor sets the descriptive values, which are read-only afterwards. The eight-argument
 * constructor runs the five-argument one and then sets the id and statuses. If only the
 * five-argument constructor is used, the id stays Guid.Empty and both statuses stay 0. The two
 * status codes are the only values that can change after construction, and [Serializable] lets
 * instances go through .NET serialization.
 */
using System;
using System.Resources;

using Obrefen.MivaLix.PluginApp.Common;

namespace Obrefen.MivaLix.PluginApp.Common 
{
	/// <summary>
	/// the application id and name for registration
	/// </summary>
	[Serializable()]
	public class DeviceRegistrationData
	{
		private string m_strAppID;
		public string ApplicationID { get { return m_strAppID; } }

		private string m_strAppDisplayName;
		public string ApplicationDisplayName { get { return m_strAppDisplayName; } }

		private bool m_bAppIsEnabled;
		public bool ApplicationEnabled { get { return m_bAppIsEnabled; } }

		private string m_strDeviceName;
		public string DeviceName { get { return m_strDeviceName; } }

		private string m_strDeviceIPAddress;
		public string DeviceIPAddress { get { return m_strDeviceIPAddress; } }

		private Guid m_deviceID = Guid.Empty;
		private int m_iDeviceStatus = 0;
		private int m_iAppStatus = 0;

		
		
		public DeviceRegistrationData( string a_strAppID, 
			string a_strAppDisplayName, bool a_bAppIsEnabled,
			string a_strDeviceName, string a_strDeviceIPAddress )
		{
			m_strAppID = a_strAppID;
			m_strAppDisplayName = a_strAppDisplayName;
			m_bAppIsEnabled = a_bAppIsEnabled;
			m_strDeviceName = a_strDeviceName;
			m_strDeviceIPAddress = a_strDeviceIPAddress;
		}

		/// <summary>
		/// The this(...) call runs first, so the descriptive fields are already set when the id and
		/// status values are assigned below.
		/// </summary>
		public DeviceRegistrationData( string a_strAppID, 
			string a_strAppDisplayName, bool a_bAppIsEnabled,
			string a_strDeviceName, string a_strDeviceIPAddress,
			Guid a_deviceID,
			int a_iDeviceStatus, int a_iAppStatus ) : 
				this( a_strAppID, a_strAppDisplayName, a_bAppIsEnabled,
						a_strDeviceName, a_strDeviceIPAddress )
		{
			m_deviceID = a_deviceID;
			m_iDeviceStatus = a_iDeviceStatus;
			m_iAppStatus = a_iAppStatus;
		}

		public Guid DeviceID { get { return m_deviceID; } }
		/// <summary>
		/// Both status setters accept any int, with no range check.
		/// </summary>
		public int DeviceStatus 
		{
			get { return m_iDeviceStatus; } 
			set { m_iDeviceStatus = value; }
		}

		public int AppStatus
		{
			get { return m_iAppStatus; }
			set { m_iAppStatus = value; }
		}
	}
}
