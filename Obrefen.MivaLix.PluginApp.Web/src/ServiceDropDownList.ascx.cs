/*
 * Fills a drop-down with an All Custom Services entry followed by the configured services' display
 * names, and maps the user's choice back to service IDs. BindData builds both the visible list and
 * an ID-to-name dictionary kept in ViewState, so postbacks can resolve selections without
 * rebinding. Lookups in either direction ignore case and take the first match.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using System.Collections.Specialized;
using System.Resources;
using Obrefen.MivaLix.PluginApp.PluginAppResources;
using Obrefen.MivaLix.PluginApp.ConfigurationLogic;
using Obrefen.MivaLix.PluginApp.Common;

namespace Obrefen.MivaLix.PluginApp.Web
{

	public class ServiceDropDownList : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.DropDownList serviceDropdownList;
		protected ConfigureApplications configApps = new ConfigureApplications();
    
		// Resource manager
		private System.Resources.ResourceManager rMgr = Obrefen.MivaLix.PluginApp.PluginAppResources.ClassFactory.CreateResourceManager();
    
		// Fields/Properties
		protected ListDictionary Services
		{
			// Null until BindData runs, so the lookup methods depend on the bind done on the first
			// request.
			get { return (ListDictionary)ViewState["Services"]; }
			set { ViewState["Services"] = value; }
		}

		/// <summary>
		/// BindData reads this value, so it must be set before Load on the first request to change
		/// which services are listed.
		/// </summary>
		private bool m_bActiveOnly = true;
		public bool ActiveOnly 
		{
			get { return m_bActiveOnly; }
			set { m_bActiveOnly = value; }
		}
        
		// Methods
		public void BindData()
		{
			ArrayList arrDisplayData = new ArrayList();
            
			// Insert the "All Custom Services" item at the head of the list
			arrDisplayData.Add( rMgr.GetString( "RES_ALL_CUSTOM_SERVICES" ) );
            
			// Item 0 is always the All entry, and ListDictionary.Add throws if two services share
			// an ID.
			Services = new ListDictionary();
			foreach( ApplicationDisplayData displayData in configApps.List( this.ActiveOnly ) )
			{
				arrDisplayData.Add( displayData.DisplayName );
				Services.Add( displayData.ApplicationID, displayData.DisplayName );
			}
			serviceDropdownList.DataSource = arrDisplayData;
			serviceDropdownList.DataBind();
		}

		public bool AllServicesSelected()    
		{
			// A service whose display name matches the All text, ignoring case, is also treated as
			// All.
			return (0 == String.Compare( GetSelectedDisplayName(), rMgr.GetString( "RES_ALL_CUSTOM_SERVICES" ), true ));
		}

		public string GetDisplayName( string a_strAppID )
		{
			string strDisplayName = String.Empty;
			foreach( DictionaryEntry de in Services )
			{
				if( String.Compare( de.Key.ToString(), a_strAppID, true ) == 0 )
				{
					strDisplayName = de.Value.ToString();
					break;
				}
			}        
			return strDisplayName;
		}
        
		public string GetSelectedDisplayName()
		{
			// When nothing is selected, this selects the first item as a side effect and so
			// reports the All entry.
			if( serviceDropdownList.SelectedIndex < 0 )
			{
				serviceDropdownList.SelectedIndex = 0;
			}
			return serviceDropdownList.SelectedItem.Text;
		}

		public string GetSelectedServiceID()
		{
			string strSelectedAppID = String.Empty;
            
			if( !AllServicesSelected() )
			{
				string strSelectedDisplayName = GetSelectedDisplayName();
				foreach( DictionaryEntry de in Services )
				{
					// Two services with the same display name both resolve to the first one's ID,
					// and when nothing matches the result stays an empty string.
					if( 0 == String.Compare( strSelectedDisplayName, de.Value.ToString(), true ) )
					{
						strSelectedAppID = de.Key.ToString();
						break;
					}
				}
			}
			return strSelectedAppID;
		}
        
		public string[] GetSelectedServiceIDs()
		{
			// Example: with services a1 and b2, selecting All returns [a1, b2] and selecting b2's
			// name returns [b2]. With no services configured, selecting All returns an empty
			// array.
			string[] strAppIDs = new string[1];
            
			if( AllServicesSelected() )
			{
				ArrayList arrAppIDs = new ArrayList();                
				foreach( DictionaryEntry de in Services )
				{
					arrAppIDs.Add( de.Key.ToString() );
				}

				strAppIDs = new string[ arrAppIDs.Count ];
				arrAppIDs.CopyTo( strAppIDs, 0 );
			}
			else
			{
				strAppIDs[0] = GetSelectedServiceID();
			}

			return strAppIDs;
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Binding only on the first request keeps the user's selection and the ViewState
			// dictionary across postbacks.
			if( ! this.IsPostBack )
			{
				BindData();
			}         
		}

		public void SelectDefault()
		{
			serviceDropdownList.SelectedIndex = 0;
		}

		public void Select( string a_strServiceName )
		{
			serviceDropdownList.SelectedIndex = 0;
			// When no item text matches, the first item stays selected, and any exception is
			// swallowed with that selection in place.
			try
			{
				for( int i = 0; i < serviceDropdownList.Items.Count; i++ )
				{
					if( 0 == String.Compare( a_strServiceName, serviceDropdownList.Items[i].Text, true ) )
					{
						serviceDropdownList.SelectedIndex = i;
						break;                    
					}
				}
			}
			catch{}
		}       
	}
}
