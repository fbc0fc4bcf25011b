using System;
using System.Web;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace Obrefen.Gardetra.WidgetsServerControls
{
	/// <summary>
	/// Top navigation bar made of TopNavPanel_Item children.
	/// </summary>
	[DefaultProperty("Text"),
	ToolboxData("<{0}:TopNavPanel runat=server></{0}:TopNavPanel>"),
	Designer(typeof(TopNavPanelDesigner)),
	ParseChildren(false)
	] 
	public class TopNavPanel : WidgetWithSkin,IWidgetBottomSpacer,IWidgetDeselectAllByJavaScript, IWidgetReportItemSwitch
	{
		private string      idSelectedLater      =  "";
		private string      idSelectedInHtml     =  "";
		private bool        idSelectedSetByCode  = false;		// true once code has set (or cleared) the selection
		private int         firstItemIndex       = 0;
		private int         lastItemIndex        = 0;
		private HtmlInputHidden _selectedItemTextBox;
		private string      idSelectedInHtmlByChild=  "";

		//==================================================================

		/// <summary>
		/// ID of the   the selected item.
		/// </summary>
		[Category("Behavior"),DefaultValue(""),Bindable(true),
		Description("ID of the Selected Item.")]
		public virtual string SelectedItemId
		{
			get
			{ 
				EnsureChildControls();									// make sure have children controls

				// Lookup order: the value already resolved for this request, then the hidden
				// field's value, then the raw posted form value, then the id set in the .aspx,
				// then a child marked selected. The first non-empty one is cached in
				// idSelectedLater, so later sources are ignored until the setter changes it.
				// Returns "" when none applies.
				if (idSelectedSetByCode || (idSelectedLater!=null && idSelectedLater.Length>0))
				{ /* already have tabSelectedInHtml - done - leave it  */ }
				else if (_selectedItemTextBox.Value!=null && _selectedItemTextBox.Value.Length>0)
				{ /* tab clicked since see this webpage second time and passed back the selected id in the hidden control*/
					idSelectedLater  = _selectedItemTextBox.Value; 
				}
				else
				{ // first time seeing page or no tab clicked since seen.
					string  idselected;
					// At design time there is no request to read.
					if (InDesignMode) idselected ="";							// in design time - always use the init tab
					else idselected = HttpContext.Current.Request.Form.Get(_selectedItemTextBox.Name);							// check if post back of hidden control.
					if (idselected!=null && idselected.Length>0 )
					{ idSelectedLater = idselected; }
					else if( idSelectedInHtml!="") 
					{ idSelectedLater = idSelectedInHtml; }		// else use the html selected
					else if( idSelectedInHtmlByChild!="") 
					{ idSelectedLater = idSelectedInHtmlByChild; }	// no html select - use any selected by children.
				}
				
				return idSelectedLater;				// return the selected tab					
			} 
			set 
			{
				// Page is null while the .aspx attributes are applied. The id is only stored here,
				// unchecked, and the getter uses it as a fallback.
				if (Page==null) { idSelectedInHtml = value;return;}   // initial set that occurs from .aspx page - moreorless do not do anything.
				EnsureChildControls();				// make sure have children controls
				idSelectedSetByCode = true;

				Control  itemObject =null;							// control corresponding to the id
				// Either the ClientID or the plain ID matches. The ClientID is what gets stored,
				// so the getter returns a ClientID even when an ID was set.
				if (value!=null && value.Length>0 && HasControls())						// if given a id - check it is valid.
				{
					for (int i=0;i<Controls.Count;i++)
					{
						if (Controls[i].ClientID == value || Controls[i].ID==value)
						{ 
							itemObject= Controls[i];
							break;
						}
					}
				}
				// An id that matches no child throws, while null or "" clears the selection.
				if (itemObject==null)	
				{						// not given or not a supplied tab child
					if (value!=null && value.Length>0)
					{ throw new ApplicationException("TopNavPanel (" + ClientID + ") the SelectedItemId attribute must be passed the id of an existing TopNavPanel_Item control. Currently passed: " + value); }
					else
					{ idSelectedLater = value; }					// allow us to set it to nothing.
				}
				else
				{						// is a tab item								
					// A matching child that is not a TopNavPanel_Item, such as the hidden field,
					// also throws.
					if (! (itemObject is TopNavPanel_Item))
					{
						throw new ApplicationException("TopNavPanel (" + ClientID + ") the SelectedItemId attribute must be passed the id of a TopNavPanel_Item control. Currently has " + itemObject.GetType() + " (" + itemObject.ClientID + ").");
					}
					idSelectedLater   = itemObject.ClientID; 
				}
				// The hidden field carries the selection to the browser and back on postback.
				_selectedItemTextBox.Value=idSelectedLater;		// save the selected id
			}
		}
		//..................................................
		// These attributes of the control are used to allow the non architect programmer to access these properties in javasctipt for their onclicks etc

		/// <summary>
		/// ClientId of the selected Item. Internal Use.
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string Internal_SelectedItemID
		{
			get
			{ 
				EnsureChildControls();				// make sure have children controls
			  // Returns "" if the hidden field has not been created.
			  if (_selectedItemTextBox==null) return "";
			  return _selectedItemTextBox.ClientID;
			}
		}
		/// <summary>
		/// ClientId of the first item. Internal Use.
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string Internal_FirstItemID
		{
			get
			{ 
				EnsureChildControls();				// make sure have children controls
			  // firstItemIndex and lastItemIndex are only filled in by CheckParentsAndChildren
			  // during Render. Read before that, both point at Controls[0].
			  return Controls[firstItemIndex].ClientID;
			}
		}
		/// <summary>
		/// ClientId of the last item. Internal Use.
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string Internal_LastItemID
		{
			get
			{ 
				EnsureChildControls();				// make sure have children controls
			  return Controls[lastItemIndex].ClientID;
			}
		}
		//==================================================================

		/// <summary>
		/// Space at bottom of widget.
		/// </summary>
		[Category("Appearance"),DefaultValue("10px"),Bindable(true),
		Description("Space at bottom of Widget. (Default 10px)")]
		public virtual System.Web.UI.WebControls.Unit BottomSpacer
		{
			get
			{
				// Stored as a string in ViewState. Unset means 10px, and a set value such as
				// "25px" is read back through Unit.Parse.
				String s = ((String)ViewState["BottomSpacer"]);
				return (s == null) ? System.Web.UI.WebControls.Unit.Pixel(10) : System.Web.UI.WebControls.Unit.Parse(s);
			}
			set
			{
				ViewState["BottomSpacer"] = value.ToString();
			} 
		}
		//.........
		/// <summary>
		/// Name of the javascript function to call when one of the menu items is selected.
		/// <para>Called with item ClientID and a reference to its control.</para>
		/// The function must check if null is returned for control. If null, then it is the parent. so setfocus on the given ID.
		/// <para>public void Widget_SampleBar_NavBar_JavaFunction(string id,Object control)</para>
		/// </summary>
		[DefaultValue(""),
		Category("Behavior"),Bindable(true),
		Description("When one of the items are clicked, this function will be called with the ID of the item clicked as the argument.")]
		public virtual string JavaScriptFunctionNameCalledOnItemChange
		{
			get
			{
				String s = ((String)ViewState["JavaScriptFunctionNameCalledOnItemChange"]);
				return(s == null) ? String.Empty : s;
			}

			set
			{
				ViewState["JavaScriptFunctionNameCalledOnItemChange"] = value;
			}
		}
		//..........................
		/// <summary>
		/// javascript code - used to dynamically deselect all items used as a parameter to an existing javascript function that handles standard clicking of an item.
		/// For use in nav panel with the ability to clear the selected item. Use with JavaScript_getSelectedItem.
		/// </summary>
		public virtual  string JavaScript_deselectAll()
		{ if (Visible==false) return string.Empty;
		  EnsureChildControls();				// make sure have children controls
		  return "TopNavPanel.DeselectAll('" + ClientID + "','" + Internal_SelectedItemID +"');";
		}
		//.............
		/// <summary>
		/// javascript code - used to dynamically get the selected item (returns the control) used as a parameter to an existing javascript function that handles standard clicking of an item.
		/// Used in nav panel with the ability to clear the selected item. Use with JavaScript_DeselectAll.
		/// </summary>
		public virtual string JavaScript_getSelectedItem()
		{ if (Visible==false) return string.Empty;
			EnsureChildControls();				// make sure have children controls
		  return "TopNavPanel.GetSelected('" + Internal_SelectedItemID +"')";
		}
		//...................................................
		/// <summary>
		/// javascript code - used to dynamically select the given item. Return a control object that can be passed as an argument to a function.
		/// </summary>
		public virtual  string JavaScript_clickItemById(string id)
		{ 
		  // A hidden panel returns "" so no script refers to elements that are not rendered.
		  if (Visible==false) return string.Empty;
		  // A missing id, an invisible control or a control that is not an item gives "".
		  Control item = FindControl(id);
		  if (item!=null && item.Visible && (item is TopNavPanel_Item))
			 { return ((TopNavPanel_Item)item).JavaScript_doClick(); }
		  return string.Empty;
		}
		//...................................................
		/// <summary>
		/// javascript code - used to dynamically select the given item. Does not do other things that are done in Click: corresponding function (StandardClickEvent()) - allows you to use your own custom function.
		/// </summary>
		public virtual  string JavaScript_selectItemById(string id)
		{ 
		  if (Visible==false) return string.Empty;
		  Control item = FindControl(id);
		  if (item!=null && item.Visible && (item is TopNavPanel_Item))
			 { return ((TopNavPanel_Item)item).JavaScript_setSelected(); }
		  return string.Empty;
		}


		#region Rendering Functions

		protected override void CreateChildControls()
		{
			base.CreateChildControls ();
			_selectedItemTextBox = new HtmlInputHidden();										// create html object
			// Built from the panel's ClientID so scripts can find the field.
			// Internal_SelectedItemID hands out its ClientID.
			_selectedItemTextBox.ID			= this.ClientID + "_selItem";						// must have fixed known id
			Controls.Add(_selectedItemTextBox);													// add to control collection so state is maintained.
		}
		//....................................
		protected override void Render(HtmlTextWriter expandedwriter)
		{
			if (Visible==false) return;
            CompressionWriter writer;
            // An existing CompressionWriter is reused rather than wrapped a second time.
            if (expandedwriter is CompressionWriter)
                writer = (CompressionWriter)expandedwriter;
            else
                writer = new CompressionWriter(expandedwriter);

			CheckParentsAndChildren();
			EnsureChildControls();				// make sure have children controls

			// Reading and then writing back runs the full lookup and the setter's checks, and
			// stores the resolved ClientID in the hidden field the browser starts from. It must
			// run after CheckParentsAndChildren, which records which child is marked selected in
			// the html.
			String dummy = SelectedItemId;		// calculate selected item and save it in the hidden control
			SelectedItemId = dummy;	
			
			RenderFunctionUsedOnItemChange (writer);
	
			if (HtmlComments)
			{
				writer.Write( "\r\n\r\n<!-- TopNavPanel Start :  " );
				writer.Write( ClientID );
				writer.Write( "\r\n\t ================= -->" );
			}
//=================
            RenderTopNavPanel(writer);
//=================
			RenderDisplayStatements(writer);
			RenderBottomSpacer(writer);
			RenderOptionalPreload(writer);

			if (HtmlComments)
			{
				writer.Write( "\r\n<!-- TopNavPanel End :\t" );
				writer.Write( ClientID );
				writer.Write( "\r\n\t =============== -->\r\n" );
			}
		}
		//............
		/// <summary>
		///  Make sure that only TopNavPanel_Item objects are children. 
		/// </summary>
		private void CheckParentsAndChildren()
		{
			if (HasControls()==false) return;										// no children!
			int count=Controls.Count;												// how many children
			for(int i = 0;i < count;++i)											// look at children
			{
				if (Controls[i].ClientID==null) continue;							// intermediate LiteralControls etc
				// Literal text and the hidden field are allowed next to items. Any other child
				// throws when rendering.
				if (! ( Controls[i] is TopNavPanel_Item ) && ! ( Controls[i] is HtmlInputHidden)  && ! ( Controls[i] is LiteralControl) )
				{
					throw new ApplicationException("TopNavPanel (" + ClientID + ") must have TopNavPanel_Item as child. Currently has " + Controls[i].GetType() + " (" + Controls[i].ClientID + ").");
				}
				if (Controls[i] is TopNavPanel_Item && Controls[i].Visible==true)
				{
				  if (firstItemIndex==0) firstItemIndex=i;
				  lastItemIndex=i;
				  // If several visible children are marked selected, the last one wins.
				  if (((TopNavPanel_Item)Controls[i]).Internal_SelectedInHtml) idSelectedInHtmlByChild=Controls[i].ClientID;
				}
			}
		}
		
		//...........................

		/// <summary>
		/// Declare the javascript functions that are called when an item or a sub item
		/// is selected, and that pass the call on to the configured callback functions.
		/// </summary>
		private void RenderFunctionUsedOnItemChange( HtmlTextWriter writer )
		{
			// This test must match the closing test below, or the script tag is left unbalanced.
			if (JavaScriptFunctionNameCalledOnItemChange.Length>0 ||
				Internal_GlobalJavaScriptFunctionNameCalledOnItemChange.Length>0  ||
				Internal_GlobalJavaScriptFunctionNameCalledOnSubItemChange.Length>0  )
			writer.Write( "\r\n<script type=\"text/javascript\">" );  
			if (JavaScriptFunctionNameCalledOnItemChange.Length>0)
			{
				writer.Write("\r\n\tfunction OnItemSelect_"); writer.Write( ClientID ); writer.Write("(item,control){");
				// The typeof check turns a missing or misspelt callback into a no-op instead of a
				// script error.
				writer.Write( " if (typeof " );
				writer.Write( JavaScriptFunctionNameCalledOnItemChange );
				writer.Write( "=='function') " );
				writer.Write( JavaScriptFunctionNameCalledOnItemChange );
				writer.Write( "(item,control,'TopNavPanel');}" );
			}
			if (Internal_GlobalJavaScriptFunctionNameCalledOnItemChange.Length>0)
			{
				writer.Write("\r\n\tfunction gOnItemSelect_"); writer.Write( ClientID ); writer.Write("(item,control){");
				writer.Write( " if (typeof " );
				writer.Write( Internal_GlobalJavaScriptFunctionNameCalledOnItemChange );
				writer.Write( "=='function') " );
				writer.Write( Internal_GlobalJavaScriptFunctionNameCalledOnItemChange );
				writer.Write( "(item,control,'TopNavPanel');}" );
			}
			if (Internal_GlobalJavaScriptFunctionNameCalledOnSubItemChange.Length>0)
			{					// called if a submenu (page to page navigation) has been selected.
				writer.Write("\r\n\tfunction gOnItemSelect_sub_"); writer.Write( ClientID ); writer.Write("(){");
				writer.Write( " if (typeof " );
				writer.Write( Internal_GlobalJavaScriptFunctionNameCalledOnSubItemChange );
				writer.Write( "=='function') " );
				writer.Write( Internal_GlobalJavaScriptFunctionNameCalledOnSubItemChange );
				// A sub item selection passes empty item and control arguments.
				writer.Write( "('','','TopNavPanel');}" );
			}
			if (JavaScriptFunctionNameCalledOnItemChange.Length>0 ||
				Internal_GlobalJavaScriptFunctionNameCalledOnItemChange.Length>0 ||
				Internal_GlobalJavaScriptFunctionNameCalledOnSubItemChange.Length>0 )
			writer.Write( "\r\n</script>\r\n" );  

		}
		//..............
		private void RenderBottomSpacer(HtmlTextWriter writer)
		{
			// An empty or zero height writes no spacer, for example BottomSpacer="0px".
			if (! this.BottomSpacer.IsEmpty && this.BottomSpacer.Value>0)
			{
				if (HtmlComments == true) writer.Write("\r\n<!-- Bottom Spacer -->");
				writer.Write("\r\n<div><img alt=\"\" src=\"");
				writer.Write( Internal_CommonImagePath );
				writer.Write("spacer.gif\" width=\"1px\" height=\"" );
				// The Unit is written with its unit, for example height="10px".
				writer.Write( this.BottomSpacer );
				writer.Write("\"/></div>\r\n");
			}
			else
			{
				if (HtmlComments == true) writer.Write("\r\n<!-- No Bottom Spacer -->\r\n");
			}
		}
		//...............
		// pre load the images
		private void RenderOptionalPreload(HtmlTextWriter writer)
		{
			if  (StringUtils.IncludePreloadImages( this.Page,  "TopNavPanelPreload") )
			{
				// The images are loaded but not shown unless Internal_DisplayPreloadedImages is
				// set.
				if (Internal_DisplayPreloadedImages==true) writer.Write("<div>");
				else writer.Write("<div style=\"display:none;\">");

writer.Write("<img alt=\"\" src=\"");
writer.Write(Internal_ImagePath  );writer.Write("TopNavPanel_LeftSel.gif\"/>");
writer.Write("<img alt=\"\" src=\"");
writer.Write(Internal_ImagePath  );writer.Write("TopNavPanel_RightSel.gif\"/>");
writer.Write("<img alt=\"\" src=\"");
writer.Write(Internal_ImagePath  );writer.Write("TopNavPanel_Left.gif\"/>");
writer.Write("<img alt=\"\" src=\"");
writer.Write(Internal_ImagePath  );writer.Write("TopNavPanel_Right.gif\"/>");
writer.Write("<img alt=\"\" src=\"");
writer.Write(Internal_ImagePath  );writer.Write("TopNavPanel_LeftDis.gif\"/>");
writer.Write("<img alt=\"\" src=\"");
writer.Write(Internal_ImagePath  );writer.Write("TopNavPanel_RightDis.gif\"/>");

				writer.Write("</div>");
			}
		}
		//..............................................
		private void RenderDisplayStatements(HtmlTextWriter writer)
		{
			if (HtmlComments==true) writer.Write( "\r\n<!-- Display State -->\r\n<!-- ============= -->" );
			// The script block is written even when no item needs a statement.
			writer.Write( "\r\n<script type=\"text/javascript\">\r\n" );
			if(HasControls() )
			{
				int count=this.Controls.Count;
				for(int i = 0;i < count;++i)
				{
					if (this.Controls[i] is TopNavPanel_Item && this.Controls[i].Visible==true)
					{
						// Disabled wins over selected because of the else. Hide is applied whether
						// or not either of those is.
						if ( ((TopNavPanel_Item)this.Controls[i]).Enabled==false)
						{
							writer.Write( "\r\n\tTopNavPanel.Set('" + this.ClientID + "','" + this.Controls[i].ClientID + "',null,'disable');");
						}
						else if ( ((TopNavPanel_Item)this.Controls[i]).Selected==true)
						{
							writer.Write( "\r\n\tTopNavPanel.Set('" + this.ClientID + "','" + this.Controls[i].ClientID + "','" + this.Internal_SelectedItemID + "','selected');");
						}
						if ( ((TopNavPanel_Item)this.Controls[i]).Hidden==true)
						{
							writer.Write( "\r\n\tTopNavPanel.Set('" + this.ClientID + "','" + this.Controls[i].ClientID + "',null,'hide');");
						}
					}
				}
			}
			writer.Write( "\r\n</script>\r\n" );
		}
		//................................
		private void RenderTopNavPanel(HtmlTextWriter writer)
		{
			writer.Write( "\r\n\t<table border=\"0\" cellpadding=\"0\" cellspacing=\"0\" width=\"1px\" background=\"" +  Internal_ImagePath +  "TopNavPanel_Center.gif\">");
		  	writer.Write( "\r\n\t<tr>\r\n" );
			RenderChildren(writer);
			writer.Write( "\r\n\t</tr>" );
			writer.Write( "\r\n\t</table>\r\n" );		  
		}
		#endregion //Rendering Functions
	}
}
