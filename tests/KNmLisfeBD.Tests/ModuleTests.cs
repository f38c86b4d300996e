using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using Xunit;

namespace KNmLisfeBD.Tests
{
    public class ModuleTests
    {
        /// <summary>
        /// Fits EjecutarSQL, Procesar and Progreso alike, so the loop puts all three through the
        /// same checks.
        /// </summary>
        private delegate int Call(object pDataIn, out object pDataOut, out string pStError);

        [Fact]
        public void ServerDateIsTheServersClock()
        {
            ServiceHost host = Server.Open(out int port);
            DateTime before = DateTime.Now;
            DateTime date = Server.Client(port).BuscarFechaServidor();
            Assert.InRange(date, before.AddSeconds(-1), DateTime.Now.AddSeconds(1));
            host.Close();
        }

        [Fact]
        public void ModuleCalls()
        {
            ServiceHost host = Server.Open(out int port);
            KNmLisfe client = Server.Client(port);
            object dataOut;
            string error;

            client.AsignaEmpresa(new object[] { "E01" });
            client.BuscarPathProgramaArreglo(new object[] { "nom", "con" }, "", "", "", out dataOut);
            Assert.Equal(new object[] { "E01/nom", "E01/con" }, dataOut);
            Assert.Equal(2, client.Generic(new object[] { "a", 1 }, out dataOut));
            Assert.Equal(new object[] { 1, "a" }, dataOut);
            foreach (Call call in new Call[] { client.EjecutarSQL, client.Procesar, client.Progreso })
            {
                Assert.Equal(0, call(new object[] { "a", 1 }, out dataOut, out error));
                Assert.Equal(new object[] { 1, "a" }, dataOut);
                Assert.Equal("", error);
                Assert.Equal(1, call(new object[] { "", 1 }, out dataOut, out error));
                Assert.Equal("The first item is empty", error);
            }
            ServiceHost lossy = Server.Open(out int lossyPort);
            // The server runs the statement but its reply is dropped, so the caller gets a
            // COMException instead of a result.
            new LoseReply(lossy, "EjecutarSQL");
            Assert.Throws<COMException>(() => Server.Client(lossyPort).EjecutarSQL(new object[] { "a" }, out dataOut, out error));
            lossy.Close();
            Assert.Equal(3, client.GenerarRMT(new object[] { 1, 2, 3 }));
            client.ActualizarSalidas("NOM01");
            Assert.Equal("Program code is required", Assert.Throws<COMException>(() => client.ActualizarSalidas("")).Message);
            host.Close();
        }
    }
}
