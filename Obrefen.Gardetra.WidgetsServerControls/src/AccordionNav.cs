/*
 * Renders an accordion-style navigation as an HTML table whose children must be AccordionNav_Item
 * controls, followed by inline script that replays each item's disabled, selected and hidden state
 * in the browser. The selected item is held in a hidden input child that CreateChildControls adds.
 * SelectedItemId resolves the selection from code, that input, the posted form, or selection
 * declared in markup, and its setter checks the id against the child controls. Render validates
 * the children, round-trips SelectedItemId, then writes the table, state script, callback
 * wrappers, bottom spacer and optional preload images in that order. The JavaScript_* methods
 * return client script snippets, or an empty string when the control is not Visible.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using cs = System.ComponentModel;


namespace Obrefen.Gardetra.WidgetsServerControls
{
	[DefaultProperty("Text"), ParseChildren(false) , ToolboxData("<{0}:AccordionNav runat=server></{0}:AccordionNav>"), Designer(typeof(AccordionNavDesigner))] 
	public class AccordionNav : WidgetWithSkin, IWidgetReportItemSwitch, IWidgetHideByJavaScript, IWidgetDeselectAllByJavaScript, IWidgetBottomSpacer
	{

		/// <summary>
		/// Cached selection returned by the SelectedItemId getter; once it is non-empty, the getter
		/// stops resolving and just returns it.
		/// </summary>
		string idSelectedLater = "";
		/// <summary>
		/// Selection given while Page was still null; it is not checked against the children and is
		/// only used as a getter fallback.
		/// </summary>
		string idSelectedInHtml = "";
		/// <summary>
		/// Once true, the getter no longer consults the hidden input, the form or markup, even if
		/// the set value was empty.
		/// </summary>
		bool idSelectedSetByCode = false; // true once code has set (or cleared) the selection
		/// <summary>
		/// First and last visible item indexes, written by CheckParentsAndChildren; 0 also means
		/// none has been found yet.
		/// </summary>
		int firstItemIndex = 0;
		int lastItemIndex = 0;
		/// <summary>
		/// ClientID of the last visible child flagged Internal_SelectedInHtml; this is the
		/// lowest-priority fallback in the getter.
		/// </summary>
		string idSelectedInHtmlByChild = "";
		/// <summary>
		/// Hidden input whose value posts the selected item's ClientID back with the form; it is
		/// created in CreateChildControls.
		/// </summary>
		HtmlInputHidden _selectedItemTextBox;

		[DefaultValue(""), Bindable(true), Category("Behavior"), Description("ID of the Selected Item.")]
		public virtual string SelectedItemId 
		{
			// Resolution order: a value already set by code or cached, then the hidden input
			// value, then the posted form field, then idSelectedInHtml, then
			// idSelectedInHtmlByChild. Example: nothing set by code, the input is empty and the
			// form posts "nav_item2", so "nav_item2" is cached and returned.
			get 
			{ 
				// Child controls must exist before _selectedItemTextBox is read below.
				EnsureChildControls();
				if (idSelectedSetByCode || (idSelectedLater != null && idSelectedLater.Length > 0)) 
				{ 
					// Already set
				} 
				else if (_selectedItemTextBox.Value != null && _selectedItemTextBox.Value.Length > 0 ) 
				{ 
					idSelectedLater = _selectedItemTextBox.Value;
				} 
				else 
				{ 
					string tempSelectedId; 		// Grabbed from the persisted form data
					if (InDesignMode) 
					{
						tempSelectedId = ""; 
					}
					else 
					{
						// Reads the raw posted value by the input's Name; the result is null when
						// the field was not posted.
						tempSelectedId = HttpContext.Current.Request.Form.Get(_selectedItemTextBox.Name); 
					}
					if (tempSelectedId != null && tempSelectedId.Length > 0) 
					{
						idSelectedLater = tempSelectedId; 
					}
					else if (idSelectedInHtml != "") 
					{
						idSelectedLater = idSelectedInHtml; 
					}
					else if (idSelectedInHtmlByChild != "") 
					{
						idSelectedLater = idSelectedInHtmlByChild; 
					}
				}
				return idSelectedLater; 
			}
			// Without a Page, the value is stored unchecked as a markup selection. Otherwise it
			// must match a direct child's ClientID or ID, and the matching item's ClientID is
			// stored and mirrored into the hidden input.
			set 
			{ 
				if (Page == null) 
				{
					this.idSelectedInHtml = value;
				}
				else 
				{
					EnsureChildControls();
					idSelectedSetByCode = true;
					Control ctrl=null; 
					if (value != null && value.Length > 0 && HasControls()) 
					{
						for (int i = 0; i < Controls.Count; i++) 
						{
							if (Controls[i].ClientID == value || Controls[i].ID == value) 
							{	// Looked by ID or ClientID
								ctrl = Controls[i]; 
								// Forces the loop to end, so the first matching child wins.
								i = Controls.Count; 
							}
						}
					} 
					if (ctrl == null) 
					{ 
						// Not found by ID or ClientID
						if (value != null && value.Length > 0) 
						{	// So something was set OTHER than empty String
							// A non-empty id that matches no direct child is rejected.
							throw new ApplicationException("AccordionNav (" + this.ClientID + ") the SelectedItemId attribute must be passed the id of an existing AccordionNav_Item control. Currently passed: " + value); 
						}
						else 
						{
							// Null or empty clears the selection; idSelectedSetByCode is still
							// true, so fallbacks stay off.
							idSelectedLater = value; 
						}
					} 
					else 
					{
						if ( ! (ctrl is AccordionNav_Item)) 
						{
							throw new ApplicationException("AccordionNav (" + this.ClientID + ") the SelectedItemId attribute must be passed the id of a AccordionNav_Item control. Currently has " + ctrl.GetType() + " (" + ctrl.ClientID + ")."); 
						}
						else 
						{ 
							// Stores the ClientID rather than the given ID, so the script and
							// hidden input use the rendered id; for example, "item2" becomes that
							// child's ClientID.
							idSelectedLater = ctrl.ClientID; 
						}
					}
					// Keeps the posted value in step with the code-set selection.
					_selectedItemTextBox.Value = idSelectedLater; 
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		virtual public string Internal_SelectedItemID
		{
			// Returns the hidden input's ClientID, not the selected item; client scripts use it to
			// read and write the selection.
			get  
			{ 
				EnsureChildControls();
				if (_selectedItemTextBox == null) return ""; 
				return _selectedItemTextBox.ClientID; 
			}
		}



		[DefaultValue(""), Bindable(true), Category("Appearance"), Description("Width of the Control.")]
		public virtual Unit Width 
		{
			// Stored as a string in ViewState and parsed back into a Unit on each read.
			get { object pieceOfState =  ViewState["Width"]; return (pieceOfState == null) ? Unit.Empty : new Unit((string)pieceOfState); }
			set { ViewState["Width"] = value.ToString(); }
		}

		[DefaultValue("10px"), Bindable(true), Category("Appearance"), Description("Space at bottom of Widget. (Default 10px)")]
		virtual public Unit BottomSpacer 
		{
			// Falls back to 10px when never set, so a spacer renders by default.
			get { object pieceOfState =  ViewState["BottomSpacer"]; return (pieceOfState == null) ? new Unit("10px") : new Unit((string)pieceOfState); }
			set { ViewState["BottomSpacer"] = value.ToString(); }
		}

		[DefaultValue(false), Bindable(true), Category("Behavior"), Description("Hidden or Shown on Page. {false, true}.")]
		public virtual bool Hidden 
		{ 
			get { object pieceOfState =  ViewState["Hidden"]; return (pieceOfState == null) ? false : (bool)pieceOfState; }
			set { ViewState["Hidden"]  = value; }
		}

		[DefaultValue(""), Bindable(true), Category("Behavior"), Description("When one of the items are clicked, this function will be called with the ID of the item clicked as the argument.")]
		public virtual string JavaScriptFunctionNameCalledOnItemChange
		{
			get { string s =  (string)ViewState["JavaScriptFunctionNameCalledOnItemChange"]; return ( s == null ) ? String.Empty : s; }
			set { ViewState["JavaScriptFunctionNameCalledOnItemChange"] = value;  }
		}

		/// <summary>
		/// Builds a call that passes the table id and the hidden input id; an invisible control
		/// yields an empty string, so callers can concatenate the result without checks.
		/// </summary>
		virtual public string JavaScript_deselectAll()
		{
			if ( ! Visible) return String.Empty;
			EnsureChildControls();
			return "AccordionNav.DeselectAll('" + ClientID + "','" + Internal_SelectedItemID + "');";
		}

		/// <summary>
		/// Has no trailing semicolon, so it can be embedded as an expression.
		/// </summary>
		virtual public string JavaScript_getSelectedItem()
		{
			if ( ! Visible) return String.Empty;
			EnsureChildControls();
			return "AccordionNav.GetSelected('"+ClientID+"','"+Internal_SelectedItemID+"')"; 
		}

		virtual public string JavaScript_setHide()
		{
			if ( ! Visible) return String.Empty;
			return "KNoDisplay('" + ClientID + "');"; 
		}

		virtual public string JavaScript_setShow()
		{
			if ( ! Visible) return String.Empty;
			return "KDisplay('" + ClientID + "');"; 
		}

		/// <summary>
		/// Delegates to the item's own script; it yields an empty string if the id is not found,
		/// the control is hidden, or it is not an item.
		/// </summary>
		virtual public string JavaScript_clickItemById(string id)
		{ 
			if ( ! Visible) return String.Empty;
			Control ctrl = FindControl(id); 
			if (ctrl != null && ctrl.Visible && ctrl is AccordionNav_Item) return ((AccordionNav_Item)ctrl).JavaScript_doClick(); 
			return String.Empty;
		}

		virtual public string JavaScript_selectItemById(string id)
		{ 
			if ( ! Visible) return String.Empty;
			Control ctrl = FindControl(id); 
			if (ctrl != null && ctrl.Visible && ctrl is AccordionNav_Item) return ((AccordionNav_Item)ctrl).JavaScript_setSelected(); 
			return String.Empty;
		}


		private void RenderOptionalPreload(HtmlTextWriter writer)
		{
			// Preloading is decided by StringUtils.IncludePreloadImages for the
			// "VerticalTabPreload" key; the wrapper div is hidden unless
			// Internal_DisplayPreloadedImages is set.
			if (StringUtils.IncludePreloadImages(Page, "VerticalTabPreload")) 
			{
				if (Internal_DisplayPreloadedImages) 
					writer.Write("<div>"); 
				else 
					writer.Write("<div style=\"display:none;\">");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "TabNav_Disabled.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "TabNav_Over.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "TabNav_Selected.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "TabNav_VSepDark.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "TabNav_VSepLight.gif\"/>");
				writer.Write("</div>");
			}
		}

		/// <summary>
		/// For each visible item, a disabled item gets 'disable'; otherwise a selected one gets
		/// 'selected' along with the hidden input id. 'hide' is added on its own check. A disabled
		/// item therefore never gets a 'selected' call. The script block is written even when there
		/// are no items.
		/// </summary>
		private void RenderDisplayStatements(HtmlTextWriter writer)
		{
			if (WidgetWithSkin.HtmlComments) writer.Write("\r\n<!-- Display State -->\r\n<!-- ============= -->");
			writer.Write("\r\n<script type=\"text/javascript\">\r\n");

			if (HasControls()) 
			{
				for (int i = 0; i < Controls.Count; i++) 
				{
					if (Controls[i] is AccordionNav_Item && Controls[i].Visible) 
					{
						if ( ! ((AccordionNav_Item)Controls[i]).Enabled) 
						{
							writer.Write("\r\n\tAccordionNav.Act('"+ClientID+"','"+Controls[i].ClientID+"',null,'disable');");
						} 
						else if (((AccordionNav_Item)Controls[i]).Selected) 
						{ 
							writer.Write("\r\n\tAccordionNav.Act('"+ClientID+"','"+Controls[i].ClientID+"','"+Internal_SelectedItemID+"','selected');");
						}
						if (((AccordionNav_Item)Controls[i]).Hidden) 
						{
							writer.Write("\r\n\tAccordionNav.Act('"+ClientID+"','"+Controls[i].ClientID+"',null,'hide');");
						}
					}
				}
			}
			writer.Write("\r\n</script>\r\n");
		}

		/// <summary>
		/// Validates the child types and records the first and last visible items and any item
		/// selected in markup; it must run before SelectedItemId is read.
		/// </summary>
		private void CheckParentsAndChildren()
		{
			if (HasControls()) 
			{
				int iMax = Controls.Count;
				for (int i = 0; i < iMax; i++) 
				{
					if (Controls[i].ClientID != null) 
					{
						// Literal controls are allowed for markup whitespace, and the hidden input
						// is this control's own child.
						if ( ! (Controls[i] is AccordionNav_Item) && ! (Controls[i] is HtmlInputHidden) && ! (Controls[i] is LiteralControl)) 
						{
							throw new ApplicationException("AccordionNav (" + this.ClientID + ") must have AccordionNav_Item as child. Currently has " + Controls[i].GetType() + " (" + Controls[i].ClientID + ").");
						} 
						if (Controls[i] is AccordionNav_Item && Controls[i].Visible) 
						{
							// Check for first / last child
							if (firstItemIndex == 0) firstItemIndex = i;
							lastItemIndex = i;
							// Check for item selected in HTML
							if ( ((AccordionNav_Item)Controls[i]).Internal_SelectedInHtml) 
							{
								idSelectedInHtmlByChild = Controls[i].ClientID;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Each wrapper is named with the ClientID and calls the handler only if it is defined as a
		/// function, so a missing handler does not throw. The script tags appear only when at least
		/// one name is set.
		/// </summary>
		private void RenderFunctionUsedOnItemChange(HtmlTextWriter writer)
		{
			if ( this.JavaScriptFunctionNameCalledOnItemChange.Length > 0 || Internal_GlobalJavaScriptFunctionNameCalledOnItemChange.Length > 0 || Internal_GlobalJavaScriptFunctionNameCalledOnSubItemChange.Length > 0)
				writer.Write("\r\n<script type=\"text/javascript\">"); 
			if (this.JavaScriptFunctionNameCalledOnItemChange.Length > 0) 
			{ 
				writer.Write("\r\n\tfunction OnItemSelect_" + this.ClientID + "(item,control){ if (typeof " + this.JavaScriptFunctionNameCalledOnItemChange + "=='function') " + this.JavaScriptFunctionNameCalledOnItemChange + "(item,control,'AccordionNav');}");
			}
			if (Internal_GlobalJavaScriptFunctionNameCalledOnItemChange.Length > 0) 
			{ 
				writer.Write("\r\n\tfunction gOnItemSelect_" + this.ClientID + "(item,control){ if (typeof " + Internal_GlobalJavaScriptFunctionNameCalledOnItemChange + "=='function') " + Internal_GlobalJavaScriptFunctionNameCalledOnItemChange + "(item,control,'AccordionNav');}");
			}
			if (Internal_GlobalJavaScriptFunctionNameCalledOnSubItemChange.Length > 0) 
			{ 
				writer.Write("\r\n\tfunction gOnItemSelect_sub_" + this.ClientID + "(){ if (typeof " + Internal_GlobalJavaScriptFunctionNameCalledOnSubItemChange + "=='function') " + Internal_GlobalJavaScriptFunctionNameCalledOnSubItemChange + "('','','AccordionNav');}");
			}
			if ( this.JavaScriptFunctionNameCalledOnItemChange.Length > 0 || Internal_GlobalJavaScriptFunctionNameCalledOnItemChange.Length > 0 || Internal_GlobalJavaScriptFunctionNameCalledOnSubItemChange.Length > 0)
				writer.Write("\r\n</script>\r\n"); 
		}

		private void RenderBottomSpacer(HtmlTextWriter writer)
		{
			// Setting BottomSpacer to an empty Unit suppresses the spacer image.
			if ( ! BottomSpacer.IsEmpty) 
			{
				if (WidgetWithSkin.HtmlComments) writer.Write("\r\n<!-- Bottom Spacer -->");
				writer.Write("\r\n<div><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"1px\" height=\"" + BottomSpacer + "\"/></div>\r\n");
			}
			else 
			{
				if (WidgetWithSkin.HtmlComments) writer.Write("\r\n<!-- No Bottom Spacer -->\r\n");
			}
		}


		private void RenderHidden(HtmlTextWriter writer)
		{
			if (this.Hidden) writer.Write(" style=\"display:none;\"");
		}



		override protected void CreateChildControls() 
		{
			base.CreateChildControls();
			this._selectedItemTextBox = new HtmlInputHidden();
			// The hidden input's ID is derived from this control's ClientID, so each instance gets
			// a distinct field.
			this._selectedItemTextBox.ID = this.ClientID + "_selItem";
			this.Controls.Add(this._selectedItemTextBox);
		}



		override protected void Render(HtmlTextWriter expandedwriter)
		{
			if ( ! this.Visible) return;
			CompressionWriter writer;
			// Reuses an existing CompressionWriter instead of wrapping it a second time.
			if (expandedwriter is CompressionWriter) 
				writer = (CompressionWriter) expandedwriter; 
			else 
				writer = new CompressionWriter(expandedwriter); 

			// Must run before the getter below, because the getter's last fallback is
			// idSelectedInHtmlByChild, which this call fills.
			CheckParentsAndChildren();
			EnsureChildControls();				// Creates child controls
			string tempID = this.SelectedItemId;	// Must call this BEFORE RenderChildren(), changes IDs for all the Children controls - Must call this before RenderHidden
			// The setter revalidates the id; a non-empty id that no longer matches a child throws
			// here.
			this.SelectedItemId = tempID;		// Must call this because calling RenderChildren() forces all the Children IDs to change AND 'forgets' the SelectedItemId
			if (WidgetWithSkin.HtmlComments) writer.Write("\r\n\r\n<!-- AccordionNav Start :  " + this.ClientID + "\r\n\t ================== -->");
			RenderAccordionNav(writer);
			RenderDisplayStatements(writer);	// Here it is required that the Children have had RenderChildren() called - this enables getting the ClientIDs
			RenderFunctionUsedOnItemChange(writer);
			RenderBottomSpacer(writer);
			RenderOptionalPreload(writer);
			if (WidgetWithSkin.HtmlComments) writer.Write("\r\n<!-- AccordionNav End :\t" + this.ClientID + "\r\n\t ================ -->\r\n");
		}

		private void RenderWidth(HtmlTextWriter writer)
		{
			if ( ! Width.IsEmpty) 
			{ 
				writer.Write(" width=\"" + Width + "\""); 
			}
		}

		private void RenderAccordionNav(HtmlTextWriter writer)
		{
			// The table id is the ClientID that every emitted AccordionNav and KDisplay call
			// targets.
			writer.Write("\r\n\t<table id=\"" + ClientID + "\" class=\"VTabItemSurround\" cellpadding=\"0\" cellspacing=\"0\""); 
			RenderWidth(writer);
			RenderHidden(writer);
			writer.Write(">\r\n");
			RenderChildren(writer);
			writer.Write("\r\n\t</table>\r\n");
		}





	}
}
