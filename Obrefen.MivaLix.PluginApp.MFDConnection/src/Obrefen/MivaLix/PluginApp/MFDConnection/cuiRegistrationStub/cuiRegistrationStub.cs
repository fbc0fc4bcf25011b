/*
 * Declares the SOAP client for the CUI registration web service and some of the message classes it
 * uses. Each operation appears as a synchronous method plus a Begin/End pair. Every one passes the
 * operation name and a one-element argument array to Invoke or BeginInvoke and casts the first
 * returned element to the expected type. The binding is document/literal and bare, so each request
 * object becomes the whole SOAP body element in the cuiregistration namespace. The client derives
 * from WebServicesClientProtocol in Microsoft.Web.Services2, not from the SoapHttpClientProtocol
 * used by the template client. The empty GetInterfaceVersionRequest and ListRegistrationsRequest
 * classes carry no fields. ListRegistrationsResponseElement pairs a name with an int checksum, and
 * GetRegistrationResponse pairs a Registration entry with an int checksum.
 * MFDConnection.GetRegistration returns that same GetRegistrationResponse type.
 */
using System.Xml.Serialization;
using System.Diagnostics;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Protocols;
using Microsoft.Web.Services2;

namespace Obrefen.MivaLix.PluginApp.MFDConnection.cuiRegistrationStub
{

	/// <remarks/>
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Web.Services.WebServiceBindingAttribute(Name="CUIRegistration", Namespace="http://www.obrefen.com/webservices/office/cuiregistration/1")]
	public class CUIRegistrationService : WebServicesClientProtocol 
	{
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		public CUIRegistrationService() 
		{
			// Default endpoint only: unless Url is changed after construction, every call goes to
			// the local machine over plain http.
			this.Url = "http://localhost/webservices/office/cuiregistration/1";
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
		[return: System.Xml.Serialization.XmlElement("InterfaceVersion", Namespace="http://www.obrefen.com/webservices/office/cuiregistration/1")]
		public InterfaceVersion GetInterfaceVersion([System.Xml.Serialization.XmlElement(Namespace="http://www.obrefen.com/webservices/office/cuiregistration/1")] GetInterfaceVersionRequest GetInterfaceVersionRequest) 
		{
			// The string name selects the operation, and the request object is serialized as the
			// body element in the registration namespace.
			object[] results = this.Invoke("GetInterfaceVersion", new object[] {
																				   GetInterfaceVersionRequest});
			// There is one return value, so results[0] holds the deserialized InterfaceVersion,
			// and a reply of another type fails this cast.
			return ((InterfaceVersion)(results[0]));
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		public System.IAsyncResult BeginGetInterfaceVersion(GetInterfaceVersionRequest GetInterfaceVersionRequest, System.AsyncCallback callback, object asyncState) 
		{
			// Returns at once; the reply is collected by passing the returned IAsyncResult to
			// EndGetInterfaceVersion.
			return this.BeginInvoke("GetInterfaceVersion", new object[] {
																			GetInterfaceVersionRequest}, callback, asyncState);
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		public InterfaceVersion EndGetInterfaceVersion(System.IAsyncResult asyncResult) 
		{
			// Waits for the call begun by BeginGetInterfaceVersion and throws here if that call
			// failed.
			object[] results = this.EndInvoke(asyncResult);
			return ((InterfaceVersion)(results[0]));
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
		[return: System.Xml.Serialization.XmlElement("ChecksumResponse", Namespace="http://www.obrefen.com/webservices/office/cuiregistration/1")]
		public ChecksumResponse PutRegistration([System.Xml.Serialization.XmlElement(Namespace="http://www.obrefen.com/webservices/office/cuiregistration/1")] PutRegistrationRequest PutRegistrationRequest) 
		{
			// The registration request goes out as the bare body, and the reply element is a
			// ChecksumResponse.
			object[] results = this.Invoke("PutRegistration", new object[] {
																			   PutRegistrationRequest});
			// The cast expects exactly the ChecksumResponse named in the return attribute above.
			return ((ChecksumResponse)(results[0]));
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		public System.IAsyncResult BeginPutRegistration(PutRegistrationRequest PutRegistrationRequest, System.AsyncCallback callback, object asyncState) {
			// Must be finished with EndPutRegistration using this same IAsyncResult to obtain the
			// checksum reply.
			return this.BeginInvoke("PutRegistration", new object[] {
																		PutRegistrationRequest}, callback, asyncState);
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		public ChecksumResponse EndPutRegistration(System.IAsyncResult asyncResult) {
			// A fault raised by the asynchronous put surfaces as an exception here, not in
			// BeginPutRegistration.
			object[] results = this.EndInvoke(asyncResult);
			return ((ChecksumResponse)(results[0]));
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
		[return: System.Xml.Serialization.XmlElement("VoidResponse", Namespace="http://www.obrefen.com/webservices/office/cuiregistration/1")]
		public VoidResponse DeleteRegistration([System.Xml.Serialization.XmlElement(Namespace="http://www.obrefen.com/webservices/office/cuiregistration/1")] DeleteRegistrationRequest DeleteRegistrationRequest) {
			// The reply is a VoidResponse, so the outcome is known only from whether this call
			// throws.
			object[] results = this.Invoke("DeleteRegistration", new object[] {
																				  DeleteRegistrationRequest});
			// The VoidResponse is cast and returned even though callers have nothing to read from
			// it.
			return ((VoidResponse)(results[0]));
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		public System.IAsyncResult BeginDeleteRegistration(DeleteRegistrationRequest DeleteRegistrationRequest, System.AsyncCallback callback, object asyncState) {
			// Starts the delete without blocking; EndDeleteRegistration must be called to observe
			// a failure.
			return this.BeginInvoke("DeleteRegistration", new object[] {
																		   DeleteRegistrationRequest}, callback, asyncState);
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		public VoidResponse EndDeleteRegistration(System.IAsyncResult asyncResult) {
			// Rethrows any failure of the delete started by BeginDeleteRegistration.
			object[] results = this.EndInvoke(asyncResult);
			return ((VoidResponse)(results[0]));
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
		[return: System.Xml.Serialization.XmlElement("ChecksumResponse", Namespace="http://www.obrefen.com/webservices/office/cuiregistration/1")]
		public ChecksumResponse UpdateRegistration([System.Xml.Serialization.XmlElement(Namespace="http://www.obrefen.com/webservices/office/cuiregistration/1")] UpdateRegistrationRequest UpdateRegistrationRequest) {
			// Same ChecksumResponse reply as PutRegistration, but the request type is
			// UpdateRegistrationRequest.
			object[] results = this.Invoke("UpdateRegistration", new object[] {
																				  UpdateRegistrationRequest});
			return ((ChecksumResponse)(results[0]));
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		public System.IAsyncResult BeginUpdateRegistration(UpdateRegistrationRequest UpdateRegistrationRequest, System.AsyncCallback callback, object asyncState) {
			// Pairs with EndUpdateRegistration, which returns the checksum reply.
			return this.BeginInvoke("UpdateRegistration", new object[] {
																		   UpdateRegistrationRequest}, callback, asyncState);
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		public ChecksumResponse EndUpdateRegistration(System.IAsyncResult asyncResult) {
			// Blocks until the update finishes, then returns its reply or throws its error.
			object[] results = this.EndInvoke(asyncResult);
			return ((ChecksumResponse)(results[0]));
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
		[return: System.Xml.Serialization.XmlElement("GetRegistrationResponse", Namespace="http://www.obrefen.com/webservices/office/cuiregistration/1")]
		public GetRegistrationResponse GetRegistration([System.Xml.Serialization.XmlElement(Namespace="http://www.obrefen.com/webservices/office/cuiregistration/1")] GetRegistrationRequest GetRegistrationRequest) {
			// Reads one registration; the reply pairs the Registration entry with its int
			// checksum.
			object[] results = this.Invoke("GetRegistration", new object[] {
																			   GetRegistrationRequest});
			// The returned object is the GetRegistrationResponse that
			// MFDConnection.GetRegistration hands back to its own callers.
			return ((GetRegistrationResponse)(results[0]));
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		public System.IAsyncResult BeginGetRegistration(GetRegistrationRequest GetRegistrationRequest, System.AsyncCallback callback, object asyncState) {
			// Pairs with EndGetRegistration for the same reply without blocking the caller.
			return this.BeginInvoke("GetRegistration", new object[] {
																		GetRegistrationRequest}, callback, asyncState);
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		public GetRegistrationResponse EndGetRegistration(System.IAsyncResult asyncResult) {
			// Any fault from the asynchronous read is thrown here.
			object[] results = this.EndInvoke(asyncResult);
			return ((GetRegistrationResponse)(results[0]));
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
		[return: System.Xml.Serialization.XmlArray("ListRegistrationsResponse", Namespace="http://www.obrefen.com/webservices/office/cuiregistration/1")]
		[return: System.Xml.Serialization.XmlArrayItem("element", IsNullable=false, Namespace="http://www.obrefen.com/webservices/office/cuiregistration/1")]
		public ListRegistrationsResponseElement[] ListRegistrations([System.Xml.Serialization.XmlElement(Namespace="http://www.obrefen.com/webservices/office/cuiregistration/1")] ListRegistrationsRequest ListRegistrationsRequest) {
			// The reply is an XML array named ListRegistrationsResponse whose items are "element"
			// nodes. With IsNullable=false, null items are left out instead of being written as
			// nil.
			object[] results = this.Invoke("ListRegistrations", new object[] {
																				 ListRegistrationsRequest});
			// Each array item holds one registration's name and checksum.
			return ((ListRegistrationsResponseElement[])(results[0]));
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		public System.IAsyncResult BeginListRegistrations(ListRegistrationsRequest ListRegistrationsRequest, System.AsyncCallback callback, object asyncState) {
			// Pairs with EndListRegistrations, which returns the same array.
			return this.BeginInvoke("ListRegistrations", new object[] {
																		  ListRegistrationsRequest}, callback, asyncState);
		}
    
		/// <remarks/>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		public ListRegistrationsResponseElement[] EndListRegistrations(System.IAsyncResult asyncResult) 
		{
			// Waits for the list call and returns its array, or throws if the call failed.
			object[] results = this.EndInvoke(asyncResult);
			return ((ListRegistrationsResponseElement[])(results[0]));
		}
	}
    
	/// <remarks/>
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/webservices/office/cuiregistration/1")]
	public class GetInterfaceVersionRequest {
	}
    
	/// <remarks/>
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/webservices/office/cuiregistration/1")]
	public class ListRegistrationsResponseElement {
    
		/// <remarks/>
		public string name;
    
		/// <remarks/>
		public int checksum;
	}
    
	/// <remarks/>
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/webservices/office/cuiregistration/1")]
	public class ListRegistrationsRequest {
	}
    
	/// <remarks/>
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/webservices/office/cuiregistration/1")]
	public class GetRegistrationResponse {
    
		/// <remarks/>
		public Registration entry;
    
		/// <remarks/>
		public int checksum;
	}
}
