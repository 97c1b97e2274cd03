// STAND-IN: a plain replacement of the remote application server's service. Every answer is made
// from the call's input and the session's state.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using KNmCarexBD.ServiceReference;


namespace AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class ServidorKNmCarex : IKNmCarexWCF
    {
        #region "Estado"

        // Provider name -> the last value stored, shared by all sessions.
        private static readonly Dictionary<string, object> proveedores = new Dictionary<string, object>();

        private string usuario = null;
        private object empresa = null;
        private readonly List<string> salidas = new List<string>();

        #endregion

        #region "Ayudas"

        private void Validar(string operacion, object argumento)
        {
            Console.WriteLine(operacion + " " + argumento);
            if (usuario == null)
                throw new FaultException("Sesión sin iniciar: llame primero a ProgramLogin (" + operacion + ")");
        }

        private static void Guardar(string proveedor, object valor)
        {
            lock (proveedores) { proveedores[proveedor ?? ""] = valor; }
        }

        private static object Buscar(string proveedor)
        {
            lock (proveedores)
            {
                object valor;
                if (!proveedores.TryGetValue(proveedor ?? "", out valor))
                    throw new FaultException("Proveedor desconocido: " + proveedor);
                return valor;
            }
        }

        private static object Primero(object[] datos)
        {
            return datos != null && datos.Length > 0 ? datos[0] : null;
        }

        #endregion

        #region "Proveedores"

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Validar("AS_ApplyUpdates", ProviderName);
            Guardar(ProviderName, Delta);
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Validar("AS_GetRecords", ProviderName);
            RecsOut = 1;
            return Buscar(ProviderName);
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Validar("AS_DataRequest", ProviderName);
            Buscar(ProviderName);
            return Primero(Data);
        }

        public object AS_GetProviderNames()
        {
            Validar("AS_GetProviderNames", "");
            lock (proveedores) { return string.Join(",", proveedores.Keys); }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Validar("AS_GetParams", ProviderName);
            Buscar(ProviderName);
            return OwnerData;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Validar("AS_RowRequest", ProviderName);
            Buscar(ProviderName);
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Validar("AS_Execute", ProviderName);
            Guardar(ProviderName, CommandText);
        }

        #endregion

        #region "Sesión y utilidades"

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            string lStUsuario = Convert.ToString(Primero(pDataIN));
            Console.WriteLine("ProgramLogin " + lStUsuario);

            if (string.IsNullOrEmpty(lStUsuario))
            {
                pDataOUT = new object[0];
                pStError = "Se requiere un usuario";
                return 1;
            }

            usuario = lStUsuario;
            pDataOUT = new object[] { usuario, OperationContext.Current.SessionId };
            pStError = "";
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Validar("Generic", Primero(pDataIN));
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Validar("BuscarFechaServidor", "");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Validar("ActualizarSalidas", pStCodProg);
            salidas.Add(pStCodProg);
            Console.WriteLine("Salidas: " + string.Join(",", salidas));
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Validar("BuscarPathProgramaArreglo", Primero(pArrPrograma));
            pDataOUT = new object[pArrPrograma.Length];
            for (int i = 0; i < pArrPrograma.Length; i++)
            {
                pDataOUT[i] = pArrPrograma[i] + ".exe " + pStParams + " " + pStTipUsua + " " + pStCodUsua;
            }
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Validar("GenerarRMT", Primero(pDataIN));
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Validar("AsignaEmpresa", Primero(pDataIN));
            empresa = Primero(pDataIN);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            string lStSql = Convert.ToString(Primero(pDataIN));
            Validar("EjecutarSQL", lStSql);

            if (string.IsNullOrEmpty(lStSql))
            {
                pDataOUT = new object[0];
                pStError = "Se requiere el texto SQL";
                return 1;
            }

            pDataOUT = new object[] { lStSql, empresa };
            pStError = "";
            return 0;
        }

        #endregion
    }
}
