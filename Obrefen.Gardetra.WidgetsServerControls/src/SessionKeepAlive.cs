using System.ComponentModel;

using System.Diagnostics.CodeAnalysis;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.SessionState;


namespace Obrefen.Gardetra.WidgetsServerControls
{
	/// <summary>
	/// Registers a client startup script that keeps the session alive by periodic activity.
	/// </summary>
	[ToolboxData("<{0}:SessionKeepAlive runat=server></{0}:SessionKeepAlive>")]
	[ParseChildren(false)]
	[DefaultProperty("Width")]
	public class SessionKeepAlive : WidgetWithSkin
	{
		/// <summary>
		/// The {0} placeholder takes the ClientID.
		/// </summary>
		private const string HTML_START_COMMENT = "\r\n\r\n<!-- SessionKeepAlive :  {0}\r\n\t ================ -->";


		/// <summary>
		/// the number of minutes between refreshes that keep the session alive, or zero for no refresh
		/// </summary>
		[
		Category("Behavior"), 
		Bindable(true),
		DefaultValue(10), 
		Description("The frequency that the non-cached image is fetched to keep the session alive. The default is 10 minutes. Zero means no refresh.")
		]
		public virtual int RefreshIntervalInMinutes
		{
			get 
			{
				object val = ViewState["RefreshIntervalInMinutes"];

				if( val == null)
				{
					// An unset value reads as 10 minutes, which matches DefaultValue(10).
					return 10;
				}

				int result = (int)val;

				// Negative values read as 0, which the Description gives as "no refresh".
				if (result < 0)
				{
					return 0;
				}
				return result;
			}
			
			set 
			{
				ViewState["RefreshIntervalInMinutes"] = value;
			}
		}

		/// <summary>
		/// the number of minutes we should try to maintain active session, or zero for max
		/// 
		/// this should match (though be less than) the session timeout otherwise we will loose.
		/// Normal = 20
		/// </summary>
		[
		Category("Behavior"), 
		Bindable(true),
		DefaultValue(20), 
		Description("The Length of time in minutes until the refresh stops, thus allowing the session to timeout. The default is 20 minutes. Zero means infinite.")
		]
		public virtual int MaxSessionIntervalInMinutes
		{
			get 
			{
				object val = ViewState["MaxSessionIntervalInMinutes"];

				if(val == null)
				{
					// An unset value reads as 20 minutes. This should stay below the session
					// timeout, or the session may expire while the refresh is still running.
					return 20;
				}

				int result = (int)val;
				
				// Negative values read as 0, which the Description gives as "infinite".
				if (result < 0)
				{
					return 0;
				}
				return result;
			}
			
			set 
			{
				ViewState["MaxSessionIntervalInMinutes"] = value;
			}
		}

		/// <summary>
		/// Child controls are not created nor are child controls persisted
		/// </summary>
		protected override ControlCollection CreateControlCollection()
		{
			return new EmptyControlCollection(this);
		}
 
		/// <summary>
		/// Render control to the output parameter specified.
		/// </summary>
		protected override void Render(HtmlTextWriter expandedwriter)
		{
			if (!Visible)
			{
				return;
			}

			// An existing CompressionWriter is reused; any other writer is wrapped in one.
			CompressionWriter writer = expandedwriter is CompressionWriter ? (CompressionWriter)expandedwriter : new CompressionWriter(expandedwriter);

			// Render Client Starting Script Block                
			if (HtmlComments)
			{
				writer.Write(HTML_START_COMMENT, this.ClientID);
			}

			RenderSessionKeepAlive(writer);
		}

		/// <summary>
		/// Nothing visible is written. The script is registered with the Page, so it is only added
		/// when this control renders while Visible.
		/// </summary>
		private void RenderSessionKeepAlive(HtmlTextWriter writer)
		{
			// Register Client Startup Script                
			StringUtils.RegisterStartupScript(Page, "KeepSessionAlive", "<script type=\"text/javascript\">KeepAlive.Start(" + RefreshIntervalInMinutes + "," + MaxSessionIntervalInMinutes + ")</script>");
		}
	}
}
