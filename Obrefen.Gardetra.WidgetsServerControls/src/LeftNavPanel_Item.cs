/*
 * A selectable left-navigation entry that renders either as a single row or, when it holds
 * LeftNavPanel_SubItem children, as a toggle row followed by a hidden block of those children. It
 * expects a fixed tree: its parent is a LeftNavPanel_Body and that body's parent is a
 * LeftNavPanel. From those two ancestors it reads the selection, cookie id, box type and last-item
 * id. The JavaScript_ methods build client call strings for LeftNavPanel.Set and
 * LeftNavPanel.Text, and each returns an empty string while the item is not visible. Render checks
 * the tree first, and that check is also what picks the layout.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using System.Web.UI.Design;
using System.Design;

namespace Obrefen.Gardetra.WidgetsServerControls
{
	[DefaultProperty("Text")]
	[Designer(typeof(LeftNavPanel_ItemDesigner))]
	[ParseChildren(false)]
	[ToolboxData("<{0}:LeftNavPanel_Item runat=server></{0}:LeftNavPanel_Item>")]
	public class LeftNavPanel_Item : WidgetWithSkin_TextButtonSelectable, IWidgetSelectByJavaScript,IWidgetEnableByJavaScript, IWidgetTextChangeByJavaScript, IWidgetHideByJavaScript
	{
		#region Constructors

		public LeftNavPanel_Item(){}

		public LeftNavPanel_Item(string text)
		{
			this.Text = text;
		}

		/// <summary>
		/// Setting Action to URL makes a click navigate to navigateUrl; the one-argument
		/// constructor leaves Action at its default.
		/// </summary>
		public LeftNavPanel_Item(string text, string navigateUrl)
		{
			this.Text = text;
			this.Action = ButtonAction.URL;
			this.NavigateUrl = navigateUrl;
		}

		public LeftNavPanel_Item(string text, string navigateUrl, string target)
		{
			this.Text		 = text;
			this.Action		 = ButtonAction.URL;
			this.NavigateUrl = navigateUrl;
			this.Target		 = target;
		}

		#endregion
	
		#region Public Properties

		[Category("Appearance")]
		[DescriptionAttribute("Allows the text to wrap.")]
		[Bindable(true)]
		[DefaultValue(false)]
		public virtual bool Wrap
		{
			get
			{
				object o = ViewState["Wrap"];
				// An unset ViewState entry reads as false, matching DefaultValue(false).
				return (o != null) && (bool)o;
			}
		
			set
			{
				ViewState["Wrap"] = value;
			}
		}
		
		[Category("Behavior")]
		[DescriptionAttribute("Selected or Not. {true, false}.")]
		[Bindable(true)]
		[DefaultValue(false)]
		public override bool Selected
		{
			// Selection is held on the grandparent panel as one ClientID, so at most one item per
			// panel reads as selected. Reading it requires the item to already sit inside a
			// LeftNavPanel_Body within a LeftNavPanel.
			get {return ((LeftNavPanel) Parent.Parent).SelectedItemId == this.ClientID;}
			set
			{
				// Before the item is attached to the tree, the value is parked in
				// Internal_SelectedInHtml. Once attached, only true is forwarded, so assigning
				// false changes nothing on the panel.
				if(Parent == null || Parent.Parent == null)
					Internal_SelectedInHtml = value;
				else
				{ if(value)    ((LeftNavPanel) Parent.Parent).SelectedItemId = this.ClientID; }				
			}
		}

		/// <summary>
		/// Being a plain field rather than a ViewState entry, it is not carried across postbacks by
		/// ViewState.
		/// </summary>
		public bool Internal_SelectedInHtml = false;
		
		[Category("Behavior")]
		[DescriptionAttribute("Hidden or Shown on Page. {false, true}.")]
		[Bindable(true)]
		[DefaultValue(false)]
		public virtual bool Hidden
		{ get { object o=ViewState["Hidden"]; return o!=null && (bool) o;} set { ViewState["Hidden"]=value; } }

		#endregion 

		#region JavaScript Client Callers
		
		/// <summary>
		/// Produces, for example,
		/// LeftNavPanel.Set('panelId',cookie,'itemId',null,null,'selectedId','clicked',scroll);
		/// with the panel's current selected id. The cookie and scroll arguments are written
		/// unquoted, exactly as their helpers return them.
		/// </summary>
		public virtual string JavaScript_setClicked()
		{
			if(this.Visible == false) return "";
			else return 	"LeftNavPanel.Set('"	+	
							this.Parent.Parent.ClientID					+ 	"',"	+
							((LeftNavPanel) Parent.Parent).Internal_CookieID(this.ClientID)+ ",'"	+
							this.ClientID								+	"',null,null,'"	+
							((LeftNavPanel) Parent.Parent).Internal_SelectedItemID			+	"','clicked',"	+
							DynamicResizing.ArgumentIdOfScrollableParent(this) + ");";
		}
		
		/// <summary>
		/// Same call as JavaScript_setClicked, with 'selected' in place of 'clicked'.
		/// </summary>
		public virtual string JavaScript_setSelected()
		{
			if(this.Visible == false) return "";
			else return 	"LeftNavPanel.Set('"	+	
							this.Parent.Parent.ClientID					+ 	"',"	+
							((LeftNavPanel) Parent.Parent).Internal_CookieID(this.ClientID)+ ",'"	+
							this.ClientID								+	"',null,null,'"	+
							((LeftNavPanel) Parent.Parent).Internal_SelectedItemID			+	"','selected',"	+
							DynamicResizing.ArgumentIdOfScrollableParent(this) + ");";
		}
		
		/// <summary>
		/// Unlike JavaScript_setDisabled, passes null for both the cookie id and the selected id.
		/// </summary>
		public virtual string JavaScript_setEnabled()
		{
			if(this.Visible == false) return "";
			else return 	"LeftNavPanel.Set('"	+	
							this.Parent.Parent.ClientID					+ 	"',null,'"	+
							this.ClientID								+	"',null,null,null,'enable',"	+
							DynamicResizing.ArgumentIdOfScrollableParent(this) + ");";
		}
		
		public virtual string JavaScript_setDisabled()
		{
			if(this.Visible == false) return "";
			else return 	"LeftNavPanel.Set('"	+	
							this.Parent.Parent.ClientID					+ 	"',"	+
							((LeftNavPanel) Parent.Parent).Internal_CookieID(this.ClientID)+ ",'"	+
							this.ClientID								+	"',null,null,null,'disable',"	+
							DynamicResizing.ArgumentIdOfScrollableParent(this) + ");";
		}
		
		public virtual string JavaScript_setHide()
		{
			if(this.Visible == false) return "";
			else return 	"LeftNavPanel.Set('"	+
							this.Parent.Parent.ClientID					+ 	"',null,'"	+
							this.ClientID								+	"',null,null,null,'hide',"	+
							DynamicResizing.ArgumentIdOfScrollableParent(this) + ");";
		}
		
		public virtual string JavaScript_setShow()
		{
			if(this.Visible == false) return "";
			else return 	"LeftNavPanel.Set('"	+
							this.Parent.Parent.ClientID					+ 	"',null,'"	+
							this.ClientID								+	"',null,null,null,'show',"	+
							DynamicResizing.ArgumentIdOfScrollableParent(this) + ");";
		}
		
		///////////////////////
		// Text Change JavaScript...
		///////////////////////

		public virtual string JavaScript_setText(string s)
		{
			if(this.Visible == false) return "";
			else
			{
				// The translated text is JavaScript-string-encoded so quotes or backslashes in it
				// cannot end the single-quoted literal it is placed in.
				string innerHTML = HttpUtility.JavaScriptStringEncode(TranslateText.getTranslation(this,s));
				return "LeftNavPanel.Text('"	+				
					 this.ClientID+"','" + innerHTML + "');";
			}
		}
		
		public virtual string JavaScript_setTextFromJavascriptVariable(string varName)
		{
			// varName is inserted as-is, so it must be a JavaScript expression that is valid where
			// the call runs.
			if(this.Visible == false) return "";
			else return "LeftNavPanel.Text('"+this.ClientID+"'," + varName + ");";
		}
		
		#endregion

		#region Overrides

		protected override void Render (HtmlTextWriter writer)
		{
			if (!this.Visible)							return;
			// Must run before the branch below, because it is the only place hasSubItems is set.
			CheckParentsAndChildren();
			if (hasSubItems) 	RenderItemWithSubItems(writer);
			else 				RenderItem(writer);
		}
		
		#endregion

		/// <summary>
		/// Only ever set to true, by CheckParentsAndChildren; nothing resets it to false.
		/// </summary>
		private bool hasSubItems = false;
		
		private void CheckParentsAndChildren()
		{
			// In design mode the checks are skipped, so hasSubItems stays false and the item
			// renders as a plain entry.
			if(InDesignMode) return; 
			if(!(Parent is LeftNavPanel_Body)) throw new System.ApplicationException("LeftNavPanel_Item (" + this.ClientID + ") must have LeftNavPanel_Body parent. Currently has " + Parent.GetType() + " (" + Parent.ClientID + ").");
			if(HasControls())
			{	
				int n = this.Controls.Count;
				for(int i = 0; i < n; i++)
				{
					if(this.Controls[i].ClientID != null)
					{
						// LiteralControl is allowed because ParseChildren(false) turns the markup
						// and whitespace between child tags into literal controls.
						if(!(Controls[i] is LeftNavPanel_SubItem) && !(Controls[i] is LiteralControl))
							throw new System.ApplicationException("LeftNavPanel_Item (" + this.ClientID + ") must have LeftNavPanel_SubItem child. Currently has " + Controls[i].GetType() + " (" + Controls[i].ClientID + ").");
						
						if(Controls[i] is LeftNavPanel_SubItem) hasSubItems=true;
					}	
				}
			}
		}

		private void RenderItem(HtmlTextWriter writer)
		{
			// Expanded rendering writes the table rows directly. Otherwise a script tag calls
			// Render.LeftNavItem to build the item on the client.
			if (Internal_ExpandRendering)
			{
				writer.Write(@"
			<tr onclick=""");
				RenderActionWithClickSelect(writer, this.JavaScript_setClicked());
				writer.Write("\"\r\n\t\t\t\tonkeypress=\"Clicking.Key(event,id)\"\r\n\t\t\t\toncontextmenu=\"LeftNavPanel.Act(null,'"); writer.Write(ClientID);writer.Write("','context');return false;\"");
				writer.Write("\r\n\t\t\t\tid=\"");
				writer.Write(this.ClientID);
				writer.Write(@""" class=""LocalNavMajorNode"">
				<td width=""12px""><img alt="""" src=""");
				writer.Write(Internal_CommonImagePath);
				writer.Write(@"spacer.gif"" width=""12px"" height=""18px""/></td>
				<td id=""");
				writer.Write(this.ClientID);
				writer.Write(@"_TXT"" class=""LeftNavEnabled""");
				if(!Wrap) writer.Write(@" nowrap");
				writer.Write(@"><a href=""#gardetra""");
				RenderTooltipTitle(writer);
				writer.Write(@" onmouseover=""return true;"">");
				RenderText(writer);
				writer.Write(@"</a></td>
			</tr>
");
				// A separator row with id suffix _SEP follows every item except the body's last
				// one; in this branch the box type is not checked.
				if(ClientID != ((LeftNavPanel_Body) Parent).Internal_LastItemID) 
				{
					writer.Write("\r\n			<tr id=\"");writer.Write(ClientID);
					writer.Write("_SEP"); writer.Write("\"><td colspan=\"2\"><img alt=\"\" src=\"");
					writer.Write(Internal_ImagePath);
					writer.Write("BoundBox_Seperator.gif\" width=\"100%\" height=\"1px\" style=\"cursor:pointer;\"/></td></tr>\r\n");
				}
			}
			
			/////////////////////////////////
			// Non-Expanded Render...
			/////////////////////////////////		
			
			else if(ClientID != ((LeftNavPanel_Body) Parent).Internal_LastItemID 
						&& ((LeftNavPanel)Parent.Parent).BoxType != BoxSurroundType.UnderlineOnly 
						&& ((LeftNavPanel)Parent.Parent).BoxType != BoxSurroundType.NoBox) 
			{
				// Differs from the next branch only in the second argument. True is passed when
				// the item is not last and the panel's BoxType is neither UnderlineOnly nor NoBox.
				writer.Write("<script type=\"text/javascript\">Render.LeftNavItem('");
				// The rendered text lands inside a single-quoted literal, and Wrap is lower-cased
				// so it becomes a JavaScript true or false.
				RenderText(writer);writer.Write("',true,");writer.Write(Wrap.ToString().ToLower());
				writer.Write(",\"");RenderActionWithClickSelect(writer, this.JavaScript_setClicked());
				writer.Write("\",'");;writer.Write(ClientID);
				writer.Write("',");RenderTooltip(writer,'"', true, false);writer.Write(");</script>");
			}
			else
			{
				writer.Write("<script type=\"text/javascript\">Render.LeftNavItem('");
				RenderText(writer);writer.Write("',false,");
				writer.Write(Wrap.ToString().ToLower());writer.Write(",\"");
				RenderActionWithClickSelect(writer, this.JavaScript_setClicked());
				writer.Write("\",'");writer.Write(ClientID);
				writer.Write("',");RenderTooltip(writer,'"', true, false);writer.Write(");</script>");
			}
		}
		
		/// <summary>
		/// Ignores Internal_ExpandRendering and always writes rows directly. The header row toggles
		/// via LeftNavPanel.Act with 'toggle' and has a toggle image (_T) and a text cell (_TXT).
		/// The body row (_B) starts hidden with display:none and holds the children in a nested
		/// table.
		/// </summary>
		private void RenderItemWithSubItems(HtmlTextWriter writer)
		{
			writer.Write(@"
			<tr onclick=""LeftNavPanel.Act("); writer.Write(((LeftNavPanel) Parent.Parent).Internal_CookieID(this.ClientID));
			writer.Write(",'");
			writer.Write(ClientID);writer.Write("','toggle',");writer.Write(DynamicResizing.ArgumentIdOfScrollableParent(this));writer.Write(")\"\r\n\t\t\t\tonkeypress=\"Clicking.Key(event,id)\"\r\n\t\t\t\toncontextmenu=\"LeftNavPanel.Act(null,'"); writer.Write(ClientID);writer.Write("','context');return false;\"");
			writer.Write("\r\n\t\t\t\tid=\"");writer.Write(this.ClientID);
			writer.Write(@""" class=""LocalNavMajorNode"">
				<td width=""12px""><img alt="""" id=""");writer.Write(this.ClientID);writer.Write(@"_T"" src=""");writer.Write(Internal_ImagePath);writer.Write(@"BoundNavBox_TrClosed.gif"" width=""12px"" height=""18px""/></td>
				<td id=""");writer.Write(this.ClientID);writer.Write(@"_TXT"" class=""LeftNavEnabled""");
			if(!Wrap) writer.Write(@" nowrap");
			writer.Write(@"><a href=""#gardetra""");RenderTooltipTitle(writer);
			writer.Write(@" onmouseover=""return true;"">");RenderText(writer);writer.Write(@"</a></td>
			</tr>

			<tr id=""");writer.Write(this.ClientID);
			writer.Write(@"_B"" style=""display:none;"">
				<td width=""12px""><img alt="""" src=""");writer.Write(Internal_CommonImagePath);
			writer.Write(@"spacer.gif"" width=""12px"" height=""18px""/></td>
				<td>

					<table border=""0"" cellpadding=""0"" cellspacing=""0"">
");
			// Renders every child, so literal controls between sub items are written too.
			RenderChildren(writer);
			writer.Write(@"
					</table>

				</td>
			</tr>
");
			// Unlike the expanded single-row layout, the separator here is also suppressed when
			// BoxType is UnderlineOnly or NoBox.
			if(ClientID != ((LeftNavPanel_Body) Parent).Internal_LastItemID 
						&& ((LeftNavPanel) Parent.Parent).BoxType != BoxSurroundType.UnderlineOnly 
						&& ((LeftNavPanel) Parent.Parent).BoxType != BoxSurroundType.NoBox) 
			{
			writer.Write(@"
			<tr id=""");writer.Write(this.ClientID);
			writer.Write("_SEP"); writer.Write("\"><td colspan=\"2\"><img alt=\"\" src=\"");
			writer.Write(Internal_ImagePath);
			writer.Write("BoundBox_Seperator.gif\" width=\"100%\" height=\"1px\"/></td></tr>\r\n");
			}
		}
	}
}
