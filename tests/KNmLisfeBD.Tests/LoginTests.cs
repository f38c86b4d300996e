/*
 * Checks each outcome of ProgramLogin: accepted, rejected for an empty password, and tried after
 * the host has closed.
 */
using System.ServiceModel;
using Xunit;

namespace KNmLisfeBD.Tests
{
    public class LoginTests
    {
        [Fact]
        public void LoginReportsAcceptedRejectedAndLostConnection()
        {
            ServiceHost host = Server.Open(out int port);
            KNmLisfe client = new KNmLisfe();
            client.Set_Appserver("localhost", port.ToString());
            object dataOut;
            string error;

            Assert.Equal(0, client.ProgramLogin(new object[] { "ana", "secret" }, out dataOut, out error));
            Assert.Equal(new object[] { "ana" }, (object[])dataOut);
            Assert.Equal("", error);

            Assert.Equal(1, client.ProgramLogin(new object[] { "ana", "" }, out dataOut, out error));
            Assert.Equal("User and password are required", error);

            host.Close();
            // A lost connection still returns 0, so only the non-empty error tells it apart from
            // success.
            Assert.Equal(0, client.ProgramLogin(new object[] { "ana", "secret" }, out dataOut, out error));
            Assert.False(string.IsNullOrEmpty(error));
        }
    }
}
