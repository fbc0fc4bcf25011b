/*
 * Renders an HTML select that lists the available skins and stores the visitor's choice. During
 * Render, SetSkin reads the value posted under the control's ClientID. It saves that value either
 * to a cookie (User applicability) or to the current user's registry key (Application), then
 * redirects to the same path. The stored choice is read back through CookieSkin or RegistrySkin,
 * each cached in ViewState, and the matching option is marked as selected. Options come from
 * embedded resources whose names contain "settings.xml" and from "skin_*" directories under the
 * asset path; each list is sorted and filtered by a comma-separated exclusion setting. Each
 * option's label is the Name element in the skin's settings XML whose Language attribute matches
 * the thread culture or the browser's preferred languages.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using System.Xml.XPath;
using System.Reflection;
using Microsoft.Win32;

namespace Obrefen.Gardetra.WidgetsServerControls
{
	/// <summary>
	/// Widget Server Control : SkinSelector
	/// </summary>
	[
		DefaultProperty("Skin"),
		ToolboxData("<{0}:SkinSelector runat=server></{0}:SkinSelector>"),
		ParseChildren(false)
	]
	public class SkinSelector : WidgetWithSkin
	{
		/// <summary>
		/// Set in Render from the cookie or the registry before any option is written; the render
		/// helpers compare skin names against it to mark the selected option. Null or empty means
		/// nothing is stored, which causes a leading "--label--" placeholder for the default Skin.
		/// </summary>
		private string skinSelected;

		/// <summary>
		///  Determines Applicability of Skin
		/// </summary>
		[
		Category("Behavior"),
		Description("Applicability of Skin Setting {Application, User}"),
		Bindable(true),
		DefaultValue(SkinApplicabilityType.User)
		]
		public virtual SkinApplicabilityType SkinApplicability
		{
			get
			{
				object val = ViewState["SkinApplicability"];
				return (val == null) ? SkinApplicabilityType.User : (SkinApplicabilityType)val;
			}
			set
			{
				ViewState["SkinApplicability"] = value;	
			}
		}

		/// <summary>
		///  Determines Source for the Language for Skin Names
		/// </summary>
		[
		Category("Behavior"),
		Description("Source of the Language {Browser, Thread}"),
		Bindable(true),
		DefaultValue(LanguageSourceType.Browser)
		]
		public virtual LanguageSourceType LanguageSource
		{
			get
			{
				object val = ViewState["LanguageSource"];
				return (val == null) ? LanguageSourceType.Browser : (LanguageSourceType)val;
			}
			set
			{
				ViewState["LanguageSource"] = value;	
			}
		}

		/// <summary>
		/// Determines if a selection in the select box generates an automatic Post Back.
		/// </summary>
		[
		Category("Behavior"),
		Description("Automatically postback to the server when selection is changed."),
		Bindable(true),
		DefaultValue(true)
		]
		public virtual bool AutoPostBack
		{
			get
			{
				object val = ViewState["AutoPostBack"];
				return (val == null) ? true : (bool)val;
			}
			set
			{
				ViewState["AutoPostBack"] = value;	
			}
		}

		/// <summary>
		/// Determines Width of the Control
		/// </summary>
		[
		Category("Appearance"),
		Description("Width of the Control."),
		Bindable(true),
		DefaultValue("")
		]
		public virtual Unit Width
		{
			get
			{
				object val = ViewState["Width"];
				return (val == null) ? Unit.Empty : new Unit((string)val);
			}
			set
			{
				// Stored in ViewState as its string form, for example "150px", and parsed back
				// into a Unit on every get.
				ViewState["Width"] = value.ToString();	
			}
		}

		/// <summary>
		/// Returns the ViewState copy when it is non-empty; otherwise reads the cookie and caches
		/// the result, even null. A null or empty cached value therefore causes the cookie to be
		/// read again on the next access.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		private string CookieSkin
		{
			get
			{
				string sCookieSkin = null;
				sCookieSkin = (string)ViewState["CookieSkin"];
				if (sCookieSkin != null && sCookieSkin.Length > 0)
					return sCookieSkin;
				else
				{
					HttpCookieCollection cookies = HttpContext.Current.Request.Cookies;
					// The cookie name is the application path plus a suffix, for example
					// "/shop_GardetraSkin", so separate applications on one host keep separate
					// choices.
					HttpCookie mytgskinCookie = cookies[HttpContext.Current.Request.ApplicationPath + "_GardetraSkin"];
					if (mytgskinCookie != null)
						sCookieSkin = mytgskinCookie.Value; 
					ViewState["CookieSkin"] = sCookieSkin;
					return sCookieSkin;
				}
			}
		}

		/// <summary>
		/// Uses the same ViewState caching as CookieSkin, but reads the "Skin" value from the
		/// current user's registry. CreateSubKey creates the key if it is missing, so even a first
		/// read leaves an empty key behind. The result is null when no value exists.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		private string RegistrySkin
		{
			get
			{
				string sRegistrySkin = null;
				sRegistrySkin = (string)ViewState["RegistrySkin"];
				if (sRegistrySkin != null && sRegistrySkin.Length > 0)
					return sRegistrySkin;
				else
				{
					RegistryKey key = Registry.CurrentUser;
					// Lowercases the application path and drops its first character, the leading
					// slash; "/Shop" gives "Software\Obrefen\shop".
					string Path = @"Software\Obrefen\" + HttpContext.Current.Request.ApplicationPath.ToLower().Substring(1);
					key = key.CreateSubKey(Path);
					sRegistrySkin = (string)key.GetValue("Skin",sRegistrySkin);
					key.Close();
					ViewState["RegistrySkin"] = sRegistrySkin;
					return sRegistrySkin;
				}
			}
		}


		/// <summary>
		/// This method creates an EmptyControlCollection to operate.
		/// </summary>
		protected override ControlCollection CreateControlCollection()
		{
			// EmptyControlCollection rejects child controls, so the control cannot hold nested
			// markup.
			return new EmptyControlCollection(this);
		}

		private void SetSkin()
		{
			// The form field is named after ClientID because Render writes name=ClientID on the
			// select. A missing or empty value, such as the placeholder option, leaves the stored
			// skin unchanged.
			String SkinNameSelected = HttpContext.Current.Request.Form.Get(ClientID);
			if (SkinNameSelected == null || SkinNameSelected.Length < 1)
				return;

			if (SkinApplicability == SkinApplicabilityType.User)
			{
				// A cookie is written only when the choice differs from the stored one. It lasts
				// 365 days on path "/", and the redirect to AbsolutePath (query string dropped)
				// makes the next request carry it. Response.Redirect with one argument ends the
				// current response.
				if (SkinNameSelected != CookieSkin)
				{
					HttpCookie mytgskinCookie = new HttpCookie(HttpContext.Current.Request.ApplicationPath + "_GardetraSkin");
					mytgskinCookie.Expires = DateTime.Now.AddDays(365);
					mytgskinCookie.Secure = false;
					mytgskinCookie.Path = "/";
					mytgskinCookie.Value = SkinNameSelected;
					HttpContext.Current.Response.Cookies.Add(mytgskinCookie);
					HttpContext.Current.Response.Redirect(HttpContext.Current.Request.Url.AbsolutePath);
				}
			}
			else
			{
				// Application mode stores the choice in the registry for the process's user. It
				// then expires any per-user cookie, with an empty value and Expires set to now, so
				// an earlier per-user choice is not left behind.
				if (SkinNameSelected != RegistrySkin)
				{
					RegistryKey key = Registry.CurrentUser;
					string Path = @"Software\Obrefen\" + HttpContext.Current.Request.ApplicationPath.ToLower().Substring(1);
					key = key.CreateSubKey(Path);
					key.SetValue("Skin",SkinNameSelected);
					key.Close();
					varRegistrySkin = SkinNameSelected;
					HttpCookie mytgskinCookie = new HttpCookie(HttpContext.Current.Request.ApplicationPath + "_GardetraSkin");
					mytgskinCookie.Expires = DateTime.Now;
					mytgskinCookie.Secure = false;
					mytgskinCookie.Path = "/";
					mytgskinCookie.Value = "";
					HttpContext.Current.Response.Cookies.Add(mytgskinCookie);
					HttpContext.Current.Response.Redirect(HttpContext.Current.Request.Url.AbsolutePath);
				}
			}
		}
		
		/// <summary>
		/// Finds resources whose names contain ".skin_&lt;name&gt;.configuration.settings.xml" and
		/// loads each with XmlResolver null, so no external resources are fetched. With
		/// SelectedOnly, it writes only the inherited Skin as an empty-valued "--label--" option.
		/// Otherwise it writes an option valued with the name and marks it selected when it equals
		/// skinSelected.
		/// </summary>
		private void RenderSkinDirectoryResource(System.Web.UI.HtmlTextWriter writer, string name, string[] res, bool SelectedOnly)
		{
			string CheckName = ".skin_" + name + ".configuration.settings.xml";
			foreach (string name1 in res)
			{
				if (name1.IndexOf(CheckName) != -1)
				{
					Assembly asm = Assembly.GetExecutingAssembly();
					Stream stream = asm.GetManifestResourceStream(name1);
					XmlDocument xmlDoc = new XmlDocument();
					xmlDoc.XmlResolver = null;
					xmlDoc.Load(stream);
					XmlElement root = xmlDoc.DocumentElement;
					// This return leaves the whole method, not just the current resource.
					if (SelectedOnly && name != this.Skin)
						return;
					if (SelectedOnly)
						writer.Write("\r\n\t\t\t\t<option value=\"\" selected>--");
					else
					{
						writer.Write("\r\n\t\t\t\t<option value=\"");
						writer.Write(name);
						writer.Write("\"");
						if (name == skinSelected)
							writer.Write(" selected");
						writer.Write(">");
					}
					// Collects the Language attribute of every SkinNames/Name element, with room
					// for up to 100 entries.
					string[] LanguageSupport = new string[100];
					int iLanguageSupport = 0;
					foreach (XmlNode nSkin0 in root.ChildNodes)
					{
						if (nSkin0.NodeType == XmlNodeType.Element && nSkin0.Name == "SkinNames")
						{
							foreach (XmlNode nSkinN0 in nSkin0.ChildNodes)
							{
								if (nSkinN0.NodeType == XmlNodeType.Element && nSkinN0.Name == "Name")
									LanguageSupport[iLanguageSupport++] = nSkinN0.Attributes["Language"].Value;
							}
						}
					}
					// "??" stays in place when nothing matches, so no label is written and the
					// option is blank. Browser mode tries each Accept-Language entry in order
					// against every supported language, using the entry's first two characters
					// lowercased. For example, "de-CH,fr;q=0.8" against {"fr","en"} gives "fr".
					// Attributes must be lowercase two-letter codes to match.
					string Language = "??";
					if (LanguageSource == LanguageSourceType.Thread)
						Language = System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName.ToLower();
					else
					{
						String[]UserLanguages = HttpContext.Current.Request.UserLanguages;
						bool Found = false;
						if (UserLanguages != null)
						{
							int UserLanguagesLength = UserLanguages.Length;
							if (UserLanguagesLength > 0)
							{
								for (int iUserLanguages = 0; iUserLanguages < UserLanguagesLength && !Found; iUserLanguages++)
								{
									for (int iLanguageSupported = 0; iLanguageSupported < iLanguageSupport && !Found; iLanguageSupported++)
									{
										if (UserLanguages[iUserLanguages].Length >= 2 && UserLanguages[iUserLanguages].Substring(0,2).ToLower() == LanguageSupport[iLanguageSupported])
										{
											Language = UserLanguages[iUserLanguages].Substring(0,2).ToLower();
											Found = true;
										}
									}
								}
							}
						}
					}

					// Writes the InnerXml of every Name in the chosen language, so markup inside a
					// name is emitted as it is, and several matches are concatenated.
					foreach (XmlNode nSkin1 in root.ChildNodes)
					{
						if (nSkin1.NodeType == XmlNodeType.Element && nSkin1.Name == "SkinNames")
						{
							foreach (XmlNode nSkinN1 in nSkin1.ChildNodes)
							{
								if (nSkinN1.NodeType == XmlNodeType.Element && nSkinN1.Name == "Name" && (Language == nSkinN1.Attributes["Language"].Value))
									writer.Write(nSkinN1.InnerXml);
							}
						}
					}
					if (SelectedOnly)
						writer.Write("--</option>");
					else
						writer.Write("</option>");
				}
			}
		}
		
		/// <summary>
		/// The skin name is the directory name after the five-character "skin_" prefix; "skin_Blue"
		/// gives "Blue". The label comes from settings.xml in the first "config*" subdirectory,
		/// falling back to the bare name when either one is missing. Regular options end with " *",
		/// which sets them apart from embedded skins.
		/// </summary>
		private void RenderSkinDirectoryExternal(System.Web.UI.HtmlTextWriter writer, DirectoryInfo dir, bool SelectedOnly)
		{
			string skinName = dir.Name.Substring(5);
			if (SelectedOnly && skinName != this.Skin)
				return;
			if (SelectedOnly)
				writer.Write("\r\n\t\t\t\t<option value=\"\" selected>--");
			else
			{
				writer.Write("\r\n\t\t\t\t<option value=\"");
				writer.Write(skinName);
				writer.Write("\"");
				if (skinName == skinSelected)
					writer.Write(" selected");
				writer.Write(">");
			}

			DirectoryInfo[] dircfgArray = dir.GetDirectories("config*");
			if (dircfgArray.Length > 0)
			{
				FileInfo[] dircfgfileArray = dircfgArray[0].GetFiles("settings.xml");
				if (dircfgfileArray.Length > 0)
				{
					string dircfgfile = dircfgfileArray[0].FullName;
					XmlDocument xmlDoc = new XmlDocument();
					xmlDoc.XmlResolver = null;
					xmlDoc.Load(dircfgfile);
					XmlElement root = xmlDoc.DocumentElement;
					string[] LanguageSupport = new string[100];
					int iLanguageSupport = 0;
					foreach (XmlNode nSkin0 in root.ChildNodes)
					{
						if (nSkin0.NodeType == XmlNodeType.Element && nSkin0.Name == "SkinNames")
						{
							foreach (XmlNode nSkinN0 in nSkin0.ChildNodes)
							{
								if (nSkinN0.NodeType == XmlNodeType.Element && nSkinN0.Name == "Name")
									LanguageSupport[iLanguageSupport++] = nSkinN0.Attributes["Language"].Value;
							}
						}
					}
					string Language = "??";
					if (LanguageSource == LanguageSourceType.Thread)
						Language = System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName.ToLower();
					else
					{
						String[]UserLanguages = HttpContext.Current.Request.UserLanguages;
						bool Found = false;
						if (UserLanguages != null)
						{
							int UserLanguagesLength = UserLanguages.Length;
							if (UserLanguagesLength > 0)
							{
								for (int iUserLanguages = 0; iUserLanguages < UserLanguagesLength && !Found; iUserLanguages++)
								{
									for (int iLanguageSupported = 0; iLanguageSupported < iLanguageSupport && !Found; iLanguageSupported++)
									{
										if (UserLanguages[iUserLanguages].Length >= 2 && UserLanguages[iUserLanguages].Substring(0,2).ToLower() == LanguageSupport[iLanguageSupported])
										{
											Language = UserLanguages[iUserLanguages].Substring(0,2).ToLower();
											Found = true;
										}
									}
								}
							}
						}
					}

					foreach (XmlNode nSkin1 in root.ChildNodes)
					{
						if (nSkin1.NodeType == XmlNodeType.Element && nSkin1.Name == "SkinNames")
						{
							foreach (XmlNode nSkinN1 in nSkin1.ChildNodes)
							{
								if (nSkinN1.NodeType == XmlNodeType.Element && nSkinN1.Name == "Name" && (Language == nSkinN1.Attributes["Language"].Value))
									writer.Write(nSkinN1.InnerXml);
							}
						}
					}
				}
				else writer.Write(skinName);
			}
			else writer.Write(skinName);
			if (SelectedOnly)
				writer.Write("--</option>");
			else
				writer.Write(" *</option>");

		}

		/// <summary>
		/// Render this control to the output parameter specified.
		/// </summary>
		/// <param name="expandedwriter"> The HTML writer to write out to </param>
		protected override void Render(HtmlTextWriter expandedwriter)
		{
			if (this.Visible == false)
				return;
			// Wraps the writer in a CompressionWriter unless it already is one.
			CompressionWriter writer = (expandedwriter is CompressionWriter) ? (CompressionWriter)expandedwriter : new CompressionWriter(expandedwriter);

			// The list is split on commas without trimming, so "a, b" yields " b", which matches
			// no skin.
			string exSkins = StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.ExcludedSkins");
			string[] exSkinsArray = null;
			if (exSkins != null && exSkins.Length > 0)
				exSkinsArray = exSkins.Split(',');

			if (Obrefen.Gardetra.WidgetsServerControls.WidgetWithSkin.HtmlComments == true)
			{
				writer.Write("\r\n\r\n<!-- Skin Selector Start :  ");
				writer.Write(ClientID);
				writer.Write("\r\n\t =================== -->\r\n\t\t");
			}
			// In design mode only an empty select is written, and no cookie, registry or resource
			// access happens.
			if (Obrefen.Gardetra.WidgetsServerControls.WidgetWithSkin.InDesignMode == true)
			{
				writer.Write("\r\n\t\t\t<select name=\"");
				writer.Write(ClientID);
				writer.Write("\" id=\"");
				writer.Write(ClientID);
				writer.Write("\" size=\"1\"></select>");
			}
			else
			{
				// SetSkin must run before skinSelected is read, so that a new choice is saved, and
				// the response redirected, before the old stored value is used.
				SetSkin();
				if (SkinApplicability == SkinApplicabilityType.User)
					skinSelected = CookieSkin;
				else
					skinSelected = RegistrySkin;

				writer.Write("\r\n\t\t\t<select name=\"");
				writer.Write(ClientID);
				writer.Write("\" id=\"");
				writer.Write(ClientID);
				writer.Write("\" size=\"1\"");
				// Submits the first form in the document, which is not necessarily the form that
				// holds this control.
				if (AutoPostBack)
					writer.Write(" onchange=\"document.forms[0].submit();\"");
				if (Width.IsEmpty == false)
				{
						writer.Write(" style=\"width:");
						writer.Write(Width);
						writer.Write(";\"");
				}
				writer.Write(">");

				Assembly asm = Assembly.GetExecutingAssembly();
				string[] res = asm.GetManifestResourceNames();

				// The first pass counts settings resources to size the array, and the second pass
				// extracts the names. The name is the text between ".skin_" and the next dot;
				// "A.skin_Blue.configuration.settings.xml" gives "Blue".
				int settingsCount = 0;
				for (int i = 0; i < res.Length; i++)
					if (res[i].IndexOf("settings.xml") != -1)
						settingsCount++;
				string[] settings = new string[settingsCount];
				int j = 0;
				for (int i = 0; i < res.Length; i++)
				{
					if (res[i].IndexOf("settings.xml") != -1)
					{
						int skinNameSubStrStart = res[i].IndexOf(".skin_") + ".skin_".Length;
						int skinNameSubStrEnd = res[i].IndexOf(".", skinNameSubStrStart);
						string skinName = res[i].Substring(skinNameSubStrStart, (skinNameSubStrEnd - skinNameSubStrStart));
						settings[j++] =  skinName;
					}
				}
	

				// Bubble sort using culture-sensitive, case-sensitive comparison; the directory
				// list below is sorted case-insensitively instead.
				bool swapped;
				do
				{
					swapped = false;
					for (int i = 0; i < settingsCount-1; i++)
					{
						if (string.Compare(settings[i],settings[i + 1]) > 0)
						{
							string tmpSw = settings[i];
							settings[i] = settings[i + 1];
							settings[i+1] = tmpSw;
							swapped = true;
						}
					}
				} while (swapped);

				// With no stored choice, a placeholder for the inherited default Skin comes first
				// and is selected. Posting its empty value leaves everything as it is.
				if (skinSelected == null || skinSelected.Length == 0)
					for (int i = 0; i < settingsCount; i++)
						RenderSkinDirectoryResource(writer, settings[i], res, true);
	
				// Skins in the exclusion list are skipped unless they are the current selection,
				// compared case-insensitively, so a stored excluded skin still appears.
				for (int i = 0; i < settingsCount; i++)
				{
					bool skinExcluded = false;
					if (exSkinsArray != null)
						for (int j0 = 0; j0 < exSkinsArray.Length; j0++)
						{
							string s0 = exSkinsArray[j0].ToLower();
							string s1 = settings[i].ToLower();
							if (s0 == s1)
								if (skinSelected == null || s1 != skinSelected.ToLower())
								{
									skinExcluded = true;
									break;
								}
						}
					if (skinExcluded == false)
						RenderSkinDirectoryResource(writer, settings[i], res, false);
				}

				string dirName = null;
				// The setting is appended directly to the physical application path, so it must be
				// a relative path ending in a separator, like the "assets/" default.
				dirName = StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.AssetPath");
				if (dirName == null || dirName.Length == 0)
					dirName = "assets/";
				string sPhysicalApplicationPath = HttpContext.Current.Request.PhysicalApplicationPath;
				string combine = sPhysicalApplicationPath + dirName;
				DirectoryInfo dir = new DirectoryInfo(combine);
				if (dir.Exists)
				{
					DirectoryInfo[] dirList = dir.GetDirectories("skin_*");
					if (dirList.Length > 0)
					{
						do
						{
							swapped = false;
							for (int i = 0; i < dirList.Length - 1; i++)
							{
								if (System.String.Compare(dirList[i].Name, dirList[i + 1].Name, true, System.Globalization.CultureInfo.InvariantCulture) > 0)
								{
									DirectoryInfo tmpSw = dirList[i];
									dirList[i] = dirList[i + 1];
									dirList[i + 1] = tmpSw;
									swapped = true;
								}
							}
						} while (swapped);

						// The same placeholder rule as for embedded skins. When skinSelected is
						// empty, placeholders may be written from both sources, but each helper
						// writes one only for a name equal to Skin.
						if (skinSelected == null || skinSelected.Length == 0)
							foreach (DirectoryInfo d in dirList)
								RenderSkinDirectoryExternal(writer, d, true);

						// External skins are excluded by the same case-insensitive rule, using the
						// directory name without its "skin_" prefix.
						foreach (DirectoryInfo d in dirList)
						{
							bool skinExcluded = false;
							if (exSkinsArray != null)
								for (int j1 = 0; j1 < exSkinsArray.Length; j1++)
								{
									string s0 = exSkinsArray[j1].ToLower();
									string s1 = d.Name.Substring(5).ToLower();
									if (s0 == s1)
										if (skinSelected == null || s1 != skinSelected.ToLower())
										{
											skinExcluded = true;
											break;
										}
								}
							if (skinExcluded == false)
								RenderSkinDirectoryExternal(writer, d, false);
						}
					}
				}
				writer.Write("\r\n\t\t\t</select>\r\n");
			}
			if (Obrefen.Gardetra.WidgetsServerControls.WidgetWithSkin.HtmlComments == true)
				writer.Write("\r\n<!-- Skin Selector End\r\n\t ================= -->\r\n\r\n");

		}
	}
}
