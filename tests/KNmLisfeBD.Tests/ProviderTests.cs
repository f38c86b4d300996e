using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using Xunit;

namespace KNmLisfeBD.Tests
{
    public class ProviderTests
    {
        [Fact]
        public void ReadingAProvider()
        {
            ServiceHost host = Server.Open(out int port);
            KNmLisfe client = Server.Client(port);
            object owner = null;
            int count;
            foreach (string row in new[] { "1,Ana", "2,Luis", "3,Ana Maria" })
                client.AS_ApplyUpdates("Leer", row, 0, out count, ref owner);

            Assert.Contains("Leer", ((string)client.AS_GetProviderNames()).Split(','));
            object parameters = "Ana";
            // The parameter is the filter: only rows containing it come back, joined by newlines,
            // so the first and third rows give a count of 2.
            Assert.Equal("1,Ana\n3,Ana Maria", client.AS_GetRecords("Leer", -1, out count, 0, null, ref parameters, ref owner));
            Assert.Equal(2, count);
            // On return the parameter holds an empty string instead of the filter, so it is set
            // again before the next read.
            Assert.Equal("", parameters);
            parameters = "Ana";
            // A count of 1 stops after the first match, while -1 sets no limit.
            Assert.Equal("1,Ana", client.AS_GetRecords("Leer", 1, out count, 0, null, ref parameters, ref owner));
            parameters = DBNull.Value;
            Assert.Equal("1,Ana\n2,Luis\n3,Ana Maria", client.AS_GetRecords("Leer", -1, out count, 0, null, ref parameters, ref owner));
            Assert.Equal(3, count);
            Assert.Equal(3, client.AS_GetParams("Leer", ref owner));
            Assert.Equal("2,Luis", client.AS_RowRequest("Leer", 1, 0, ref owner));
            Assert.Equal("a,1", client.AS_DataRequest("Leer", new object[] { "a", 1 }));
            Assert.Equal("", client.AS_DataRequest("Leer", DBNull.Value));
            host.Close();
        }

        [Fact]
        public void WritingAProvider()
        {
            ServiceHost host = Server.Open(out int port);
            KNmLisfe client = Server.Client(port);
            object owner = null;
            int errors;

            Assert.Equal(DBNull.Value, client.AS_ApplyUpdates("Escribir", "1,Ana", 0, out errors, ref owner));
            Assert.Equal(0, errors);
            client.AS_ApplyUpdates("Escribir", "2,Luis", 0, out errors, ref owner);
            object parameters = null;
            client.AS_Execute("Escribir", "Ana", ref parameters, ref owner);
            // AS_Execute removes every row containing the command text and passes back how many it
            // removed: one of the two rows goes.
            Assert.Equal(1, parameters);
            Assert.Equal(1, client.AS_GetParams("Escribir", ref owner));

            ServiceHost lossy = Server.Open(out int lossyPort);
            new LoseReply(lossy, "AS_ApplyUpdates");
            Assert.Throws<COMException>(() => Server.Client(lossyPort).AS_ApplyUpdates("Escribir", "3,Eva", 0, out errors, ref owner));
            // The caller saw a failure, yet the server had already stored the new row, so the
            // count is two.
            Assert.Equal(2, client.AS_GetParams("Escribir", ref owner));
            lossy.Close();
            host.Close();
        }

        [Fact]
        public void ServerFaultsReachTheCallerAsComException()
        {
            ServiceHost host = Server.Open(out int port);
            KNmLisfe client = Server.Client(port);
            object owner = null, parameters = DBNull.Value;
            int count;
            Assert.Equal("Unknown provider Nada", Assert.Throws<COMException>(() => client.AS_GetRecords("Nada", -1, out count, 0, null, ref parameters, ref owner)).Message);

            KNmLisfe anonymous = new KNmLisfe();
            anonymous.Set_Appserver("localhost", port.ToString());
            Assert.Equal("No login in this session", Assert.Throws<COMException>(() => anonymous.AS_GetProviderNames()).Message);
            host.Close();
        }
    }
}
