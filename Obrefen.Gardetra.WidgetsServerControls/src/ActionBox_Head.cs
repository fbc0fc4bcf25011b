/*
 * Renders the clickable title bar of an ActionBox as a one-row table that holds a triangle image,
 * showing whether the box is open, and a cell with the title text. Render checks that the parent
 * is an ActionBox before RenderBox runs. RenderBox and RenderTriangle then cast Parent to
 * ActionBox and read its Internal_PanelRendering and Internal_CurrentlyMaximized values to build
 * element ids and to pick the image. The click and mouse handlers call ActionBox.Act with the
 * parent's ClientID, so the client script acts on the whole box rather than on the title.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Obrefen.Gardetra.WidgetsServerControls
{
	/// <summary>
	/// Action Box Head.
	/// </summary>

	[ 
		DefaultProperty("Text"), 
		ToolboxData("<{0}:ActionBox_Head runat=server></{0}:ActionBox_Head>") ,
		Designer(typeof(Obrefen.Gardetra.WidgetsServerControls.ActionBox_HeadDesigner))
	]
	[ ParseChildren(false) ]
	public class ActionBox_Head : WidgetWithSkin_Text
	{
		/// <summary>Gets or sets the width of the panel render. XHTML valid attribute: width.</summary>
		/// <value>The width of the panel rendered. The default is Unit.Empty, which is rendered as 100%.</value>
		[
			Bindable(true), 
			Category("Appearance"), 
			DefaultValue(""),
			Description("Width of Action Box Panel.")
		]
		public virtual Unit Width 
		{
			get { 
				object o = ViewState["Width"]; 
				// The width is kept in its string form and parsed back into a Unit on each read;
				// with nothing stored, RenderWidth writes no width attribute.
				return  ( o == null) ? Unit.Empty : new Unit((string)o);
			}
			set { ViewState["Width"] = value.ToString(); }
		}
		
		#region()
		//.....................................................................
		/*
		 * <para>Restrict the user from adding children to the Text control.</para>
		 */
		protected override System.Web.UI.ControlCollection CreateControlCollection ()
		{
			return new EmptyControlCollection (this);
		}
		#endregion()

		#region( RenderXXX )
		/*
		 * <para>Render.</para>
		 */
		protected override void Render (HtmlTextWriter writer)
		{
			if( ! Visible ) return;

			#region( Assertions )
			// This check has to run before RenderBox, because RenderBox casts Parent to ActionBox
			// and that cast would otherwise fail with an InvalidCastException.
			CheckParentsAndChildren();
			#endregion( Assertions )

			if(ActionBox.HtmlComments) writer.Write("\r\n\t\t<!-- Title Start -->\r\n");
			RenderBox(writer);
			if(ActionBox.HtmlComments) writer.Write("\r\n\t\t<!-- Title End -->\r\n");
		}
		
		//.....................................................................
		/*
		 * <para>Validates the Parent and Children.</para>
		 */
		private		void			CheckParentsAndChildren()
		{
			#region( Check Parent )
			if ( ! (this.Parent is ActionBox) )
			{
				string s = "ActionBox_Head (" + ClientID + 
								") must have ActionBox parent. Currently has " +
								(Parent.GetType()) + " (" + Parent.ClientID + ").";
				throw new ApplicationException(s);
			}
			#endregion( Check Parent )
		}

		//.....................................................................
		//
		private		void			RenderWidth(HtmlTextWriter writer)
		{
			if(!Width.IsEmpty)
			{
				writer.Write(" width=\"" + Width + "\"");			
			}
		}

		private		void			RenderTriangle(HtmlTextWriter writer)
		{
			// Both branches build the same id, the parent's ClientID plus "_triangle" plus the
			// parent's Internal_PanelRendering, and differ only in choosing the open or the closed
			// image.
			if(((ActionBox)this.Parent).Internal_CurrentlyMaximized)
				writer.Write("<img alt=\"\" id=\"" + Parent.ClientID + "_triangle" + ((ActionBox)this.Parent).Internal_PanelRendering + "\" src=\"" + Internal_ImagePath + "BoundBox_Tr_Open.gif\" width=\"14px\" height=\"11px\" border=\"0\"/>");
			else
				writer.Write("<img alt=\"\" id=\"" + Parent.ClientID + "_triangle" + ((ActionBox)this.Parent).Internal_PanelRendering + "\" src=\"" + Internal_ImagePath + "BoundBox_Tr_Closed.gif\" width=\"14px\" height=\"11px\" border=\"0\"/>");
		}

		private		void			RenderBox(HtmlTextWriter writer)
		{
			// Must have a table because od 'Text' heigh box is 12px - we need 14px
			writer.Write("\r\n\t\t<table\tonclick=\"ActionBox.Act('" + Parent.ClientID + "','toggle',null," + DynamicResizing.ArgumentIdOfScrollableParent(this) + ")\"\r\n"
							+ "\t\t\t\tonmouseover=\"ActionBox.Act('" + Parent.ClientID + "','over" + ((ActionBox)this.Parent).Internal_PanelRendering + "',");		
			RenderTooltip (writer);
			writer.Write( ")\"\r\n\t\t\t\tonmouseout=\"ActionBox.Act('" + Parent.ClientID + "','out')\"\r\n"
							+ "\t\t\t\tclass=\"BndBoxCollTitle\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\"");
			RenderWidth(writer);
			writer.Write(">\r\n\t\t<tr>\r\n\t\t\t<td width=\"14px\">");
			RenderTriangle(writer);
			writer.Write("</td>");
			// The id of the text cell follows the triangle's pattern but uses "_head", and nowrap
			// keeps the title on one line.
			writer.Write("\r\n\t\t\t<td nowrap id=\"" + Parent.ClientID + "_head" + ((ActionBox)this.Parent).Internal_PanelRendering + "\">");
			RenderText(writer);
			writer.Write("</td>\r\n\t\t</tr>\r\n\t\t</table>\r\n");
		}
		#endregion( RenderXXX )
	}
}
