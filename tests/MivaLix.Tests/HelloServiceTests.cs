using Xunit;

namespace MivaLix.Tests
{
	/// <summary>
	/// The web app's client of the hello service, against the service's stand-in the start command serves.
	/// </summary>
	public class HelloServiceTests
	{
		[Fact]
		public void HelloWorldAnswers()
		{
			Assert.Equal("Hello World", new global::Web.HelloService.Service1().HelloWorld());
		}
	}
}
