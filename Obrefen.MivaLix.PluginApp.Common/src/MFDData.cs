/*
 * Describes one MFD by name and address, with a flag for whether MivaLix is active on it. The
 * two-argument constructor sets the flag to true. Setting the address or the flag through its
 * property logs the new value together with the device name. DeviceURL builds an http URL from the
 * address.
 */
using System;

namespace Obrefen.MivaLix.PluginApp.Common
{
	/// <summary>
	/// Data structure used to provide metaData about a given MFD
	/// </summary>
	[Serializable()]
	public class MFDData
	{
		public const string HttpScheme = "http";

		private string deviceName;
		private string deviceAddress;
		private bool activeMivaLix;

		public MFDData( string deviceName, string deviceAddress )
		{
			this.deviceName = deviceName;
			this.deviceAddress = deviceAddress;
			this.activeMivaLix = true;
		}

		public MFDData( string deviceName, string deviceAddress, bool activeMivaLix )
		{
			this.deviceName = deviceName;
			this.deviceAddress = deviceAddress;
			this.activeMivaLix = activeMivaLix;
		}

		public string DeviceName
		{
			get { return deviceName; }
			set { deviceName = value; }
		}

		public string DeviceAddress
		{
			get { return deviceAddress; }
			set 
			{
				deviceAddress = value; 
				Logger.LogVerbose( "DeviceAddress", "{0}={1}", deviceName, deviceAddress );
			}
		}

		public bool ActiveMivaLix
		{
			get { return activeMivaLix; }
			set 
			{
				activeMivaLix = value; 
				Logger.LogVerbose( "ActiveMivaLix", "{0}={1}", deviceName, activeMivaLix.ToString() ); 
			}
		}


		public string DeviceURL
		{
			get 
			{
				string retVal = string.Empty;
				// Only an exactly empty address returns early; a null address is not equal to
				// string.Empty and goes on to UriBuilder.
				if( deviceAddress == string.Empty )
					return retVal;

				UriBuilder builder = new UriBuilder( HttpScheme, deviceAddress );
				retVal = builder.Uri.ToString();

				return retVal;
			}
		}

		public override string ToString()
		{
			return string.Format( "mfdData[DeviceName='{0}'; DeviceAddress='{1}']", DeviceName, DeviceAddress );
		}

	}
}
