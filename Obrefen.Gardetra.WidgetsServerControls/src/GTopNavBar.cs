/*
 * Renders a full-width top navigation bar as an HTML table built from its child button and tools
 * controls. It keeps the selected button in a hidden input so the selection survives postbacks and
 * changes made by client script. It also emits JavaScript that sets button and menu states in the
 * browser. Render first checks the children and records which buttons, tools and markup-selected
 * button exist. It then resolves SelectedButtonId and assigns it back, so the value is checked and
 * the hidden field is current, before writing the hidden field, the bar table, the preload images
 * and the state scripts. The JavaScript_ methods return client script strings for other code to
 * embed, and each returns empty text while the bar is not visible.
 */
namespace Obrefen.Gardetra.WidgetsServerControls
{
	using System;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.ComponentModel;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		Server control GTopNavBar.
	/// </summary>

	[ToolboxData("<{0}:GTopNavBar runat=server></{0}:GTopNavBar>")]
	[DefaultProperty("ID")]
	[DesignerAttribute(typeof(Obrefen.Gardetra.WidgetsServerControls.GTopNavBarDesigner))]	
	[ParseChildren(false)]
	public class GTopNavBar : Obrefen.Gardetra.WidgetsServerControls.WidgetWithSkin_TextButton, Obrefen.Gardetra.WidgetsServerControls.IWidgetDeselectAllByJavaScript, Obrefen.Gardetra.WidgetsServerControls.IWidgetReportItemSwitch 
	{
		/// <summary>
		/// Read by RenderBarHeight: true makes both end cells of the bar 33px high, false makes
		/// them 30px. An unset ViewState entry reads as true.
		/// </summary>
		[DescriptionAttribute("Enable Shadow Below Navigation Bar {true, false}")]
		[DefaultValue(true)]
		[CategoryAttribute("Appearance")]
		public virtual bool BarShadow
		{
			get
				{
				object fooBarShadow = ViewState["BarShadow"];
				return (fooBarShadow == null) ? true : (bool) fooBarShadow;
				}
			
			set
				{
				ViewState["BarShadow"] = value;
				}
		}
		
		/// <summary>
		/// Once it is assigned after the Page exists, this holds a button's ClientID. Render reads
		/// it and assigns it back on every render, which checks it against the children and copies
		/// it into the hidden field.
		/// </summary>
		[DescriptionAttribute("ID of the Selected Item.")]
		[DefaultValue("")]
		[CategoryAttribute("Behavior")]
		[BindableAttribute(true)]
		public virtual string SelectedButtonId
		{
			// Resolves the selection in a fixed order: the cached value (also an empty one set by
			// code), the hidden field, the raw posted form value, the value set in markup before the
			// Page existed, then the last visible child button marked selected in markup. The first
			// non-empty one is cached in idSelectedLater, so later reads skip the lookups. Returns an
			// empty string when none is set.
			get
				{
				// this will read HTML (to set the states even if the page is not loaded). Forcing this to happen
				EnsureChildControls();
				
				// this is false when the page is loaded, back and forward buttons will set this to false also
				// once the code has set (or cleared) the selection, the posted and default values no longer apply
				if (idSelectedSetByCode || (idSelectedLater != null && idSelectedLater.Length != 0))
					{
					// Render sets idSelectedSetByCode on every pass, so after one assignment even
					// an empty value is returned and the posted and markup fallbacks are skipped.
					return idSelectedLater;
					}

				// The hidden field's Value is written by the setter and travels to and from the
				// browser, so it reflects a selection changed by client script.
				if (_selectedButtonTextBox.Value != null && _selectedButtonTextBox.Value.Length != 0)
					{
 					// set in java!
					idSelectedLater = _selectedButtonTextBox.Value;
					return idSelectedLater;
					}
				
				// after the back and forward buttons.. I am using my own values if it exists. ASP.NET does not seem to set this values
				// probably because it copies the back and forward from a cache.. But setting the value to nothing on load does not work
				string selectedButton = WidgetWithSkin.InDesignMode ? "" : System.Web.HttpContext.Current.Request.Form.Get(_selectedButtonTextBox.Name);
				if (selectedButton != null && selectedButton.Length != 0)
					{
					// java has set this for us, so fix it
					idSelectedLater = selectedButton;
					return idSelectedLater;
					}
				
				// the user could have set this, but only after the page is loaded
				if (idSelectedInHtml != "")
					{					
					idSelectedLater = idSelectedInHtml;
					return idSelectedLater;
					}

				// the children are set to selected they are the default
				if (idSelectedInHtmlByChild != "")
					{					
					idSelectedLater = idSelectedInHtmlByChild;
					return idSelectedLater;
					}				
				
				// Reaching here means nothing is cached and every source was empty, so
				// idSelectedLater still holds its initial empty string.
				return idSelectedLater;
				}
			
			set
				{
				// With no Page yet, the value is only stored, with no check. The getter uses it
				// later as a fallback, and the check happens when Render assigns it back.
				if (Page == null)
					{
					// when in html and before the Page exists we need to remember that this is selected
					idSelectedInHtml = value;
					return;
					}

				// Runat=Server will have already set this, we need to set the hidden (with client id) because of the setting in HTML
				
				// this will read HTML (to set the states even if the page is not loaded). This is necessary when the UserControl Panel does Load everything
				EnsureChildControls();
				
				// if this is not set.. idSelectedLater will be used later!
				Control foundControl = null;
				// This flag is set before any check, so a value rejected below still stops the
				// getter from using its fallbacks and leaves the earlier cached value in place.
				idSelectedSetByCode = true;
						
				// the value could be a control ID or a ClientID
				if (value != null && value.Length != 0 && HasControls())
					{
					for (int i = 0 ; i < Controls.Count ; ++i)
						{
						// Only direct children are searched, and either the ID or the ClientID may
						// match. The first match wins.
						if (Controls[i].ClientID == value || Controls[i].ID == value)
							{
							foundControl = Controls[i];
							break;
							}
						}
					}
				
				// A null or empty value clears the selection. Any other value that matches no
				// child throws.
				if (foundControl == null)
					{
					if (value != null && value.Length != 0)
						{
						// validate that it is a real subcontrol. which has not yet been set
						throw new System.ApplicationException( "GTopNavBar (" + ClientID + ") the SelectedButtonId attribute must be passed the id of an existing GTopNavBar_Button control. Currently passed: " + value);
						}
					
					idSelectedLater = value;
					}
				else
					{
					// Children may also be the hidden input, tools or literals, so a matching ID
					// is not enough and the type is checked as well.
					if (!(foundControl is GTopNavBar_Button))
						{
						// validate that it is a real subcontrol. which has not yet been set
						throw new System.ApplicationException( "GTopNavBar (" + ClientID + ") the SelectedButtonId attribute must be passed the id of a GTopNavBar_Button control. Currently has " + foundControl.GetType() + " (" + foundControl.ClientID + ")." );
						}
	
					// The ClientID is stored whichever form was passed. For example, passing the
					// ID home for a button whose ClientID is nav_home stores nav_home.
					idSelectedLater = foundControl.ClientID;
					}
							
				// Copying the value into the hidden field makes it render with the page and come
				// back on the next post.
				_selectedButtonTextBox.Value = idSelectedLater;
				}
		}

		[CategoryAttribute("Appearance")]
		[DescriptionAttribute("Enable Shadow on Menus {true, false}. Default is true.")]
		[DefaultValue(true)]
		public virtual bool MenuShadow
		{
			get
				{
				object fooMenuShadow = ViewState["MenuShadow"];
				return (fooMenuShadow == null) ? true : (bool) fooMenuShadow;
				}
			
			set
				{
				ViewState["MenuShadow"] = value;
				}
		}

		/// <summary>
		/// Returns the ClientID of the hidden selection field, not of the selected button. The
		/// generated scripts pass it to GTopNavBar.DeselectAll, GetSelected and Set.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]		
		public virtual string Internal_SelectedButtonID
		{
			get
				{
				EnsureChildControls();
				return (_selectedButtonTextBox == null) ? "" : _selectedButtonTextBox.ClientID;
				}
		}

		/// <summary>
		/// Names a JavaScript function defined on the page. When the name is not empty,
		/// RenderFunctionUsedOnItemChange emits a wrapper named OnItemSelect_ plus ClientID that
		/// calls it only if it exists as a function.
		/// </summary>
		[BindableAttribute(true)]		
		[CategoryAttribute("Behavior")]
		[DescriptionAttribute("When one of the items are clicked, this function will be called with the ID of the item clicked as the argument.")]
		[DefaultValue("")]
		public virtual string JavaScriptFunctionNameCalledOnItemChange
		{
			get
				{
				string s = (string) ViewState["JavaScriptFunctionNameCalledOnItemChange"];
				return (s == null) ? string.Empty : s;
				}
			
			set
				{
				ViewState["JavaScriptFunctionNameCalledOnItemChange"] = value;
			}
		}

		#region Java Script Functions for external use

		/// <summary>
		/// Builds a complete statement that passes the bar's ClientID and the hidden field's
		/// ClientID to the client's GTopNavBar.DeselectAll.
		/// </summary>
		public virtual string JavaScript_deselectAll()
		{
			if (!Visible)
				{
				return string.Empty;
				}

			EnsureChildControls();
			return "GTopNavBar.DeselectAll('" + ClientID + "','" + Internal_SelectedButtonID + "');";
		}
		
		/// <summary>
		/// Returns an expression with no trailing semicolon, so it can be used inside other script,
		/// for example as an argument or a condition.
		/// </summary>
		public virtual string JavaScript_getSelectedButton()
		{
			if (!Visible)
				{
				return string.Empty;
				}

			EnsureChildControls();
			return "GTopNavBar.GetSelected('" + Internal_SelectedButtonID + "')";
		}

		/// <summary>
		/// FindControl resolves id within this control's naming scope. A missing, invisible or
		/// non-button control gives an empty string instead of an error, and the button itself
		/// builds the click script.
		/// </summary>
		public virtual string JavaScript_clickButtonById( string id )
		{
			if (!Visible)
				{
				return string.Empty;
				}

			Control zoneControl = FindControl(id);
			if (zoneControl != null && zoneControl.Visible && zoneControl is GTopNavBar_Button)
				{
				return ((GTopNavBar_Button) zoneControl).JavaScript_doClick();
				}
				
			return string.Empty;
		}

		
		/// <summary>
		/// Follows the same lookup rules as JavaScript_clickButtonById, but asks the button for its
		/// set-selected script instead.
		/// </summary>
		public virtual string JavaScript_selectButtonById( string id )
		{
			if (!Visible)
				{
				return string.Empty;
				}

			Control zoneControl = FindControl(id);
			if (zoneControl != null && zoneControl.Visible && zoneControl is GTopNavBar_Button)
				{
				return ((GTopNavBar_Button) zoneControl).JavaScript_setSelected();
				}
				
			return string.Empty;
		}

		#endregion

		#region Generated Event Handlers
		
		/// <summary>
		/// Adds only the hidden selection input. Button and tools children come from the markup,
		/// since ParseChildren(false) turns the inner tags into child controls.
		/// </summary>
		protected override void CreateChildControls()
			{
			base.CreateChildControls();
			
			_selectedButtonTextBox = new HtmlInputHidden();
			// Building the ID from this bar's ClientID gives each bar its own field. Its Name is
			// the form key the SelectedButtonId getter reads on postback.
			_selectedButtonTextBox.ID = ClientID + "_selButton";
			Controls.Add(_selectedButtonTextBox);
			}
		
		protected override void Render(HtmlTextWriter expandedwriter)
			{
			if (!Visible)
				{
				return;
				}

			// An existing CompressionWriter is reused instead of being wrapped a second time.
			CompressionWriter writer = expandedwriter is CompressionWriter ? (CompressionWriter) expandedwriter : new CompressionWriter(expandedwriter);

			// Performance: these result in a search of collections... I know this is stupid.. but all properties force a EnsureChildControl()
			CheckParentsAndChildren();
			EnsureChildControls();

			// Performance: this result in a search of collections.. and then issue a scripts on startup if not set
			string id = this.SelectedButtonId;
			this.SelectedButtonId = id;
			
			if (HtmlComments) { writer.Write( "\r\n\r\n<!-- Global Top Nav Bar Start :\t "); writer.Write(ClientID); writer.Write( "\r\n\t ======================== -->\r\n"); }

			// Rendered explicitly because this Render never renders the child collection as a
			// whole. Buttons, tools and menus are each written by the helpers below.
			_selectedButtonTextBox.RenderControl(writer);
			
			RenderNavBar(writer);
			RenderFunctionUsedOnItemChange(writer);
			
			if (HtmlComments) { writer.Write( "\r\n<!-- Global Top Nav Bar End :  "); writer.Write(ClientID); writer.Write( "\r\n\t ====================== -->\r\n"); }
			}

		/// <summary>
		/// Throws on any direct child other than a button, tools, the hidden input or a
		/// LiteralControl, which covers the text between tags in markup. It also records facts used
		/// later by the getter and by the rendering methods. These flags are only ever set here,
		/// never cleared.
		/// </summary>
		private void CheckParentsAndChildren()
			{
			if (HasControls())
				{
				int l = Controls.Count;
				for (int i = 0 ; i < l ; ++i)
					{
					if (Controls[i].ClientID != null)
						{						
						if (! (Controls[i] is GTopNavBar_Button || Controls[i] is GTopNavBar_Tools|| Controls[i] is System.Web.UI.HtmlControls.HtmlInputHidden || Controls[i] is LiteralControl ) )
							{
							throw new System.ApplicationException( "GTopNavBar (" + ClientID + ") must have GTopNavBar_Button child. Currently has " + Controls[i].GetType() + " (" + (Controls[i].ClientID) + ").");
							}

						if (Controls[i] is GTopNavBar_Button && Controls[i].Visible)
							{
							hasButtons = true;
							
							// Later matches overwrite earlier ones, so if two visible buttons are
							// marked selected in markup, the second one becomes the default.
							if (((GTopNavBar_Button) Controls[i]).Internal_SelectedInHtml)
								{
								// used if no selectedID is set
								idSelectedInHtmlByChild = Controls[i].ClientID;
								}
							}

						if (Controls[i] is GTopNavBar_Tools && Controls[i].Visible)
							{
							hasTools = true;
							// Only one tools control is rendered. With several visible ones, the
							// index of the last one is kept.
							indexTools = i;
							}
						}
					}
				}
			}
		
		/// <summary>
		/// Writes a single script block holding up to three wrapper functions, and opens and closes
		/// it only when at least one of the three names is set. Each wrapper checks typeof before
		/// calling, so a function missing from the page is skipped in the browser. Example: the
		/// name onNav and ClientID nav give function OnItemSelect_nav(item,control){ if (typeof
		/// onNav=='function') onNav(item,control,'GTopNavBar');}.
		/// </summary>
		private void RenderFunctionUsedOnItemChange(HtmlTextWriter writer)
			{
			if (JavaScriptFunctionNameCalledOnItemChange.Length > 0 || Internal_GlobalJavaScriptFunctionNameCalledOnItemChange.Length > 0 || Internal_GlobalJavaScriptFunctionNameCalledOnSubItemChange.Length > 0)
				{
				writer.Write( "\r\n<script type=\"text/javascript\">");
				}
							
			if (JavaScriptFunctionNameCalledOnItemChange.Length > 0)
				{
				writer.Write( "\r\n\tfunction OnItemSelect_"); writer.Write(ClientID); writer.Write( "(item,control){ if (typeof "); writer.Write( JavaScriptFunctionNameCalledOnItemChange ); writer.Write( "=='function') "); writer.Write( JavaScriptFunctionNameCalledOnItemChange ); writer.Write( "(item,control,'GTopNavBar');}");
				}
			
			if (Internal_GlobalJavaScriptFunctionNameCalledOnItemChange.Length > 0)
				{
				writer.Write( "\r\n\tfunction gOnItemSelect_"); writer.Write(ClientID); writer.Write( "(item,control){ if (typeof "); writer.Write( Internal_GlobalJavaScriptFunctionNameCalledOnItemChange ); writer.Write( "=='function') "); writer.Write( Internal_GlobalJavaScriptFunctionNameCalledOnItemChange ); writer.Write( "(item,control,'GTopNavBar');}");
				}
							
			// The sub-item wrapper takes no arguments and passes empty strings for item and
			// control.
			if (Internal_GlobalJavaScriptFunctionNameCalledOnSubItemChange.Length > 0)
				{
				writer.Write( "\r\n\tfunction gOnItemSelect_sub_"); writer.Write(ClientID); writer.Write( "(){ if (typeof "); writer.Write( Internal_GlobalJavaScriptFunctionNameCalledOnSubItemChange ); writer.Write( "=='function') "); writer.Write( Internal_GlobalJavaScriptFunctionNameCalledOnSubItemChange ); writer.Write( "('','','GTopNavBar');}");
				}
			
			if (JavaScriptFunctionNameCalledOnItemChange.Length > 0 || Internal_GlobalJavaScriptFunctionNameCalledOnItemChange.Length > 0 || Internal_GlobalJavaScriptFunctionNameCalledOnSubItemChange.Length > 0)
				{
				writer.Write( "\r\n</script>\r\n");
				}
			}


		private void RenderBarHeight(HtmlTextWriter writer)
			{
			if (this.BarShadow)
				{
				writer.Write( "height=\"33px\"");
				}
			else
				{
				writer.Write( "height=\"30px\"");
				}
			}

		/// <summary>
		/// Writes two blocks of img tags pointing at the bar and menu images under
		/// Internal_ImagePath. Each block is written only when StringUtils.IncludePreloadImages
		/// returns true for its key, and it is hidden unless Internal_DisplayPreloadedImages is
		/// set. After the images, a script sets the client state of each visible button.
		/// </summary>
		private void RenderButtonDisplayStatements(HtmlTextWriter writer)
			{
			if (Obrefen.Gardetra.WidgetsServerControls.StringUtils.IncludePreloadImages(Page, "GTopNavBarPreload"))
				{
				if (this.Internal_DisplayPreloadedImages)
					{
					writer.Write( "<div>");
					}
				else
					{
					writer.Write( "<div style=\"display:none;\">");
					}

				writer.Write( "<img alt=\"\" src=\"" ); writer.Write(this.Internal_ImagePath); writer.Write( "GTopNavBar_Selected.gif\"/>");
				writer.Write( "<img alt=\"\" src=\"" ); writer.Write(this.Internal_ImagePath); writer.Write( "GTopNavBar_Unselectable.gif\"/>");
				writer.Write( "<img alt=\"\" src=\"" ); writer.Write(this.Internal_ImagePath); writer.Write( "GTopNavBar_Rollover.gif\"/>");				
				writer.Write( "<img alt=\"\" src=\"" ); writer.Write(this.Internal_ImagePath); writer.Write( "GTopNavBar_Selected_Menu.gif\"/>");
				writer.Write( "<img alt=\"\" src=\"" ); writer.Write(this.Internal_ImagePath); writer.Write( "GTopNavBar_Unselectable_Mnu.gif\"/>");
				writer.Write( "<img alt=\"\" src=\"" ); writer.Write(this.Internal_ImagePath); writer.Write( "GTopNavBar_Rollover_Menu.gif\"/>");
				writer.Write( "</div>");
				}


			if (Obrefen.Gardetra.WidgetsServerControls.StringUtils.IncludePreloadImages(Page, "MenuPreloadImages"))
				{
				if (this.Internal_DisplayPreloadedImages)
					{
					writer.Write( "<div>");
					}
				else
					{
					writer.Write( "<div style=\"display:none;\">");
					}
				
				writer.Write( "<img alt=\"\" src=\"" ); writer.Write(this.Internal_ImagePath); writer.Write( "GTopNavBar_Mnu_TopLeft.gif\"/>");
				writer.Write( "<img alt=\"\" src=\"" ); writer.Write(this.Internal_ImagePath); writer.Write( "GTopNavBar_Mnu_TopCenter.gif\"/>");
				writer.Write( "<img alt=\"\" src=\"" ); writer.Write(this.Internal_ImagePath); writer.Write( "GTopNavBar_Mnu_TopRight.gif\"/>");
				writer.Write( "<img alt=\"\" src=\"" ); writer.Write(this.Internal_ImagePath); writer.Write( "GTopNavBar_Mnu_MidLeft.gif\"/>");
				writer.Write( "<img alt=\"\" src=\"" ); writer.Write(this.Internal_ImagePath); writer.Write( "GTopNavBar_Mnu_MidCenter.gif\"/>");
				writer.Write( "<img alt=\"\" src=\"" ); writer.Write(this.Internal_ImagePath); writer.Write( "GTopNavBar_Mnu_MidRight.gif\"/>");
				writer.Write( "<img alt=\"\" src=\"" ); writer.Write(this.Internal_ImagePath); writer.Write( "GTopNavBar_Mnu_BottomRight.gif\"/>");
				writer.Write( "<img alt=\"\" src=\"" ); writer.Write(this.Internal_ImagePath); writer.Write( "GTopNavBar_Mnu_BottomLeft.gif\"/>");
				writer.Write( "<img alt=\"\" src=\"" ); writer.Write(this.Internal_ImagePath); writer.Write( "GTopNavBar_Mnu_BottomCenter.gif\"/>");
				writer.Write( "<img alt=\"\" src=\"" ); writer.Write(this.Internal_ImagePath); writer.Write( "GTopNavBar_Mnu_Tr.gif\"/>");
				writer.Write( "<img alt=\"\" src=\"" ); writer.Write(this.Internal_ImagePath); writer.Write( "GTopNavBar_Mnu_TrOver.gif\"/>");
				writer.Write( "<img alt=\"\" src=\"" ); writer.Write(this.Internal_ImagePath); writer.Write( "GTopNavBar_Mnu_TrUnsel.gif\"/>");
				writer.Write( "<img alt=\"\" src=\"" ); writer.Write(this.Internal_ImagePath); writer.Write( "GTopNavBar_Mnu_SepCenter.gif\"/>");
				writer.Write( "</div>");
				}
				
			if (HtmlComments) writer.Write( "\r\n<!-- Set State of Butttons -->\r\n<!-- ===================== -->"); 
			writer.Write( "\r\n<script type=\"text/javascript\">\r\n");

			if (HasControls())
				{
				int l = Controls.Count;
				for (int i = 0 ; i < l ; ++i)
					{
					if (Controls[i] is GTopNavBar_Button && Controls[i].Visible)
						{
						// Disabled takes precedence, so a disabled button is never also sent as
						// selected. Hide is checked on its own, so a hidden button can also be
						// disabled or selected. The selected call also passes the hidden field's
						// ClientID.
						if (! ((GTopNavBar_Button) Controls[i]).Enabled)
							{
							writer.Write( "\r\n\tGTopNavBar.Set('"); writer.Write(ClientID); writer.Write( "','"); writer.Write(Controls[i].ClientID); writer.Write( "',null,'disable');");
							}
						else if (((GTopNavBar_Button) Controls[i]).Selected)
							{
							writer.Write( "\r\n\tGTopNavBar.Set('"); writer.Write(ClientID); writer.Write( "','"); writer.Write(Controls[i].ClientID); writer.Write( "','"); writer.Write(Internal_SelectedButtonID); writer.Write( "','selected');");
							}
						
						if (((GTopNavBar_Button) Controls[i]).Hidden)
							{
							writer.Write( "\r\n\tGTopNavBar.Set('"); writer.Write(ClientID); writer.Write( "','"); writer.Write(Controls[i].ClientID); writer.Write( "',null,'hide');");
							}
						}
					}
				}

			writer.Write( "\r\n</script>\r\n");
			}		

		/// <summary>
		/// Despite its parameter name, the writer is used to build a MyHtmlStringWriter. The
		/// visible menus, the submenus and the menu state script are all collected there. The
		/// result is then registered as a startup script keyed by ClientID plus _script instead of
		/// being written inline.
		/// </summary>
		private void RenderMenusSubmenusAndDisplayStatements(HtmlTextWriter ignoredWriter)
			{
			MyHtmlStringWriter writer = new MyHtmlStringWriter(ignoredWriter);
			
			if (HasControls())
				{
				int l = Controls.Count;
				for (int i = 0 ; i < l ; ++i)
					{
					if (Controls[i] is GTopNavBar_Button && Controls[i].Visible && Controls[i].HasControls())
						{
						int m = Controls[i].Controls.Count;
						for (int j = 0 ; j < m ; ++j)
							{
							// Menus are direct children of visible buttons, and submenus are
							// direct children of visible menu items. Both the plain and the Ajax
							// kinds are rendered at each level.
							if ( (Controls[i].Controls[j] is GTopNavBar_Menu || Controls[i].Controls[j] is GTopNavBar_AjaxMenu) )
								{								
								if (Controls[i].Controls[j].Visible)
									{
									Controls[i].Controls[j].RenderControl(writer);

									if (Controls[i].Controls[j].HasControls())
										{
										int k = Controls[i].Controls[j].Controls.Count;
										for (int h = 0 ; h < k ; ++h)
											{
											if (Controls[i].Controls[j].Controls[h] is GTopNavBar_MenuItem || Controls[i].Controls[j].Controls[h] is GTopNavBar_AjaxMenuItem)
												{
												if (Controls[i].Controls[j].Controls[h].Visible && Controls[i].Controls[j].Controls[h].HasControls())
													{
													int n = Controls[i].Controls[j].Controls[h].Controls.Count;
													for (int g = 0 ; g < n ; ++g)
														{
														if (Controls[i].Controls[j].Controls[h].Controls[g] is GTopNavBar_SubMenu || Controls[i].Controls[j].Controls[h].Controls[g] is GTopNavBar_AjaxSubMenu)
															{
															if (Controls[i].Controls[j].Controls[h].Controls[g].Visible)
																{
																Controls[i].Controls[j].Controls[h].Controls[g].RenderControl(writer);
																}
															}
														}														
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
				
			if (HtmlComments) writer.Write( "\r\n<!-- Set State of  Menu Items -->\r\n<!-- ======================== -->"); 
			writer.Write( "\r\n<script type=\"text/javascript\">\r\n");

			if (HasControls())
				{
				int l = Controls.Count;
				for (int i = 0 ; i < l ; ++i)
					{
					if (Controls[i] is GTopNavBar_Button && Controls[i].Visible && Controls[i].HasControls())
						{
						int m = Controls[i].Controls.Count;
						for (int j = 0 ; j < m ; ++j)
							{
							// The state script covers only GTopNavBar_Menu, GTopNavBar_MenuItem,
							// GTopNavBar_SubMenu and GTopNavBar_SubMenuItem. Ajax menus and items
							// get no ItemSet calls here.
							if (Controls[i].Controls[j] is GTopNavBar_Menu && Controls[i].Controls[j].Visible && Controls[i].Controls[j].HasControls())
								{
								int k = Controls[i].Controls[j].Controls.Count;
								for (int h = 0 ; h < k ; ++h)
									{							
									if (Controls[i].Controls[j].Controls[h] is GTopNavBar_MenuItem && Controls[i].Controls[j].Controls[h].Visible)									
										{
										// Unlike buttons, disable and hide are independent checks
										// here, so one item can receive both calls.
										if (! ((GTopNavBar_MenuItem) Controls[i].Controls[j].Controls[h]).Enabled)
											{
											writer.Write( "\r\n\tMenus.ItemSet('"); writer.Write(Controls[i].Controls[j].Controls[h].ClientID); writer.Write( "','disable');");
											}
										
										if (((GTopNavBar_MenuItem) Controls[i].Controls[j].Controls[h]).Hidden)
											{
											writer.Write( "\r\n\tMenus.ItemSet('"); writer.Write(Controls[i].Controls[j].Controls[h].ClientID); writer.Write( "','hide');");
											}
	
										if (Controls[i].Controls[j].Controls[h].HasControls())
											{
											int n = Controls[i].Controls[j].Controls[h].Controls.Count;
											for (int g = 0 ; g < n ; ++g)
												{							
												if (Controls[i].Controls[j].Controls[h].Controls[g] is GTopNavBar_SubMenu && Controls[i].Controls[j].Controls[h].Controls[g].Visible && Controls[i].Controls[j].Controls[h].Controls[g].HasControls())
													{
													int o = Controls[i].Controls[j].Controls[h].Controls[g].Controls.Count;
													for (int f = 0 ; f < o ; ++f)
														{							
														if (Controls[i].Controls[j].Controls[h].Controls[g].Controls[f] is GTopNavBar_SubMenuItem && Controls[i].Controls[j].Controls[h].Controls[g].Controls[f].Visible)
															{
															if (! ((GTopNavBar_SubMenuItem) Controls[i].Controls[j].Controls[h].Controls[g].Controls[f]).Enabled)
																{
																writer.Write( "\r\n\tMenus.ItemSet('"); writer.Write(Controls[i].Controls[j].Controls[h].Controls[g].Controls[f].ClientID); writer.Write( "','disable');");
																}
										
															if (((GTopNavBar_SubMenuItem) Controls[i].Controls[j].Controls[h].Controls[g].Controls[f]).Hidden)
																{
																writer.Write( "\r\n\tMenus.ItemSet('"); writer.Write(Controls[i].Controls[j].Controls[h].Controls[g].Controls[f].ClientID); writer.Write( "','hide');");
																}			
															}
														}
													}
												}															
											}
										}
									}
								}
							}
						}
					}
				}
			writer.Write( "\r\n</script>\r\n");
			
			
			Obrefen.Gardetra.WidgetsServerControls.StringUtils.RegisterStartupScript(Page, ClientID + "_script",  writer.Read());
			}
			
		/// <summary>
		/// Writes only visible buttons, in child order, inside the inner table row that
		/// RenderNavBar opens before this call and closes after it.
		/// </summary>
		private void RenderButtonChildren(HtmlTextWriter writer)
			{
			if (HasControls())
				{
				int l = Controls.Count;
				for (int i = 0 ; i < l ; ++i)
					{
					if (Controls[i] is GTopNavBar_Button && Controls[i].Visible)
						{
						Controls[i].RenderControl(writer);
						}					
					}
				}
			}
			
		/// <summary>
		/// Writes the middle cell, which stretches to width 100% and holds the Text value followed
		/// by the tools control at indexTools. The alignment comes from the tools control's Align,
		/// and right is used when there are no tools or the value is not Left, Center or Right.
		/// With neither text nor tools, the cell gets a non-breaking space so it is not empty.
		/// </summary>
		private void RenderProductNameOrTools(HtmlTextWriter writer)
			{
			bool addId = false;
			
			//is this control or one of its parents a PageLayout? There can be controls between the PageLayout and us.
			Control parent = this;
			bool parentIsPageLayout = false;
			// Walks up the parents until it reaches the Page. Finding a PageLayout anywhere on the
			// way turns on the fixed ids kProdName and kToolBar below.
			for ( ; !(parent is System.Web.UI.Page) ; parent = parent.Parent)
				{
				if (parent is PageLayout)
					{
					parentIsPageLayout = true;
					break;
					}
				}

			writer.Write( "\r\n\t<td width=\"100%\" align=\"");
			if (this.hasTools)
				{
				switch (((GTopNavBar_Tools) Controls[indexTools]).Align)
					{
					case ButtonAlign.Left:
						writer.Write("left");
						break;
					case ButtonAlign.Center:
						writer.Write("center");
						break;
					case ButtonAlign.Right:
						writer.Write("right");
						break;
					default:
						writer.Write("right");
						break;
					}
				}
			else
				{
				writer.Write("right");
				}
			
			writer.Write("\">");
			
			// has something other than gaps
			if ((Text != null && Text.Length != 0)  || hasTools)
				{
				writer.Write( "\r\n\t<table border=\"0\" cellspacing=\"0\" cellpadding=\"0\">\r\n\t<tr>"); 
				
				if (Text != null && Text.Length != 0)
					{
					addId = parentIsPageLayout;
					if (Enabled)
						{
						// When enabled, the text cell gets an onclick from RenderAction. When
						// disabled, it gets the StyledLabelDisabled class and no click handler.
						writer.Write( "\r\n\t<td><img alt=\"\" src=\"" ); writer.Write(Internal_CommonImagePath); writer.Write( "spacer.gif\" width=\"10px\" height=\"1px\" border=\"0\"/></td>\r\n\t<td onclick=\""); RenderAction(writer); writer.Write( "\"");
						writer.Write("\r\n\t\tclass=\"GTopNavBar_ProdName\"" ); if (addId) writer.Write( " id=\"kProdName\"" ); writer.Write( " align=\"right\" nowrap>"); RenderText(writer); writer.Write( "</td>\r\n");
						}
					else
						{
						writer.Write( "\r\n\t<td><img alt=\"\" src=\"" ); writer.Write(Internal_CommonImagePath); writer.Write( "spacer.gif\" width=\"10px\" height=\"1px\" border=\"0\"/></td>\r\n\t<td class=\"GTopNavBar_ProdName  StyledLabelDisabled\""); if (addId) writer.Write( " id=\"kProdName\"" ); writer.Write( " align=\"right\" nowrap>"); RenderText(writer); writer.Write( "</td>\r\n");
						}
					}

				if (hasTools)
					{
					// The kToolBar id needs both a PageLayout ancestor and a tools control whose
					// Type is Auto.
					addId =  parentIsPageLayout && ((GTopNavBar_Tools) Controls[indexTools]).Type == ToolsDisplayType.Auto;
					
					writer.Write( "\r\n\t<td><img alt=\"\" src=\"" ); writer.Write(Internal_CommonImagePath); writer.Write( "spacer.gif\" width=\"10px\" height=\"1px\" border=\"0\"/></td>\r\n\t<td" ); if (addId) writer.Write( " id=\"kToolBar\"" ); writer.Write( " align=\"right\" nowrap>"); 
					Controls[indexTools].RenderControl(writer);
					writer.Write( "</td>\r\n");
					}				

				writer.Write( "\r\n\t</tr>\r\n\t</table>");
				}
			else
				{
				writer.Write( "&nbsp;");
				}
			
			writer.Write( "\r\n\t</td>");
			}

		/// <summary>
		/// Both layouts give the outer table the bar's ClientID and end with a 10px right cap cell.
		/// With buttons, an 11px left cap is followed by a nested table whose row holds the
		/// buttons. Without buttons, a 7px left cap is followed by an 11px spacer cell. The button
		/// state script and the menu startup script come after the table.
		/// </summary>
		private void RenderNavBar(HtmlTextWriter writer)
			{
			if (hasButtons)
				{
				writer.Write( "\r\n<table id=\""); writer.Write(ClientID); writer.Write( "\" class=\"GTopNavBarEn\" width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\">\r\n<tr>\r\n\t<td class=\"GTopNavBarL\" width=\"11px\"><img alt=\"\" src=\"" ); writer.Write(Internal_CommonImagePath); writer.Write( "spacer.gif\" width=\"11px\" "); RenderBarHeight(writer); writer.Write( " border=\"0\"/></td>\r\n\t<td>\r\n\r\n\t<table border=\"0\" cellspacing=\"0\" cellpadding=\"0\">\r\n\t<tr>"); 
				RenderButtonChildren(writer);
				writer.Write( "\r\n\t</tr>\r\n\t</table>\r\n\t</td>\r\n");
				RenderProductNameOrTools(writer);
				writer.Write( "\r\n\t<td class=\"GTopNavBarR\" width=\"10px\"><img alt=\"\" src=\"" ); writer.Write(Internal_CommonImagePath); writer.Write( "spacer.gif\" width=\"10px\" "); RenderBarHeight(writer); writer.Write( " border=\"0\"/></td>\r\n</tr>\r\n</table>\r\n");
				}
			else
				{
				writer.Write( "\r\n<table id=\""); writer.Write(ClientID); writer.Write( "\" class=\"GTopNavBarEn\" width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\">\r\n<tr>\r\n\t<td class=\"GTopNavBarL\" width=\"7px\"><img alt=\"\" src=\"" ); writer.Write(Internal_CommonImagePath); writer.Write( "spacer.gif\" width=\"7px\" "); RenderBarHeight(writer); writer.Write( " border=\"0\"/></td>\r\n\t<td><img alt=\"\" src=\"" ); writer.Write(Internal_CommonImagePath); writer.Write( "spacer.gif\" width=\"11px\" "); RenderBarHeight(writer); writer.Write( " border=\"0\"/></td>\r\n");
				RenderProductNameOrTools(writer);
				writer.Write( "\r\n\t<td class=\"GTopNavBarR\" width=\"10px\"><img alt=\"\" src=\"" ); writer.Write(Internal_CommonImagePath); writer.Write( "spacer.gif\" width=\"10px\" "); RenderBarHeight(writer); writer.Write( " border=\"0\"/></td>\r\n</tr>\r\n</table>\r\n");
				}
			
			RenderButtonDisplayStatements(writer);			
			RenderMenusSubmenusAndDisplayStatements(writer);			
			}
		
		#endregion
		
		#region Private Members
		
		/// <summary>
		/// Created in CreateChildControls. Its Value carries the selected button's ClientID to and
		/// from the browser.
		/// </summary>
		private HtmlInputHidden _selectedButtonTextBox;

		// this is set and reset by the users HTML. It is also used by the RedirectRefresh
		private string idSelectedLater = "";
		
		// this is set by HTML before the Page is created and it is after that we check for it
		private string idSelectedInHtml = "";

		// true once the selection has been assigned after the Page exists
		private bool idSelectedSetByCode = false;
		
		// when there are buttons we can avoid outputing some HMLT.
		private bool hasButtons = false;

		/// <summary>
		/// Set together with indexTools by CheckParentsAndChildren, and indexTools is read only
		/// when this is true.
		/// </summary>
		private bool hasTools = false;
		private int indexTools = 0;
		/// <summary>
		/// ClientID of the last visible button marked selected in markup, used by the
		/// SelectedButtonId getter as its final fallback.
		/// </summary>
		private string idSelectedInHtmlByChild = "";

		#endregion
		}
	}
