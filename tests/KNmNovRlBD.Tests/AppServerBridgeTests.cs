using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Gateway;
using Xunit;

namespace KNmNovRlBD.Tests
{
    public class AppServerBridgeTests : IClassFixture<ServerFixture>, IDisposable
    {
        readonly ServerFixture server;
        // Released after each test, as COM clients release the object: under Mono a session
        // channel left to the finalizer can stall the in-process host.
        readonly List<AppServerBridge> bridges = new List<AppServerBridge>();

        public AppServerBridgeTests(ServerFixture server)
        {
            this.server = server;
        }

        public void Dispose()
        {
            bridges.ForEach(bridge => bridge.Dispose());
        }

        /// <summary>
        /// Connects without logging in, so the server session has no user and every call except
        /// ProgramLogin faults.
        /// </summary>
        AppServerBridge Connect()
        {
            AppServerBridge bridge = new AppServerBridge();
            bridge.Set_Appserver("localhost", ServerFixture.Port);
            bridges.Add(bridge);
            return bridge;
        }

        /// <summary>
        /// Uses the only pair ServerFixture registers; asserting 0 here keeps a later failure from
        /// being a hidden login failure.
        /// </summary>
        AppServerBridge LogIn()
        {
            AppServerBridge bridge = Connect();
            object dataOut;
            string txtError;
            Assert.Equal(0, bridge.ProgramLogin(new object[] { "ana", "clave" }, out dataOut, out txtError));
            return bridge;
        }

        [Fact]
        public void ProgramLogin_AcceptsRightPairAndReturnsServerTextForWrongOne()
        {
            AppServerBridge bridge = Connect();
            object dataOut;
            string txtError;
            Assert.Equal(1, bridge.ProgramLogin(new object[] { "ana", "mala" }, out dataOut, out txtError));
            Assert.Equal("Usuario o contraseña incorrectos", txtError);
            Assert.Equal(0, bridge.ProgramLogin(new object[] { "ana", "clave" }, out dataOut, out txtError));
            Assert.Equal(new object[] { "ana" }, dataOut);
        }

        [Fact]
        public void Generic_SendsValuesToTheSessionsCompany()
        {
            AppServerBridge bridge = LogIn();
            bridge.AsignaEmpresa(new object[] { "ACME" });
            object dataOut;
            Assert.Equal(2, bridge.Generic(new object[] { 7, "x" }, out dataOut));
            Assert.Equal(new object[] { "ana", "ACME", 7, "x" }, dataOut);
            // DBNull.Value reaches the server as the one-element array {""}, so the length is 1
            // and dataOut is {"ana", "ACME", ""}.
            Assert.Equal(1, bridge.Generic(DBNull.Value, out dataOut));
            Assert.Equal(new object[] { "ana", "ACME", "" }, dataOut);
        }

        [Fact]
        public void BuscarFechaServidor_ReturnsServerTime()
        {
            // The server reads DateTime.Now in the same process, so a minute either way is ample.
            Assert.InRange(LogIn().BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void ProgramExitPathsAndRmt_ReachTheServer()
        {
            AppServerBridge bridge = LogIn();
            bridge.ActualizarSalidas("NOM01");
            Assert.Contains("ana NOM01", AppServer.AppService.Salidas);
            object dataOut;
            bridge.BuscarPathProgramaArreglo(new object[] { "NOM01", "NOM02" }, "-p", "A", "1", out dataOut);
            object[] paths = (object[])dataOut;
            Assert.Equal(2, paths.Length);
            Assert.EndsWith("NOM02.exe -p", (string)paths[1]);
            Assert.Equal(3, bridge.GenerarRMT(new object[] { "a", 1, 2 }));
        }

        [Fact]
        public void EjecutarSQL_ReturnsStatementOrError()
        {
            AppServerBridge bridge = LogIn();
            object dataOut;
            string stError;
            Assert.Equal(0, bridge.EjecutarSQL(new object[] { "SELECT 1", 4, 5 }, out dataOut, out stError));
            Assert.Equal(new object[] { "SELECT 1", 2 }, dataOut);
            Assert.Equal(1, bridge.EjecutarSQL(new object[] { "" }, out dataOut, out stError));
            Assert.NotEmpty(stError);
        }

        [Fact]
        public void Providers_ApplyGetRequestAndDeleteRows()
        {
            AppServerBridge bridge = LogIn();
            int errorCount, recsOut;
            object ownerData = null;
            object delta = new object[] { new object[] { 1, "Ana" }, new object[] { 2, "Luis" }, new object[] { 3, "Eva" } };
            Assert.Equal(DBNull.Value, bridge.AS_ApplyUpdates("empleados", delta, 0, out errorCount, ref ownerData));
            // Other tests add providers to the same static table, so only membership is checked.
            Assert.Contains("empleados", ((string)bridge.AS_GetProviderNames()).Split(','));

            object param = 5;
            // Count 2 takes the first two of the three rows; a negative Count would take all of
            // them.
            object rows = bridge.AS_GetRecords("empleados", 2, out recsOut, 0, null, ref param, ref ownerData);
            Assert.Equal(2, recsOut);
            Assert.Equal(new object[] { new object[] { 1, "Ana" }, new object[] { 2, "Luis" } }, rows);
            Assert.Equal("", param);

            Assert.Equal(new object[] { "empleados", 3 }, bridge.AS_GetParams("empleados", ref ownerData));
            Assert.Equal(new object[] { "empleados", "" }, bridge.AS_DataRequest("empleados", DBNull.Value));
            // Row 1 is a zero-based index, so the second row comes back.
            Assert.Equal(new object[] { 2, "Luis" }, bridge.AS_RowRequest("empleados", 1, 0, ref ownerData));

            param = new object[] { 1, 3 };
            // Removes the rows whose first value is 1 or 3; RemoveAll's count, 2, comes back in
            // ownerData.
            bridge.AS_Execute("empleados", "DELETE", ref param, ref ownerData);
            Assert.Equal(2, ownerData);
            param = DBNull.Value;
            Assert.Equal(new object[] { new object[] { 2, "Luis" } }, bridge.AS_GetRecords("empleados", -1, out recsOut, 0, "", ref param, ref ownerData));
        }

        [Fact]
        public void ServiceFaults_BecomeComErrorsWithServerText()
        {
            int recsOut;
            object param = DBNull.Value, ownerData = null;
            COMException ex = Assert.Throws<COMException>(() => LogIn().AS_GetRecords("nada", -1, out recsOut, 0, "", ref param, ref ownerData));
            Assert.Contains("Proveedor desconocido: nada", ex.Message);
            object dataOut;
            ex = Assert.Throws<COMException>(() => Connect().Generic(new object[] { 1 }, out dataOut));
            Assert.Contains("Debe iniciar sesión", ex.Message);
        }

        [Fact]
        public void LostConnection_ReconnectsOnlyWhereTheBridgeRetries()
        {
            AppServerBridge bridge = LogIn();
            int errorCount, recsOut;
            object ownerData = null, param = "", dataOut;
            string text;
            // This row goes into the static table, so it outlives every restart below.
            bridge.AS_ApplyUpdates("perdida", new object[] { new object[] { 1 } }, 0, out errorCount, ref ownerData);

            server.Restart();
            // The new server session starts without a user, so this row can only come back if the
            // bridge connects and logs in again for this call.
            Assert.Equal(new object[] { new object[] { 1 } }, bridge.AS_GetRecords("perdida", -1, out recsOut, 0, "", ref param, ref ownerData));
            server.Restart();
            Assert.Equal(0, bridge.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out text));

            server.Restart();
            // The test expects Generic to fail after a restart instead of retrying; a fresh LogIn
            // is then needed because this bridge's channel stays broken.
            COMException ex = Assert.Throws<COMException>(() => bridge.Generic(new object[] { 1 }, out dataOut));
            Assert.Contains("El tiempo de inactividad", ex.Message);
            bridge = LogIn();
            server.Restart();
            param = new object[] { 1 };
            // The DELETE never reaches the server, which is why the last line still finds exactly
            // one row.
            ex = Assert.Throws<COMException>(() => bridge.AS_Execute("perdida", "DELETE", ref param, ref ownerData));
            Assert.Contains("El tiempo de inactividad", ex.Message);
            bridge = LogIn();
            server.Restart();
            // After a restart, a login on an old bridge is expected to report failure through its
            // return value and text, not throw.
            Assert.Equal(1, bridge.ProgramLogin(new object[] { "ana", "clave" }, out dataOut, out text));
            Assert.NotEmpty(text);
            param = "";
            Assert.Single((object[])LogIn().AS_GetRecords("perdida", -1, out recsOut, 0, "", ref param, ref ownerData));
        }

        [Fact]
        public void CallsWithoutChannel_ThrowComErrors()
        {
            // The bridge never got Set_Appserver, so it has no channel.
            Assert.Throws<COMException>(() => new AppServerBridge().BuscarFechaServidor());
            AppServerBridge bridge = LogIn();
            // After Dispose the channel is gone, so the next call must fail as a COM error too.
            bridge.Dispose();
            object dataOut;
            Assert.Throws<COMException>(() => bridge.Generic(new object[] { 1 }, out dataOut));
        }
    }
}
