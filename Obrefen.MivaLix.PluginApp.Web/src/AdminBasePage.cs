/*
 * Base page for admin screens: it gives derived pages a shared resource manager and configuration
 * access, a text lookup that falls back to the key, and an error handler that moves a failed
 * request to an informational page.
 */
#region Using Directives

	using System;
	using System.Resources;
	using System.Threading;       // for ThreadAbort
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using ArrayList           = System.Collections.ArrayList;       
	
	using Obrefen.MivaLix.PluginApp.PluginAppResources;
	using Obrefen.MivaLix.PluginApp.ConfigurationLogic;
  
	using Obrefen.Gardetra.WidgetsServerControls;
	using Obrefen.MivaLix.PluginApp.Common;

	#endregion



	namespace Obrefen.MivaLix.PluginApp.Web
	{
		
		public class AdminBasePage : System.Web.UI.Page, ILangInfo
		{
	
			protected System.Resources.ResourceManager rm = Obrefen.MivaLix.PluginApp.PluginAppResources.ClassFactory.CreateResourceManager();
			
			protected ConfigureDB configDB = new  ConfigureDB();


			#region general functions
			
			//
			// This does the actual resource string look up.  It is used
			// to load all localizable text.
			//
			public string getString(string localizationCode)
			{ 
				string localizedString = this.rm.GetString(localizationCode);
				// A missing or empty resource returns the key itself, so looking up "RES_X" with
				// no entry shows "RES_X" rather than blank text.
				if (localizedString == "" || localizedString == null)
				{
					return localizationCode;
				}
				else
				{
					return localizedString;
				}
			}

		#endregion    // general functions


			#region common event handlers
      
			// Error handler for unhandled exceptions
			protected void Page_Error(object sender, System.EventArgs e)
			{
				try
				{

					// Passing false drops the form and query string, and the transfer ends the
					// current request by aborting the thread, which the empty catch below absorbs.
					this.Page.Server.Transfer("~/InformationalPage.aspx", false);
				}
				catch (ThreadAbortException )
				{
				}
				catch(Exception oEx)
				{
					// Any other failure of the transfer is only logged, so the error page may not
					// be shown.
					Common.Logger.LogWarning("AdminBasePage - OnError", "Error: {0}", oEx.Message);
				}
			}
      
     

			#endregion    // common event handlers
      
		}

}
