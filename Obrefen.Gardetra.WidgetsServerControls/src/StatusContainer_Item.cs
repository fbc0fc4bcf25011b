/*
 * Renders one status message as a table row inside a StatusContainer, with an icon cell whose
 * class depends on Type and a text cell. Render checks that the parent is a StatusContainer and
 * then dispatches on Type to one of four row writers. These writers differ only in the icon class
 * and in the optional HTML comment marker. The item cannot hold child controls, so only Text is
 * shown.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Obrefen.Gardetra.WidgetsServerControls
{
	[ToolboxData("<{0}:StatusContainer_Item runat=server></{0}:StatusContainer_Item>")]
	[ParseChildren(false)]
	[DefaultProperty("Text")]
	[Designer(typeof(StatusContainer_ItemDesigner))]

	public class StatusContainer_Item : WidgetWithSkin_Text
	{
		public StatusContainer_Item()
		{
			// Both the parameterless and the text-only constructor start as Error, which is also
			// the getter's fallback.
			Type = ItemType.Error;
		}

		public StatusContainer_Item(string text)
		{
			Type	= ItemType.Error;
			Text	= text;
		}

		public StatusContainer_Item(ItemType type, string text)
		{
			Type	= type;
			Text	= text;
		}
		
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)
		]
		private string ToolTip
		{
			get
			{
				return null;
			}

			set
			{
			}
		}

		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)
		]
		private bool LocalizeToolTip
		{
			get
			{
				return true;
			}
			set
			{
			}
		}

		[
		Description("Type of Item. {Error, Warning, Success, Information}"),
		Category("Appearance"),
		Bindable(true),
		DefaultValue(ItemType.Error)
		]
		public virtual ItemType Type
		{
			get
			{
				object obj = ViewState["Type"];
				return ((obj == null) ? ItemType.Error : (ItemType)obj);
			}

			set
			{
				ViewState["Type"] = value;
			}
		}

		/// <summary>
		/// EmptyControlCollection makes the item reject child controls, so adding a child throws
		/// instead of nesting content inside the row.
		/// </summary>
		protected override System.Web.UI.ControlCollection CreateControlCollection()
		{
			return new EmptyControlCollection(this);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			if( !this.Visible ) return;
				
			CheckParentsAndChildren();

			// A Type value outside the four named cases, such as a cast integer, falls to default
			// and renders as an error row.
			switch( Type )
			{
				case ItemType.Error :
					RenderErrorItem( writer );
					break;

				case ItemType.Warning :
					RenderWarningItem( writer );
					break;

				case ItemType.Success :
					RenderSuccessItem( writer );
					break;

				case ItemType.Information :
					RenderInformationItem( writer );
					break;

				default :
					RenderErrorItem( writer );
					break;
			}
		}

		private void CheckParentsAndChildren()
		{
			// Checked on every render, because a bare tr only fits inside the inner table that
			// StatusContainer writes around its children.
			if( !( Parent is StatusContainer ) )
				throw new System.ApplicationException( "StatusContainer_Item (" + ClientID + ") must have StatusContainer parent. Currently has " + Parent.GetType() + " (" + Parent.ClientID + ")." );
		}

		private void RenderErrorItem( HtmlTextWriter writer )
		{
			if( WidgetWithSkin.HtmlComments )
				writer.Write(@"
				<!-- Error -->
");			
			// The icon comes from the GHeadStatusErr class on the cell, and the 14x14 spacer only
			// gives the cell its size.
			writer.Write(@"
				<tr valign=""top"">
					<td class=""GHeadStatusErr"" width=""12px""><img alt="""" src=""" + Internal_CommonImagePath + @"spacer.gif"" width=""14px"" height=""14px""/></td>
					<td class=""GHeadStatus"">");
			RenderText(writer);
			writer.Write(@"</td>
				</tr>
");
		}

		private void RenderWarningItem( HtmlTextWriter writer )
		{
			if( WidgetWithSkin.HtmlComments )
				writer.Write(@"
				<!-- Warning -->
");
			// Same row as the error form, with the GHeadStatusWarn icon class.
			writer.Write(@"
				<tr valign=""top"">
					<td class=""GHeadStatusWarn"" width=""12px""><img alt="""" src=""" + Internal_CommonImagePath + @"spacer.gif"" width=""14px"" height=""14px""/></td>
					<td class=""GHeadStatus"">");
			RenderText(writer);
			writer.Write(@"</td>
				</tr>
");
		}

		private void RenderSuccessItem( HtmlTextWriter writer )
		{
			if( WidgetWithSkin.HtmlComments )
				writer.Write(@"
				<!-- Success -->
");			
			// Same row again, with the GHeadStatusOkay icon class for success.
			writer.Write(@"
				<tr valign=""top"">
					<td class=""GHeadStatusOkay"" width=""12px""><img alt="""" src=""" + Internal_CommonImagePath + @"spacer.gif"" width=""14px"" height=""14px""/></td>
					<td class=""GHeadStatus"">");
			RenderText(writer);
			writer.Write(@"</td>
				</tr>
");
		}

		private void RenderInformationItem( HtmlTextWriter writer )
		{
			if( WidgetWithSkin.HtmlComments )
				writer.Write(@"
				<!-- Information -->
");
			// Same row again, with the GHeadStatusInfo icon class.
			writer.Write(@"
				<tr valign=""top"">
					<td class=""GHeadStatusInfo"" width=""12px""><img alt="""" src=""" + Internal_CommonImagePath + @"spacer.gif"" width=""14px"" height=""14px""/></td>
					<td class=""GHeadStatus"">");
			RenderText(writer);
			writer.Write(@"</td>
				</tr>
");
		}
	}
}
