using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KNmCarexBD;
using Xunit;


namespace KNmCarexBD.Tests
{
    /// <summary>
    /// Reconnection after the server's host is opened again, and Dispose.
    /// </summary>
    public class ReglasTests : IDisposable
    {
        private const int Puerto = 18602;
        /// <summary>
        /// Expected at the end of the COMException message when a call meets a lost session and
        /// does not retry.
        /// </summary>
        private const string Inactividad = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        /// <summary>
        /// Reassigned by Reiniciar, so not readonly; xUnit creates the class once per test, so each
        /// test opens its own host.
        /// </summary>
        private ServiceHost host = AppServer.Program.AbrirHost(Puerto);
        private readonly KNmCarex objeto = new KNmCarex();
        private readonly IKNmCarex carex;
        private object owner = null;

        public ReglasTests()
        {
            carex = objeto;
            carex.Set_Appserver("localhost:" + Puerto, "KNmCarex");
        }

        // Close, not Abort: Mono's Abort can let the listener's loop throw on a closed handle.
        public void Dispose()
        {
            host.Close();
        }

        private int Entrar(string usuario)
        {
            object datos;
            string error;
            return carex.ProgramLogin(new object[] { usuario }, out datos, out error);
        }

        private void Reiniciar()
        {
            host.Close();
            host = AppServer.Program.AbrirHost(Puerto);
        }

        [Fact]
        public void TrasReiniciarElServidor_LasLlamadasQueReintentanVuelvenAEntrar()
        {
            object datos;
            string error;
            int registros;
            object parametros = null;

            Assert.Equal(0, Entrar("ana"));
            ((Midas.IAppServer)objeto).AS_Execute("Reintento", "select 4", ref parametros, ref owner);

            Reiniciar();
            // The new session has no user, so this passes only if the call logs in again and
            // retries; "select 4" survives because the provider store is static.
            Assert.Equal("select 4", ((Midas.IAppServer)objeto).AS_GetRecords("Reintento", -1, out registros, 0, "", ref parametros, ref owner));

            Reiniciar();
            Assert.Equal(0, carex.EjecutarSQL(new object[] { "select 5" }, out datos, out error));
            Assert.Equal("select 5", ((object[])datos)[0]);

            Reiniciar();
            COMException sinReintento = Assert.Throws<COMException>(() => carex.Generic(new object[] { "x" }, out datos));
            Assert.EndsWith(Inactividad, sinReintento.Message);
        }

        [Fact]
        public void SiElSegundoIngresoFalla_ElReintentoDaElErrorDelServidor()
        {
            int registros;
            object parametros = DBNull.Value;

            // A failed login; after the restart the retry is expected to repeat it and surface its
            // refusal rather than the inactivity message.
            Assert.Equal(1, Entrar(""));
            Reiniciar();

            COMException ex = Assert.Throws<COMException>(
                () => ((Midas.IAppServer)objeto).AS_GetRecords("Reintento", -1, out registros, 0, "", ref parametros, ref owner));
            Assert.Equal("Se requiere un usuario", ex.Message);
        }

        [Fact]
        public void Dispose_CierraElCanal_YNoFallaConUnCanalEnFalla()
        {
            object datos;
            string error;

            Assert.Equal(0, Entrar("ana"));

            // The second channel connects before the first is closed: Mono's listener can lose a
            // connection that arrives while it is closing another session.
            KNmCarex otro = new KNmCarex();
            ((IKNmCarex)otro).Set_Appserver("localhost:" + Puerto, "KNmCarex");
            Assert.Equal(0, ((IKNmCarex)otro).ProgramLogin(new object[] { "ana" }, out datos, out error));

            objeto.Dispose();
            Assert.Throws<COMException>(() => carex.Generic(new object[] { "x" }, out datos));

            // A channel whose connection was lost: Dispose does not throw.
            Reiniciar();
            Assert.Throws<COMException>(() => ((IKNmCarex)otro).Generic(new object[] { "x" }, out datos));
            otro.Dispose();
        }
    }
}
