// Plays the COM client's part: holds KNmCarex through IKNmCarex and Midas.IAppServer.
// Usage: Example.exe host:port service user text
using System;
using System.Text;
using KNmCarexBD;


namespace Example
{
    public static class Program
    {
        /// <summary>
        /// Expects four arguments (host:port, service, user and a text); fewer arguments make the
        /// indexing below throw.
        /// </summary>
        public static void Main(string[] args)
        {
            KNmCarex objeto = new KNmCarex();
            IKNmCarex carex = objeto;
            Midas.IAppServer appServer = objeto;

            carex.Set_Appserver(args[0], args[1]);

            object lDatos;
            string lStError;
            // 0 means the user was accepted; otherwise lStError gives the reason and the calls
            // below are skipped.
            int resultado = carex.ProgramLogin(new object[] { args[2] }, out lDatos, out lStError);
            Console.WriteLine("ProgramLogin: " + resultado + " " + lStError);

            if (resultado == 0)
            {
                Console.WriteLine("BuscarFechaServidor: " + carex.BuscarFechaServidor());

                int errores;
                int registros;
                object owner = null;
                object parametros = DBNull.Value;
                appServer.AS_ApplyUpdates("Ejemplo", Encoding.UTF8.GetBytes(args[3]), 0, out errores, ref owner);
                object paquete = appServer.AS_GetRecords("Ejemplo", -1, out registros, 0, null, ref parametros, ref owner);
                Console.WriteLine("AS_GetRecords: " + Encoding.UTF8.GetString((byte[])paquete));
            }

            // Runs whether or not the login succeeded.
            objeto.Dispose();
        }
    }
}
