/*
 * Client proxy for one SOAP operation, HelloWorld, which takes no arguments and returns a string.
 * It can be called synchronously, or asynchronously through the Begin/End pair, where End receives
 * the IAsyncResult that Begin returned.
 */
using System.Diagnostics;
using System.Xml.Serialization;
using System;
using System.Web.Services.Protocols;
using System.Web.Services;

namespace Web.HelloService {


	/// <remarks/>
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Web.Services.WebServiceBindingAttribute(Name="Service1Soap", Namespace="http://tempuri.org/")]
	public class Service1 : System.Web.Services.Protocols.SoapHttpClientProtocol {
		
		/// <remarks/>
		public Service1() {
			// Default endpoint; callers may change Url before calling.
			this.Url = "http://localhost/Indiana/HelloService/Service1.asmx";
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/HelloWorld", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public string HelloWorld() {
			// An empty argument array is sent because the operation takes no parameters.
			object[] results = this.Invoke("HelloWorld", new object[0]);
			// The operation's return value is the first element of the results.
			return ((string)(results[0]));
		}
		
		/// <remarks/>
		public System.IAsyncResult BeginHelloWorld(System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("HelloWorld", new object[0], callback, asyncState);
		}
		
		/// <remarks/>
		public string EndHelloWorld(System.IAsyncResult asyncResult) {
			// Blocks until the call started by BeginHelloWorld completes.
			object[] results = this.EndInvoke(asyncResult);
			return ((string)(results[0]));
		}
	}
}
