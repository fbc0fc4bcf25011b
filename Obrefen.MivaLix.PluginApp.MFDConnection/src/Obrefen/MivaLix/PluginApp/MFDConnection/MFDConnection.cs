/*
 * Holds one device's data and credentials, and turns each template or application-registration
 * request into a call on a new manager object created inside that method. Template calls build a
 * TalriraTemplateManager from the device address alone. Registration calls build a
 * CuiRegistrationManager from the device URL composed by the constructor, plus the stored
 * credentials. DeleteTemplate, DeleteRegistration and UpdateRegistration first read the current
 * state for the name or ID and then pass that number into the change call, so the read must come
 * first. No manager object is kept between calls.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Net;
using Obrefen.MivaLix.PluginApp;
using Obrefen.MivaLix.PluginApp.DataManager;
using Settings = Obrefen.MivaLix.PluginApp.DataManager.Settings;
using Obrefen.MivaLix.PluginApp.Common;
namespace Obrefen.MivaLix.PluginApp.MFDConnection
{
	/// <summary>
	/// The MFDConnection class exposes the registration/template mgmt services of
	/// an OA MFD.
	/// </summary>
	public class MFDConnection
	{
		#region private constants
		/// <summary>
		/// Appended to the publication name in PushTemplate, so publication "Invoice" becomes
		/// template "Invoice.xst".
		/// </summary>
		private const string NsaTemplateExt=".xst";
		private const string AppIDRequestParam="appID";


		#endregion

		#region private member variables
		/// <summary>
		/// Only DeviceAddress and DeviceName are read from this; template methods pass
		/// DeviceAddress straight to their manager instead of using deviceUrl.
		/// </summary>
		private Obrefen.MivaLix.PluginApp.Common.MFDData mfdData;
		private ICredentials credentials;
		/// <summary>
		/// Set by whichever constructor runs and read only by the registration methods.
		/// </summary>
		private string   deviceUrl = null;
		#endregion

		#region constructors
		/// <summary>
		/// This constructor is called by the Device Configuration UI
		/// </summary>
		/// <param name="mfdData"></param>
		/// <param name="credentials"></param>
		public MFDConnection(Obrefen.MivaLix.PluginApp.Common.MFDData mfdData,ICredentials credentials)
		{
			this.mfdData     = mfdData;
			this.credentials = credentials;
			deviceUrl = "https://" + (((mfdData.DeviceName != null) && (mfdData.DeviceName.Length > 0)) ? mfdData.DeviceName : mfdData.DeviceAddress);
		}


		/// <summary>
		/// This constructor is called by the job processing code
		/// </summary>
		public MFDConnection(Obrefen.MivaLix.PluginApp.Common.MFDData mfdData,string deviceProtocol, string devicePort, ICredentials credentials)
		{
			this.mfdData = mfdData;

			if (deviceProtocol == null)
			{
				deviceProtocol = "https";
			}

			deviceUrl = deviceProtocol + "://" + mfdData.DeviceAddress;

			// A null port leaves the ":port" part off entirely.
			if (devicePort != null)
			{
				deviceUrl = deviceUrl + ":" + devicePort;
			}

			this.credentials = credentials;
		}
		#endregion

		#region template management

		/// <summary>
		/// Returns true without contacting the device.
		/// </summary>
		public bool RefreshTemplateList() 
		{
			return true;
		}

		public string PushTemplate(string publicationName, string templateContent) 
		{
			//
			// Strategy : Push template to MFD and return the template name to the scan job.
			//
			string retObj = string.Empty;

			TalriraTemplateManager temp = new TalriraTemplateManager(mfdData.DeviceAddress);

			string mfdTempName = publicationName + NsaTemplateExt;
			
			// The suffixed name is both what gets stored and what is returned, so callers must use
			// this returned name in later template calls.
			temp.PutTemplate(mfdTempName, templateContent);

			retObj = mfdTempName;
		
			return retObj;
		}

		
		public bool DeleteTemplate(string templateName) 
		{
			bool retVal = true;

			// An empty name skips the device call, and the method returns true on both paths. A
			// null name is not equal to string.Empty, so it goes on to the manager.
			if (templateName != string.Empty)
			{
				TalriraTemplateManager temp = new TalriraTemplateManager(mfdData.DeviceAddress);

				// The state number is read just before the delete and handed into it.
				int nCurrentState = temp.GetCurrentState(templateName);

				temp.DeleteTemplate(templateName, nCurrentState);
			}

			return retVal;
		}


		public void TemplateSvcNoOp ()
		{
			// Creates a manager for this device and forwards the no-op call to it.
			TalriraTemplateManager temp = new TalriraTemplateManager (mfdData.DeviceAddress);
			
			temp.TemplateSvcNoOp ();
		}
		
		#endregion

		#region Scan Job Management
		public bool StartScan(string templateName)
		{
			//
			// This is a No-op method to workaround delayed start scan feature on Stingray devices.
			// If we call the scan webmethod immedieatly before PushTemplate is obtained, we might get the older object.
			//

			return true;
		}
		#endregion

		#region CUI Registration Functions
		public void RegisterApplication(string appID,string appWebsiteUrl,string appStartPtUrl,string appDisplayTextPageUrl,
			string appLgIconUrl,string appSmIconUrl,string vendorName,string adminDesc,bool isDisabled)
		{
			string appDisplayPageTextUrl = appWebsiteUrl.EndsWith("/")?appWebsiteUrl + appDisplayTextPageUrl : appWebsiteUrl + "/" + appDisplayTextPageUrl;

			CuiRegistrationManager cui = new CuiRegistrationManager(deviceUrl, credentials);
			// isDisabled moves ahead of the icon URLs in the manager's argument order.
			cui.RegisterApplication(appID,appStartPtUrl,appDisplayPageTextUrl,isDisabled,
				appLgIconUrl,appSmIconUrl,vendorName,adminDesc);

		}

		public void DeleteRegistration(string appID)
		{
			CuiRegistrationManager cui = new CuiRegistrationManager(deviceUrl, credentials);

			// The state number read here is passed straight into the delete.
			int nCurrentState = cui.GetCurrentState(appID);

			cui.DeleteRegistration(appID, nCurrentState);
		}


		public cuiRegistrationStub.GetRegistrationResponse GetRegistration(string appID)
		{
			CuiRegistrationManager cui = new CuiRegistrationManager(deviceUrl, credentials);
			return cui.GetRegistration(appID);
		}

		public void UpdateRegistration(string appID, string appWebsiteUrl, bool isDisabled, string adminDesc)
		{
			CuiRegistrationManager cui = new CuiRegistrationManager(deviceUrl, credentials);

			Settings pluginSettings = new Settings();

			// The start page, icon and display-text URLs are rebuilt from appWebsiteUrl plus
			// relative paths from these settings, and the vendor name comes from Settings, instead
			// of being passed in as they are in RegisterApplication.
			AppRegistrationSettings regSettings = new AppRegistrationSettings(appID,null,null);

			// Plain concatenation with no slash check, unlike RegisterApplication, so
			// appWebsiteUrl and the relative paths must already fit together.
			string startPtUrl = appWebsiteUrl + regSettings.AppStartPageRDir;
			string lgIconUrl = appWebsiteUrl + regSettings.AppLargeIconRDir;
			string smIconUrl = appWebsiteUrl + regSettings.AppSmallIconRDir;
			string vendorName = pluginSettings.VendorName;
			string appDisplayTextPageUrl = appWebsiteUrl + regSettings.AppDisplayTextHandler_RDir;
			// The state is read after the URLs are built and right before the update that takes
			// it.
			int nCurrentState = cui.GetCurrentState(appID);

			cui.UpdateRegistration(appID,nCurrentState,startPtUrl,appDisplayTextPageUrl,isDisabled,
				lgIconUrl,smIconUrl,adminDesc);
		}


		public string[] ListRegistrations()
		{
			CuiRegistrationManager cui = new CuiRegistrationManager(deviceUrl, credentials);
			return cui.ListRegistrations();
		}

		#endregion

		#region helper functions
		/// <summary>
		/// Static function to replace the { and } in exception message with [ and ].
		/// </summary>
		/// <param name="soapExc"></param>
		/// <returns></returns>
		internal static string FixSoapMsgString(System.Web.Services.Protocols.SoapException soapExc)
		{
			// A null exception or a null message yields null rather than throwing.
			if (soapExc == null || soapExc.Message == null)
				return null;
			
			// Every brace is swapped, so "Fault {a}" becomes "Fault [a]".
			return soapExc.Message.Replace ("{", "[").Replace ("}", "]");
		}


		#endregion
	}
}
