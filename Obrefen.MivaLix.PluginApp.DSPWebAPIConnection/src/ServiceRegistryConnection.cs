using System;
using System.Net;
using System.Collections;

using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.SvcRegStub;

namespace Obrefen.MivaLix.PluginApp.DSPWebAPIConnection {
  /// <summary> Provides API to ListBrowseableServices web service. </summary>
  public class ServiceRegistryConnection : DSPWebAPIConnection {
    /// <summary> Constants for Service Registry Reader web service. </summary>
    private const string SVC_REG_URL_ENDPT = "WorkflowManagementWebServices/ServiceRegistryReader.asmx";

    /// <summary> ServicesRegistryReader web client stub. </summary>
    private ServiceRegistryReader _svcRegRdr = null;

    /// <summary> Constructor. </summary>
    /// <param name="credentials">Service Registry web service user credentials.</param>
    public ServiceRegistryConnection(System.Net.ICredentials credentials) :
      base(credentials,new ServiceRegistryReader(),SVC_REG_URL_ENDPT) {
      // This throws InvalidCastException if _stub is anything but a ServiceRegistryReader.
      _svcRegRdr = (ServiceRegistryReader) _stub;
    }

    /// <summary>
    ///   <para> Get list of browseable services.
    ///          Service must specify "ListDocuments" and at least one of these
    ///          in its service registration:
    ///            -"StoreDocument"
    ///            -"SendDocument"
    ///          [from API "ListAllServices()"]
    ///   </para>
    /// </summary>
    /// <returns>List of browseable services</returns>
    public SSServiceData[] ListBrowseableServices() {
      string                cn = "ServiceRegistryConnection.SSServiceData";
      ServiceUserData[] svcDatas = null;

      try {
        svcDatas = _svcRegRdr.ListAllServices();
      } catch(Exception ex) {
        // The call only throws whatever ProcessException returns, so callers never see the raw web
        // service exception here.
        throw ProcessException(ex,cn);
      }

      // A null reply is logged and returned as an empty array, so callers never get null.
      if(svcDatas == null) {
        Logger.LogWarning(cn,"Got null result from ListAllServices web service call",new string[] {});
        return new SSServiceData[] {};
      }

      ArrayList alSvcs = new ArrayList(svcDatas.Length);
      foreach(ServiceUserData svcData in svcDatas) {
        // A service with no action list cannot qualify and is skipped.
        if(svcData.serviceType != null) {
          bool  bListDocs = false;
          bool  bStorOrSend = false;
          // Flags are only ever set, so repeated actions do no harm. For example, {ListDocuments,
          // SendDocument} qualifies, while {ListDocuments} or {StoreDocument, SendDocument} alone
          // does not.
          foreach(ServiceActions action in svcData.serviceType) {
            switch(action) {

            case ServiceActions.ListDocuments:
              bListDocs = true;
              break;

            case ServiceActions.StoreDocument: case ServiceActions.SendDocument:
              bStorOrSend = true;
              break;

            default:
              break;
            }
          }

          if(bListDocs && bStorOrSend) {
            SSServiceData SSSvcData = new SSServiceData(svcData);
            alSvcs.Add(SSSvcData);
          }
        }
      }

      SSServiceData[] svcDataArray = (SSServiceData[]) alSvcs.ToArray(typeof(SSServiceData));
      return svcDataArray;
    }
  }
}
