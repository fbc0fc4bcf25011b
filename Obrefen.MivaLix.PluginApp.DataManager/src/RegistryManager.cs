#region using Directives
using System;

using Microsoft.Win32;
using System.Configuration;

using Obrefen.MivaLix.PluginApp.Common;
#endregion

namespace Obrefen.MivaLix.PluginApp.DataManager
{
	/// <summary>
	/// Component for reading and writing registry values for MivaLix settings.
	/// </summary>
	public class RegistryManager
	{
		#region Private Fields
		/// <summary>
		/// Registry path to key that contains the registry key.
		/// </summary>
        private string rootKeyname;

		/// <summary>
		/// Key object for the registry key containing registry keys.
		/// </summary>
		private RegistryKey readKey = null;
		/// <summary>
		/// Key object for the registry key containing registry keys.
		/// </summary>
		private RegistryKey writeKey = null;
		#endregion

		#region Construction
		/// <summary>
		/// Initialize RegistryManager class
		/// </summary>
		public RegistryManager()
		{
            // The root key path comes from the application config; if the setting is missing this
            // is null and the key properties log and return null.
            rootKeyname = ConfigurationSettings.AppSettings["Obrefen.EIP.MivaLix.RegistryRoot"];
        }

		/// <summary>
		/// Initialize RegistryManager class and read or write registry values using the 
		///	specified registry key.
		/// </summary>
		/// <param name="rootKeyname">Name for the registry key to be read or written.</param>
		public RegistryManager(string rootKeyname) : this()
		{
            // The subkey is appended under the configured root, e.g. root "A\B" with
            // "dbConnection" opens "A\B\dbConnection".
            this.rootKeyname += "\\" + rootKeyname;
        }
		#endregion

		#region Properties

        /// <summary>
        /// Registry key for reading registry values
        /// </summary>
        private RegistryKey ReadKey
        {
            get
            {
                // The key is opened once and cached; a null result is not cached, so the next
                // access tries to open it again.
                if (readKey == null)
                {
                    try
                    {
                        // Opened read-only so reads work without write access to HKLM; a missing
                        // key yields null and is only logged.
                        readKey = Registry.LocalMachine.OpenSubKey(rootKeyname, false);
                        if (readKey == null)
                            Logger.LogInfo("RegistryManager.ReadKey", "null key, rootKeyname={0}",  rootKeyname);
                    }
                    catch (Exception e)
                    {
                        Logger.LogException("RegistryManager.ReadKey", e, "rootKeyname {0}", rootKeyname);
                    }
                }

                return readKey;
            }
        }

        /// <summary>
        /// Registry key for writing registry values
        /// </summary>
        private RegistryKey WriteKey
        {
            get
            {
                if (writeKey == null)
                {
                    try
                    {
                        // It first tries to open the key writable and creates it only when absent,
                        // so writes work on a first install.
                        writeKey = Registry.LocalMachine.OpenSubKey(rootKeyname, true);
                        if (writeKey == null)
                        {
                            writeKey = Registry.LocalMachine.CreateSubKey(rootKeyname);
                            if (writeKey == null)
                                Logger.LogError("RegistryManager.WriteKey", "null key, rootKeyname={0}",  rootKeyname);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.LogException("RegistryManager.WriteKey", e, "rootKeyname {0}", rootKeyname);
                    }
                }

                return writeKey;
            }
        }
		#endregion

		#region Methods
		/// <summary>
		/// Perform a registry read of a String value.
		/// </summary>
		/// <param name="name">Name of the registry key to be read.</param>
		/// <param name="defaultResult">Default result if the registry key is not found.</param>
		/// <returns>The result of the registry read if one can be successfully performed else the default string.</returns>
		public string Read(string name, string defaultResult) 
		{
		    string result = defaultResult;

		    try 
		    {
                // A null ReadKey makes this throw, and the catch returns defaultResult, so a
                // missing key reads the same as a missing value.
                object getResult = ReadKey.GetValue(name);
                // A non-string registry value makes the cast throw and also falls back to the
                // default.
                if (getResult != null)
                    result = (string)getResult;
	    
            } 
		    catch (Exception e) 
		    {
				Logger.LogException("RegistryManager.Read", e, "name={0}, defaultResult={1}", name, defaultResult);
		    }

		    return result;
		}

		/// <summary>
		/// Perform a registry write of a string.
		/// </summary>
		/// <param name="name">Name of that registry key to be written.</param>
		/// <param name="newValue">The string value to write to the registry.</param>
		public void Write(string name, string newValue) 
		{
		    try 
		    {
                // Failures are only logged, so callers cannot tell that a write did not happen.
                WriteKey.SetValue(name, newValue);
				// This logs the value in plain text; for ConnectStringDB that is the encrypted,
				// serialized form.
				Logger.LogVerbose("Write Registry", "key={0}, value={1}", name, newValue);
		    } 
		    catch (Exception e) 
		    {
				Logger.LogException("RegistryManager.Write", e, "name={0}, value={1}", name, newValue);
		    }

		}

		/// <summary>
		/// Decrypts the connnect string to the DB
		/// </summary>
		public string ConnectStringDB 
		{
			get 
			{
				string connection = string.Empty;
				try
				{
					string encrypt = Read("dbConnect", string.Empty);
					// An empty or missing value returns string.Empty without trying to decrypt.
					if (encrypt != string.Empty)
					{
						//The connection string is not null, so try and Decrypt it
						CryptoHelper des = new CryptoHelper();
						// The stored text is the serialized form of the encrypted bytes, so it
						// must be deserialized back to byte[] before decrypting; any failure gives
						// an empty string.
						byte[] EncConnect = (byte[])SerializeHelper.DeserializeObject(encrypt,typeof(byte[]));
						connection = des.DesDecryptToString(EncConnect);
					}
				} 
				catch 
				{
					//Ignore the error
				}
				return connection;						
			}

			set 
			{
				CryptoHelper des = new CryptoHelper();
				// Encrypt, then serialize to text, then write: the exact reverse of the getter's
				// order.
				byte[] EncConnect = des.DesEncrypt(value);
				string encrypt = SerializeHelper.SerializeObject(EncConnect,typeof(byte[]));
				Write("dbConnect", encrypt);
			}
		}	// ConnectStringDB
		#endregion
	}
}
