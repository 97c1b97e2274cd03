using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KNmCarexBD;
using Xunit;


namespace KNmCarexBD.Tests
{
    /// <summary>
    /// One test a job of KNmCarex, held as a COM client holds it, against the stand-in server.
    /// </summary>
    public class TrabajosTests : IDisposable
    {
        /// <summary>
        /// Differs from the port of ReglasTests, so the two classes, which xUnit may run in
        /// parallel, do not open hosts on the same port.
        /// </summary>
        private const int Puerto = 18601;

        // A host for each test: Mono's net.tcp listener can lose a connection that arrives while
        // it is closing an earlier session, and then the client waits forever.
        private readonly ServiceHost host = AppServer.Program.AbrirHost(Puerto);
        private readonly KNmCarex objeto = new KNmCarex();
        private readonly IKNmCarex carex;
        private readonly Midas.IAppServer appServer;
        private object owner = null;

        public TrabajosTests()
        {
            carex = objeto;
            appServer = objeto;
            carex.Set_Appserver("localhost:" + Puerto, "KNmCarex");
        }

        // Close, not Abort: Mono's Abort can let the listener's loop throw on a closed handle.
        public void Dispose()
        {
            objeto.Dispose();
            host.Close();
        }

        private void Entrar()
        {
            object datos;
            string error;
            Assert.Equal(0, carex.ProgramLogin(new object[] { "ana" }, out datos, out error));
        }

        private void Guardar(string proveedor, string texto)
        {
            object parametros = null;
            appServer.AS_Execute(proveedor, texto, ref parametros, ref owner);
        }

        [Fact]
        public void ProgramLogin_DevuelveUsuarioYSesion_OElErrorSinUsuario()
        {
            object datos;
            string error;

            Assert.Equal(1, carex.ProgramLogin(new object[] { "" }, out datos, out error));
            Assert.Equal("Se requiere un usuario", error);

            Assert.Equal(0, carex.ProgramLogin(new object[] { "luis" }, out datos, out error));
            object[] salida = (object[])datos;
            Assert.Equal("luis", salida[0]);
            Assert.False(string.IsNullOrEmpty((string)salida[1]));
            Assert.Equal("", error);
        }

        [Fact]
        public void AS_ApplyUpdates_YAS_GetRecords_DevuelvenElPaquete()
        {
            Entrar();
            byte[] paquete = { 1, 2, 3 };
            int errores;
            int registros;
            object parametros = DBNull.Value;

            Assert.Equal(DBNull.Value, appServer.AS_ApplyUpdates("Registros", paquete, -1, out errores, ref owner));
            Assert.Equal(0, errores);
            Assert.Equal(paquete, appServer.AS_GetRecords("Registros", -1, out registros, 0, null, ref parametros, ref owner));
            Assert.Equal(1, registros);
            // Went in as DBNull.Value and is expected back as an empty string.
            Assert.Equal("", parametros);
        }

        [Fact]
        public void AS_GetProviderNames_NombraLosProveedores()
        {
            Entrar();
            Guardar("Nombres", "select 1");
            Assert.Contains("Nombres", ((string)appServer.AS_GetProviderNames()).Split(','));
        }

        [Fact]
        public void AS_GetParams_AS_RowRequest_YAS_DataRequest_DevuelvenLoDado()
        {
            Entrar();
            Guardar("Filas", "select 2");
            object dueno = "dueño";

            // Each of these first looks the provider up, hence the Guardar above; they then echo
            // OwnerData, the row, and the first element of Data.
            Assert.Equal("dueño", appServer.AS_GetParams("Filas", ref dueno));
            Assert.Equal("fila", appServer.AS_RowRequest("Filas", "fila", 0, ref owner));
            Assert.Equal("dato", appServer.AS_DataRequest("Filas", new object[] { "dato" }));
            // As with Generic below, DBNull.Value is expected to arrive as a one-element array
            // holding an empty string, so that string comes back.
            Assert.Equal("", appServer.AS_DataRequest("Filas", DBNull.Value));
        }

        [Fact]
        public void AS_Execute_GuardaElComando()
        {
            Entrar();
            int registros;
            object parametros = DBNull.Value;

            Guardar("Comandos", "update t");
            Assert.Equal("update t", appServer.AS_GetRecords("Comandos", -1, out registros, 0, "", ref parametros, ref owner));
        }

        [Fact]
        public void Generic_DevuelveLosDatos_YDBNullComoVacio()
        {
            Entrar();
            object datos;

            // Returns the element count and echoes the array: two items give 2.
            Assert.Equal(2, carex.Generic(new object[] { "a", 7 }, out datos));
            Assert.Equal(new object[] { "a", 7 }, (object[])datos);
            Assert.Equal(1, carex.Generic(DBNull.Value, out datos));
            Assert.Equal(new object[] { "" }, (object[])datos);
        }

        [Fact]
        public void BuscarFechaServidor_DevuelveLaFechaDelServidor()
        {
            Entrar();
            // A window of a minute each way, since server and test read the same clock.
            Assert.InRange(carex.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void ActualizarSalidas_LlegaAlServidor()
        {
            Entrar();
            carex.ActualizarSalidas("NOMINA");
        }

        [Fact]
        public void BuscarPathProgramaArreglo_DevuelveUnaRutaPorPrograma()
        {
            Entrar();
            object datos;

            carex.BuscarPathProgramaArreglo(new object[] { "nomina", "personal" }, "/p", "A", "ana", out datos);
            // One path per program, built from the name, ".exe ", the parameters, the user type
            // and the user code, so "nomina" gives "nomina.exe /p A ana".
            Assert.Equal(new object[] { "nomina.exe /p A ana", "personal.exe /p A ana" }, (object[])datos);
        }

        [Fact]
        public void GenerarRMT_DevuelveElValorDelServidor()
        {
            Entrar();
            Assert.Equal(3, carex.GenerarRMT(new object[] { 1, 2, 3 }));
        }

        [Fact]
        public void AsignaEmpresa_YEjecutarSQL_DevuelvenLaEmpresa_OElErrorSinSQL()
        {
            Entrar();
            object datos;
            string error;

            carex.AsignaEmpresa(new object[] { "EMP1" });
            Assert.Equal(0, carex.EjecutarSQL(new object[] { "select 3" }, out datos, out error));
            // AsignaEmpresa set the session's company, which EjecutarSQL returns after the SQL
            // text.
            Assert.Equal(new object[] { "select 3", "EMP1" }, (object[])datos);
            Assert.Equal("", error);

            // An empty SQL text gives 1 and the reason in error, not a fault.
            Assert.Equal(1, carex.EjecutarSQL(new object[] { "" }, out datos, out error));
            Assert.Equal("Se requiere el texto SQL", error);
        }

        [Fact]
        public void UnFalloDelServicio_LlegaComoCOMExceptionConSuRazon()
        {
            object datos;
            int registros;
            object parametros = DBNull.Value;

            COMException sinSesion = Assert.Throws<COMException>(() => carex.Generic(new object[] { "x" }, out datos));
            Assert.Equal("Sesión sin iniciar: llame primero a ProgramLogin (Generic)", sinSesion.Message);

            Entrar();
            COMException sinProveedor = Assert.Throws<COMException>(
                () => appServer.AS_GetRecords("NoExiste", -1, out registros, 0, "", ref parametros, ref owner));
            Assert.Equal("Proveedor desconocido: NoExiste", sinProveedor.Message);
        }
    }
}
