/*
 * Declares the SOAP client for the template-management web service, together with its message
 * classes. Every operation appears three ways: a synchronous call that hands the operation name
 * and a one-element array to SoapHttpClientProtocol.Invoke and casts results[0], and a Begin/End
 * pair over BeginInvoke and EndInvoke. Messages are document/literal and bare, so each request
 * object becomes the SOAP body element in the template_management namespace. Put, replace and the
 * default-template writes return a ChecksumResponse holding an int TemplateChecksum. Replace,
 * delete and the default-template replace and restore requests send an int priorChecksum. The
 * default-template requests also carry a password and a serviceName marked IsNullable, so a null
 * name is written as a nil element rather than omitted.
 */
using System.Xml.Serialization;
using System.Diagnostics;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace Obrefen.MivaLix.PluginApp.MFDConnection.templateManagementStub
{
	/// <remarks/>
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Web.Services.WebServiceBindingAttribute(Name="TalriraTemplateRepositorySoapBinding", Namespace="http://www.obrefen.com/webservices/office/template_management/1/")]
	public class TalriraTemplateManagementService : System.Web.Services.Protocols.SoapHttpClientProtocol {
    
		/// <summary>
		/// Sets only the default endpoint; calls reach another host only after Url is reassigned.
		/// </summary>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		public TalriraTemplateManagementService() {
			// Plain http to localhost with a trailing slash; this address is used whenever Url is
			// left unchanged.
			this.Url = "http://localhost/webservices/office/template_management/1/";
		}
    
		/// <summary>
		/// Lists the service's templates, each as a TemplateEntry holding TemplateName and
		/// TemplateChecksum. The reply is an XML array named TemplateEntries, and IsNullable=false
		/// keeps null items from being written as nil elements.
		/// </summary>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
		[return: System.Xml.Serialization.XmlArray("TemplateEntries", Namespace="http://www.obrefen.com/webservices/office/template_management/1/")]
		[return: System.Xml.Serialization.XmlArrayItem(IsNullable=false, Namespace="http://www.obrefen.com/webservices/office/template_management/1/")]
		public TemplateEntry[] ListTemplates([System.Xml.Serialization.XmlElement(Namespace="http://www.obrefen.com/webservices/office/template_management/1/")] ListTemplatesRequest ListTemplatesRequest) {
			// ListTemplatesRequest has no fields, so the body element sent here is empty.
			object[] results = this.Invoke("ListTemplates", new object[] {
																			 ListTemplatesRequest});
			// results[0] is the deserialized array, and a reply of another shape fails this cast.
			return ((TemplateEntry[])(results[0]));
		}
    
		/// <summary>
		/// Starts the listing without waiting; pass the returned IAsyncResult to EndListTemplates
		/// to get the entries.
		/// </summary>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		public System.IAsyncResult BeginListTemplates(ListTemplatesRequest ListTemplatesRequest, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("ListTemplates", new object[] {
																	 ListTemplatesRequest}, callback, asyncState);
		}
    
		/// <summary>
		/// Must be given the IAsyncResult from BeginListTemplates, not from a different Begin
		/// method, because the cast below expects a TemplateEntry array.
		/// </summary>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		public TemplateEntry[] EndListTemplates(System.IAsyncResult asyncResult) {
			// Waits for the call to finish and throws here if it failed, including on a SOAP
			// fault.
			object[] results = this.EndInvoke(asyncResult);
			return ((TemplateEntry[])(results[0]));
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
		[return: System.Xml.Serialization.XmlElement("GetTemplateResponse", Namespace="http://www.obrefen.com/webservices/office/template_management/1/")]
		public GetTemplateResponse GetTemplate([System.Xml.Serialization.XmlElement(Namespace="http://www.obrefen.com/webservices/office/template_management/1/")] GetTemplateRequest GetTemplateRequest) {
			// One request object becomes the whole body, so GetTemplateRequest's single field is
			// the only input.
			object[] results = this.Invoke("GetTemplate", new object[] {
																		   GetTemplateRequest});
			// Casts the single returned object to GetTemplateResponse.
			return ((GetTemplateResponse)(results[0]));
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		public System.IAsyncResult BeginGetTemplate(GetTemplateRequest GetTemplateRequest, System.AsyncCallback callback, object asyncState) {
			// Pairs with EndGetTemplate, which yields the same content and checksum.
			return this.BeginInvoke("GetTemplate", new object[] {
																	GetTemplateRequest}, callback, asyncState);
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		public GetTemplateResponse EndGetTemplate(System.IAsyncResult asyncResult) {
			// Blocks until the read completes; errors from the asynchronous call surface here.
			object[] results = this.EndInvoke(asyncResult);
			return ((GetTemplateResponse)(results[0]));
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
		[return: System.Xml.Serialization.XmlElement("ChecksumResponse", Namespace="http://www.obrefen.com/webservices/office/template_management/1/")]
		public ChecksumResponse PutTemplate([System.Xml.Serialization.XmlElement(Namespace="http://www.obrefen.com/webservices/office/template_management/1/")] PutTemplateRequest PutTemplateRequest) {
			// The request's templateName and templateContent become child elements of the body.
			object[] results = this.Invoke("PutTemplate", new object[] {
																		   PutTemplateRequest});
			// The reply's TemplateChecksum is the only value returned from a put.
			return ((ChecksumResponse)(results[0]));
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		public System.IAsyncResult BeginPutTemplate(PutTemplateRequest PutTemplateRequest, System.AsyncCallback callback, object asyncState) {
			// Asynchronous form of the put; EndPutTemplate returns the same ChecksumResponse.
			return this.BeginInvoke("PutTemplate", new object[] {
																	PutTemplateRequest}, callback, asyncState);
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		public ChecksumResponse EndPutTemplate(System.IAsyncResult asyncResult) {
			// Throws here if the asynchronous put failed, otherwise returns its checksum reply.
			object[] results = this.EndInvoke(asyncResult);
			return ((ChecksumResponse)(results[0]));
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
		[return: System.Xml.Serialization.XmlElement("ChecksumResponse", Namespace="http://www.obrefen.com/webservices/office/template_management/1/")]
		public ChecksumResponse ReplaceTemplate([System.Xml.Serialization.XmlElement(Namespace="http://www.obrefen.com/webservices/office/template_management/1/")] ReplaceTemplateRequest ReplaceTemplateRequest) {
			// All three request fields travel in the single body element.
			object[] results = this.Invoke("ReplaceTemplate", new object[] {
																			   ReplaceTemplateRequest});
			// Same ChecksumResponse type as PutTemplate, read from results[0].
			return ((ChecksumResponse)(results[0]));
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		public System.IAsyncResult BeginReplaceTemplate(ReplaceTemplateRequest ReplaceTemplateRequest, System.AsyncCallback callback, object asyncState) {
			// Pairs with EndReplaceTemplate for the resulting checksum.
			return this.BeginInvoke("ReplaceTemplate", new object[] {
																		ReplaceTemplateRequest}, callback, asyncState);
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		public ChecksumResponse EndReplaceTemplate(System.IAsyncResult asyncResult) {
			// Waits for the replace and rethrows any error it raised.
			object[] results = this.EndInvoke(asyncResult);
			return ((ChecksumResponse)(results[0]));
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
		[return: System.Xml.Serialization.XmlElement("VoidResponse", Namespace="http://www.obrefen.com/webservices/office/template_management/1/")]
		public VoidResponse DeleteTemplate([System.Xml.Serialization.XmlElement(Namespace="http://www.obrefen.com/webservices/office/template_management/1/")] DeleteTemplateRequest DeleteTemplateRequest) {
			// Both request fields go out in the body; nothing useful comes back beyond completion.
			object[] results = this.Invoke("DeleteTemplate", new object[] {
																			 DeleteTemplateRequest});
			// The empty VoidResponse is still cast and returned for symmetry with the other
			// operations.
			return ((VoidResponse)(results[0]));
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		public System.IAsyncResult BeginDeleteTemplate(DeleteTemplateRequest DeleteTemplateRequest, System.AsyncCallback callback, object asyncState) {
			// Starts the delete without blocking; call EndDeleteTemplate to learn whether it
			// failed.
			return this.BeginInvoke("DeleteTemplate", new object[] {
																	   DeleteTemplateRequest}, callback, asyncState);
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		public VoidResponse EndDeleteTemplate(System.IAsyncResult asyncResult) {
			// Failure of the asynchronous delete is reported only through an exception thrown
			// here.
			object[] results = this.EndInvoke(asyncResult);
			return ((VoidResponse)(results[0]));
		}
    
		#region default template management calls - not used by MivaLix
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
		[return: System.Xml.Serialization.XmlElement("GetTemplateResponse", Namespace="http://www.obrefen.com/webservices/office/template_management/1/")]
		public GetTemplateResponse GetDefaultTemplate([System.Xml.Serialization.XmlElement(Namespace="http://www.obrefen.com/webservices/office/template_management/1/")] GetDefaultTemplateRequest GetDefaultTemplateRequest) {
			// GetDefaultTemplateRequest's nullable serviceName is the only value in the body.
			object[] results = this.Invoke("GetDefaultTemplate", new object[] {
																				  GetDefaultTemplateRequest});
			// Casts to the shared GetTemplateResponse type, not to a default-specific one.
			return ((GetTemplateResponse)(results[0]));
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		public System.IAsyncResult BeginGetDefaultTemplate(GetDefaultTemplateRequest GetDefaultTemplateRequest, System.AsyncCallback callback, object asyncState) {
			// Pairs with EndGetDefaultTemplate.
			return this.BeginInvoke("GetDefaultTemplate", new object[] {
																		   GetDefaultTemplateRequest}, callback, asyncState);
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		public GetTemplateResponse EndGetDefaultTemplate(System.IAsyncResult asyncResult) {
			// Returns the default template's content and checksum, or throws if the call failed.
			object[] results = this.EndInvoke(asyncResult);
			return ((GetTemplateResponse)(results[0]));
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
		[return: System.Xml.Serialization.XmlElement("ChecksumResponse", Namespace="http://www.obrefen.com/webservices/office/template_management/1/")]
		public ChecksumResponse ReplaceDefaultTemplate([System.Xml.Serialization.XmlElement(Namespace="http://www.obrefen.com/webservices/office/template_management/1/")] ReplaceDefaultTemplateRequest ReplaceDefaultTemplateRequest) {
			// All four request fields travel in one body element.
			object[] results = this.Invoke("ReplaceDefaultTemplate", new object[] {
																					  ReplaceDefaultTemplateRequest});
			// Returns the new TemplateChecksum from the reply.
			return ((ChecksumResponse)(results[0]));
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		public System.IAsyncResult BeginReplaceDefaultTemplate(ReplaceDefaultTemplateRequest ReplaceDefaultTemplateRequest, System.AsyncCallback callback, object asyncState) {
			// Pairs with EndReplaceDefaultTemplate.
			return this.BeginInvoke("ReplaceDefaultTemplate", new object[] {
																			   ReplaceDefaultTemplateRequest}, callback, asyncState);
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		public ChecksumResponse EndReplaceDefaultTemplate(System.IAsyncResult asyncResult) {
			// Blocks until the replace finishes and rethrows its error, if any.
			object[] results = this.EndInvoke(asyncResult);
			return ((ChecksumResponse)(results[0]));
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
		[return: System.Xml.Serialization.XmlElement("ChecksumResponse", Namespace="http://www.obrefen.com/webservices/office/template_management/1/")]
		public ChecksumResponse RestoreDefaultTemplate([System.Xml.Serialization.XmlElement(Namespace="http://www.obrefen.com/webservices/office/template_management/1/")] RestoreDefaultTemplateRequest RestoreDefaultTemplateRequest) {
			// No template text is sent, so the service decides what the default becomes.
			object[] results = this.Invoke("RestoreDefaultTemplate", new object[] {
																					  RestoreDefaultTemplateRequest});
			// The returned checksum reflects the template left in place after the restore.
			return ((ChecksumResponse)(results[0]));
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		public System.IAsyncResult BeginRestoreDefaultTemplate(RestoreDefaultTemplateRequest RestoreDefaultTemplateRequest, System.AsyncCallback callback, object asyncState) {
			// Pairs with EndRestoreDefaultTemplate.
			return this.BeginInvoke("RestoreDefaultTemplate", new object[] {
																			   RestoreDefaultTemplateRequest}, callback, asyncState);
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		public ChecksumResponse EndRestoreDefaultTemplate(System.IAsyncResult asyncResult) {
			// Throws here if the asynchronous restore failed.
			object[] results = this.EndInvoke(asyncResult);
			return ((ChecksumResponse)(results[0]));	
		}
		#endregion
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
		[return: System.Xml.Serialization.XmlElement("InterfaceVersion", Namespace="http://www.obrefen.com/webservices/office/template_management/1/")]
		public InterfaceVersion GetInterfaceVersion([System.Xml.Serialization.XmlElement(Namespace="http://www.obrefen.com/webservices/office/template_management/1/")] GetInterfaceVersionRequest GetInterfaceVersionRequest) {
			// An empty GetInterfaceVersionRequest still fills the body as its element.
			object[] results = this.Invoke("GetInterfaceVersion", new object[] {
																				   GetInterfaceVersionRequest});
			// The cast uses this namespace's InterfaceVersion class, declared below.
			return ((InterfaceVersion)(results[0]));
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		public System.IAsyncResult BeginGetInterfaceVersion(GetInterfaceVersionRequest GetInterfaceVersionRequest, System.AsyncCallback callback, object asyncState) {
			// Pairs with EndGetInterfaceVersion on this same client.
			return this.BeginInvoke("GetInterfaceVersion", new object[] {
																			GetInterfaceVersionRequest}, callback, asyncState);
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		public InterfaceVersion EndGetInterfaceVersion(System.IAsyncResult asyncResult) {
			// Waits for the version call and returns its three numbers, or throws if it failed.
			object[] results = this.EndInvoke(asyncResult);
			return ((InterfaceVersion)(results[0]));
		}
	}
    
	/// <remarks/>
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/webservices/office/template_management/1/")]
	public class ListTemplatesRequest {
	}
    
	/// <remarks/>
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/webservices/office/template_management/1/")]
	public class InterfaceVersion {
		/// <remarks/>
		public short MajorVersion;
		/// <remarks/>
		public short MinorVersion;
		/// <remarks/>
		public short Revision;
	}
    
	/// <remarks/>
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/webservices/office/template_management/1/")]
	public class GetInterfaceVersionRequest {
	}
    
	#region default template management calls - not used by MivaLix
	/// <remarks/>
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/webservices/office/template_management/1/")]
	public class RestoreDefaultTemplateRequest {
		/// <remarks/>
		public int priorChecksum;
    
		/// <remarks/>
		public string password;
    
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public string serviceName;
	}
    
	/// <remarks/>
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/webservices/office/template_management/1/")]
	public class ReplaceDefaultTemplateRequest {
		/// <remarks/>
		public int priorChecksum;
    
		/// <remarks/>
		public string templateContent;
    
		/// <remarks/>
		public string password;
    
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public string serviceName;
	}
    
	/// <remarks/>
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/webservices/office/template_management/1/")]
	public class GetDefaultTemplateRequest {
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public string serviceName;
	}
	#endregion

	/// <remarks/>
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/webservices/office/template_management/1/")]
	public class VoidResponse {
	}
    
	/// <remarks/>
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/webservices/office/template_management/1/")]
	public class DeleteTemplateRequest {
    
		/// <remarks/>
		public string templateName;
    
		/// <remarks/>
		public int priorChecksum;
	}
    
	/// <remarks/>
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/webservices/office/template_management/1/")]
	public class ReplaceTemplateRequest {
    
		/// <remarks/>
		public string templateName;
    
		/// <remarks/>
		public string templateContent;
    
		/// <remarks/>
		public int priorChecksum;
	}
    
	/// <remarks/>
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/webservices/office/template_management/1/")]
	public class ChecksumResponse {
    
		/// <remarks/>
		public int TemplateChecksum;
	}
    
	/// <remarks/>
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/webservices/office/template_management/1/")]
	public class PutTemplateRequest {
    
		/// <remarks/>
		public string templateName;
    
		/// <remarks/>
		public string templateContent;
	}
    
	/// <remarks/>
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/webservices/office/template_management/1/")]
	public class GetTemplateResponse {
    
		/// <remarks/>
		public string TemplateContent;
    
		/// <remarks/>
		public int TemplateChecksum;
	}
    
	/// <remarks/>
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/webservices/office/template_management/1/")]
	public class GetTemplateRequest {
    
		/// <remarks/>
		public string templateName;
	}
    
	/// <remarks/>
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/webservices/office/template_management/1/")]
	public class TemplateEntry {
    
		/// <remarks/>
		public string TemplateName;
    
		/// <remarks/>
		public int TemplateChecksum;
	}
}
