<%-- Stand-in for the hello service that the web app's Web.HelloService.Service1 calls, served by the start command as /Indiana/HelloService: its one call, HelloWorld --%>
<%@ WebService Language="C#" Class="Indiana.HelloService.Service1" %>
using System.Web.Services;

namespace Indiana.HelloService
{
	[WebService(Namespace = "http://tempuri.org/")]
	public class Service1 : WebService
	{
		[WebMethod]
		public string HelloWorld()
		{
			return "Hello World";
		}
	}
}
