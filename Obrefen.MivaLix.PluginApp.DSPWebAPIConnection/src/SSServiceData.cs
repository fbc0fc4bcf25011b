using System;

using Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.SvcRegStub;

namespace Obrefen.MivaLix.PluginApp.DSPWebAPIConnection
{
	/// <summary>
	/// Adds strongly typed members to the stub-defined ServiceUserData type.  
	/// Storing these values in the stub-defined XmlElement field is inadvisable since that
	/// may silently cause the serialized web-method invocation to violate the underlying service operation.  
	/// </summary>
	public class SSServiceData : ServiceUserData
	{
		public string displayName 
		{
			get { return this._displayName; }
		}
		private string _displayName = "";


		/// <summary>
		/// Constructor initializes from a ServiceUserData (as returned by SvcReg.GetServiceNodeData) 
		/// </summary>
		/// <param name="svcData">the Service Node object to wrap</param>
		/// <param name="displayName">the name to display for the service</param>
		public SSServiceData(ServiceUserData svcData, string displayName)
		{
			if (svcData == null) 
			{
				throw new ArgumentNullException("svcData");
			}
			// An empty service ID is rejected as well as a null one, so every wrapped instance has
			// a usable ID.
			if (svcData.serviceID == null || svcData.serviceID.Length == 0) 
			{
				throw new ArgumentNullException("svcData.serviceID");
			}

			this.serviceID              = svcData.serviceID;
			this.authenticationType     = svcData.authenticationType;
			this.serviceType            = svcData.serviceType;
			// A null display name is stored as an empty string, so displayName never returns null
			// from this constructor.
			this._displayName			= displayName == null ? "" : displayName;
		}

		/// <summary>
		/// Constructor initializes from a ServiceUserData (as returned by SvcReg.GetServiceNodeData) 
		/// </summary>
		/// <param name="svcData">the Service Node object to wrap</param>
		public SSServiceData(ServiceUserData svcData) : this(svcData,"")
		{
			// Runs after the chained constructor has validated svcData, so serviceID is known to
			// be non-empty here.
			this._displayName = GetServiceName(svcData.serviceID);
		}


		// for lack of any better access to this info...
		private static string GetServiceName(string serviceID)
		{
			if (serviceID == null) return null;

			// string.IsInterned returns null for a string not in the intern pool, so a
			// runtime-built ID such as one read from the service falls to the default branch even
			// when its text matches a case label.
			switch (string.IsInterned(serviceID))
			{
				case "NetworkFolder":	return "Network Folder Service";
				case "SharePoint2003":	return "SharePoint 2003 Service";
					
				default:
					// IDs already ending in "service" (any case) are returned as is; any other ID
					// gets " Service" appended, e.g. "Fax" becomes "Fax Service".
					if (serviceID.ToLower().EndsWith("service"))
					{
						return serviceID;
					}
					return serviceID + " Service";										
			}
		}

	}
}
