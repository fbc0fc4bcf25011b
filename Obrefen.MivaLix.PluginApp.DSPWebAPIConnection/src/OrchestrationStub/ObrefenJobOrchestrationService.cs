/*
 * A SOAP client proxy built on SoapHttpClientProtocol that sends job requests to an orchestration
 * web service. Each remote operation comes in three forms. A synchronous method blocks inside
 * Invoke, while a Begin/End pair starts the call through BeginInvoke and collects the outcome with
 * EndInvoke on the IAsyncResult that Begin returned. ProcessJob and CancelJob are declared
 * one-way, so they return nothing and no reply body is read. IsJobRunning waits for a response and
 * unboxes its first result. The endpoint comes from Url, which the constructor sets and callers
 * may overwrite before any call.
 */
namespace Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.OrchestrationStub {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Xml;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="Obrefen Job Orchestration ServiceSoap", Namespace="http://www.obrefen.com/dsp/2002/orchestrator")]
    public class ObrefenJobOrchestrationService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public ObrefenJobOrchestrationService() {
            // Every operation below posts to this default endpoint unless Url is reassigned first.
            this.Url = "http://localhost/apollodsp/hercules/PlatformServices/Orchestration.asmx";
        }

        /// <summary>
        /// OneWay=true means the client does not wait for a response body, so whatever happens
        /// while the job is processed is not reported back through this call.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.obrefen.com/dsp/2002/orchestrator/ProcessJob", RequestNamespace="http://www.obrefen.com/dsp/2002/orchestrator", OneWay=true, Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ProcessJob(System.Xml.XmlNode jobNode) {
            // The array order must match the parameter list, because Invoke serializes the
            // arguments by position against this method's signature.
            this.Invoke("ProcessJob", new object[] {
                        jobNode});
        }
        
        public System.IAsyncResult BeginProcessJob(System.Xml.XmlNode jobNode, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ProcessJob", new object[] {
                        jobNode}, callback, asyncState);
        }
        
        /// <summary>
        /// Pass the IAsyncResult returned by BeginProcessJob. Nothing is returned because the
        /// operation is one-way, but EndInvoke still rethrows any exception raised while sending.
        /// </summary>
        public void EndProcessJob(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.obrefen.com/dsp/2002/orchestrator/CancelJob", RequestNamespace="http://www.obrefen.com/dsp/2002/orchestrator", OneWay=true, Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CancelJob(System.Guid jobId) {
            this.Invoke("CancelJob", new object[] {
                        jobId});
        }

        public System.IAsyncResult BeginCancelJob(System.Guid jobId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CancelJob", new object[] {
                        jobId}, callback, asyncState);
        }

        public void EndCancelJob(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Unlike the two one-way operations, this one declares a ResponseNamespace and blocks
        /// until the reply element carrying the boolean arrives.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.obrefen.com/dsp/2002/orchestrator/IsJobRunning", RequestNamespace="http://www.obrefen.com/dsp/2002/orchestrator", ResponseNamespace="http://www.obrefen.com/dsp/2002/orchestrator", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsJobRunning(System.Guid jobId) {
            object[] results = this.Invoke("IsJobRunning", new object[] {
                        jobId});
            // Invoke returns the deserialized return value at index 0, and the cast unboxes it.
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginIsJobRunning(System.Guid jobId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IsJobRunning", new object[] {
                        jobId}, callback, asyncState);
        }
        
        public bool EndIsJobRunning(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Unboxed the same way as the synchronous form.
            return ((bool)(results[0]));
        }
    }
}
