/*
 * Renders a framed status bar, with a heading taken from Text on the left and one row per visible
 * StatusContainer_Item beside it. Render first validates the children and counts the visible
 * items. It then uses that count to choose between writing nothing, a fixed frame for one to three
 * items, or the same frame wrapped in a scrolling block for four or more. Each item writes its own
 * table row, and the container supplies the inner table those rows are rendered into. Output goes
 * through a CompressionWriter.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.ComponentModel.Design;


namespace Obrefen.Gardetra.WidgetsServerControls
{
	[ToolboxData("<{0}:StatusContainer runat=server></{0}:StatusContainer>")]
	[ParseChildren( false )]
	[DefaultProperty("Text")]
	[Designer(typeof(StatusContainerDesigner))]
	public class StatusContainer : WidgetWithSkin_Text
	{
		/// <summary>
		/// Count of visible StatusContainer_Item children, filled in by CheckParentsAndChildren
		/// during Render and read by the branch that picks the layout.
		/// </summary>
		int	noItems=0;

		public StatusContainer()
		{
		}

		[
		Description("Text describing Status Bar."),
		Category("Appearance"),
		Bindable(true),
		DefaultValue("STATUS")
		]
		public override String Text
		{
			get
			{
				// A null slot means Text was never set, so the heading shows STATUS. An explicitly
				// set empty string is kept as it is.
				String s = (String)ViewState["Text"];
				return ((s == null) ? "STATUS" : s);
			}

			set
			{
				ViewState["Text"] = value;
			}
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

		protected override void Render(HtmlTextWriter expandedwriter)
		{
			if( !this.Visible ) return;
			
			// An incoming CompressionWriter is used directly, and any other writer is wrapped in a
			// new one.
			CompressionWriter writer = 
				expandedwriter is CompressionWriter ?
				(CompressionWriter)expandedwriter :
				new CompressionWriter(expandedwriter);

			// Must run before the branch below because it is what fills noItems.
			CheckParentsAndChildren();

			if( WidgetWithSkin.HtmlComments )
				writer.Write(@"

<!-- Status Container Start :  " + ClientID + @"
	 ====================== -->");

			// With zero items nothing is written except the optional start and end comments. For
			// example, two items use the plain frame and five use the scrollable one.
			if( noItems > 0 )
				if( noItems <= 3 )
					RenderStatusContainer(writer);
				else
					RenderScrollableStatusContainer(writer);

			if( WidgetWithSkin.HtmlComments )
				writer.Write(@"
<!-- Status Container End :	 " + ClientID + @"
	 ==================== -->
");
		}
	
		private void CheckParentsAndChildren()
		{
			// LiteralControl is allowed because whitespace and text between item tags are parsed
			// into literal children. Controls whose ClientID is null are skipped for both the type
			// check and the count, and hidden items pass the check but are not counted.
			if( HasControls() )
			{
				int noControls = Controls.Count;
				for( int i=0; i<noControls; i++)
					if( Controls[i].ClientID != null )
					{
						if( !( Controls[i] is StatusContainer_Item ) &&
							!( Controls[i] is LiteralControl ) )
							throw new System.ApplicationException( "StatusContainer (" + ClientID + ") must have StatusContainer_Item as child. Currently has " + Controls[i].GetType() + " (" + Controls[i].ClientID + ")." );

						if( Controls[i] is StatusContainer_Item && Controls[i].Visible )
							noItems++;
					
					}
			}
		}

		private void RenderStatusContainer(HtmlTextWriter writer)
		{
			// Builds a three-by-three table whose outer ring of cells carries the GHeadStatus
			// corner and edge classes around sized spacer images. The middle cell holds a 90px
			// heading column and the table that receives the item rows.
			writer.Write(@"
	<table width=""100%""  border=""0"" cellpadding=""0"" cellspacing=""0"" class=""GHeadStatusBg"">
	<tr>
		<td class=""GHeadStatusTL"" width=""15px""><img alt="""" src=""" + Internal_CommonImagePath + @"spacer.gif"" width=""15px"" height=""8px""/></td>
		<td class=""GHeadStatusTC""><img alt="""" src=""" + Internal_CommonImagePath + @"spacer.gif"" width=""8px"" height=""8px""/></td>
		<td class=""GHeadStatusTR"" width=""15px""><img alt="""" src=""" + Internal_CommonImagePath + @"spacer.gif"" width=""15px"" height=""8px""/></td>
	</tr>
	<tr>
		<td class=""GHeadStatusML""><img alt="""" src=""" + Internal_CommonImagePath + @"spacer.gif"" width=""15px"" height=""6px""/></td>
		<td class=""GHeadStatusMC"">

		<table border=""0"" cellspacing=""0"" cellpadding=""0"" width=""100%"">
		<tr>
			<td width=""90px"" valign=""top"" nowrap>
			<span class=""GHeadStatusHead"">");
			
			RenderText(writer);
			
			writer.Write(@"</span>
			</td>
			<td>

				<table border=""0"" cellspacing=""0"" cellpadding=""0"">
");
			// Each StatusContainer_Item writes a tr, which is why the children render directly
			// inside this table element.
			RenderChildren(writer);		
			
			writer.Write(@"
				</table>

			</td>
		</tr>
		</table>

		</td>
		<td class=""GHeadStatusMR""><img alt="""" src=""" + Internal_CommonImagePath + @"spacer.gif"" width=""15px"" height=""6px""/></td>
	</tr>
	<tr>
		<td class=""GHeadStatusBL""><img alt="""" src=""" + Internal_CommonImagePath + @"spacer.gif"" width=""15px"" height=""13px""/></td>
		<td class=""GHeadStatusBC""><img alt="""" src=""" + Internal_CommonImagePath + @"spacer.gif"" width=""8px"" height=""13px""/></td>
		<td class=""GHeadStatusBR""><img alt="""" src=""" + Internal_CommonImagePath + @"spacer.gif"" width=""15px"" height=""13px""/></td>
	</tr>
	</table>
");
		}

		
		/// <summary>
		/// Same markup as RenderStatusContainer except that the middle cell's content sits in a div
		/// 43px high with overflow:auto, so rows beyond that height scroll instead of enlarging the
		/// bar.
		/// </summary>
		private void RenderScrollableStatusContainer(HtmlTextWriter writer)
		{
			writer.Write(@"
	<table width=""100%""  border=""0"" cellpadding=""0"" cellspacing=""0"" class=""GHeadStatusBg"">
	<tr>
		<td class=""GHeadStatusTL"" width=""15px""><img alt="""" src=""" + Internal_CommonImagePath + @"spacer.gif"" width=""15px"" height=""8px""/></td>
		<td class=""GHeadStatusTC""><img alt="""" src=""" + Internal_CommonImagePath + @"spacer.gif"" width=""8px"" height=""8px""/></td>
		<td class=""GHeadStatusTR"" width=""15px""><img alt="""" src=""" + Internal_CommonImagePath + @"spacer.gif"" width=""15px"" height=""8px""/></td>
	</tr>
	<tr>
		<td class=""GHeadStatusML""><img alt="""" src=""" + Internal_CommonImagePath + @"spacer.gif"" width=""15px"" height=""6px""/></td>
		<td class=""GHeadStatusMC"">

		<div style=""position:relative; overflow:auto; height:43px;"">

		<table border=""0"" cellspacing=""0"" cellpadding=""0"" width=""100%"">
		<tr>
			<td width=""90px"" valign=""top"" nowrap>
			<span class=""GHeadStatusHead"">");
			
			RenderText(writer);
			
			writer.Write(@"</span>
			</td>
			<td>

				<table border=""0"" cellspacing=""0"" cellpadding=""0"">
");
			RenderChildren(writer);		
			
			writer.Write(@"
				</table>

			</td>
		</tr>
		</table>

		</div>

		</td>
		<td class=""GHeadStatusMR""><img alt="""" src=""" + Internal_CommonImagePath + @"spacer.gif"" width=""15px"" height=""6px""/></td>
	</tr>
	<tr>
		<td class=""GHeadStatusBL""><img alt="""" src=""" + Internal_CommonImagePath + @"spacer.gif"" width=""15px"" height=""13px""/></td>
		<td class=""GHeadStatusBC""><img alt="""" src=""" + Internal_CommonImagePath + @"spacer.gif"" width=""8px"" height=""13px""/></td>
		<td class=""GHeadStatusBR""><img alt="""" src=""" + Internal_CommonImagePath + @"spacer.gif"" width=""15px"" height=""13px""/></td>
	</tr>
	</table>
");
		}
	}
}
