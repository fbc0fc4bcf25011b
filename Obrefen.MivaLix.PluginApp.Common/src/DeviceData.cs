using System;

namespace Obrefen.MivaLix.PluginApp.Common
{
	public class DeviceData
	{
		/// <summary>
		/// This overload leaves DeviceID as Guid.Empty and Status as 0. Only the five-argument
		/// overload sets them.
		/// </summary>
		public DeviceData(Guid idMivaLixDevice, string deviceName, string deviceAddress)
		{
			this.deviceID = Guid.Empty;
			this.idMivaLixDevice = idMivaLixDevice;
			this.deviceName = deviceName;
			this.deviceAddress = deviceAddress;
			this.status = 0;
		}

		/// <summary>
		/// The chained constructor runs first, then DeviceID and Status replace its defaults.
		/// DeviceID has no setter, so only this overload can give it a value.
		/// </summary>
		public DeviceData(Guid deviceID, Guid idMivaLixDevice, string deviceName, string deviceAddress, int status) : this(idMivaLixDevice, deviceName, deviceAddress)
		{
			this.deviceID = deviceID;
			this.status = status;
		}

		/// <summary>
		/// End point for plug-in app device ID property
		/// </summary>
		public Guid DeviceID
		{
			get { return this.deviceID; }
		}

		/// <summary>
		/// End point for plug-in MivaLix device ID property
		/// </summary>
		public Guid MivaLixDeviceID
		{
			get { return this.idMivaLixDevice; }
			set { this.idMivaLixDevice = value; }
		}

		/// <summary>
		/// End point for plug-in device name property
		/// </summary>
		public string DeviceName
		{
			get { return this.deviceName; }
			set { this.deviceName = value; }
		}


		/// <summary>
		/// End point for plug-in device address property
		/// </summary>
		public string DeviceAddress
		{
			get { return this.deviceAddress; }
			set { this.deviceAddress = value; }
		}

		/// <summary>
		/// End point for plug-in device status property
		/// </summary>
		public int Status
		{
			get { return this.status; }
			set { this.status = value; }
		}

		// Attributes
		private Guid deviceID;
		private Guid idMivaLixDevice;
		private string deviceName;
		private string deviceAddress;
		private int status;
		
	}
}
