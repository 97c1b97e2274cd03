/*
 * Lets COM clients call a WCF session service: each public method forwards to one channel and
 * turns service errors into COMException. Set_Appserver must run first to build the channel, and
 * ProgramLogin must follow to open the session. The login input is kept so that a lost session can
 * be rebuilt. On a communication failure, and for some methods on a timeout, InicializaServer
 * rebuilds the channel, logs in again and the call is repeated once. DBNull and scalar arguments
 * are reshaped into object arrays before forwarding, and Dispose closes or aborts the channel.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using Midas;
using KactusDiscovery;


namespace KNmCarexBD
{
/// <summary>
/// Exposed to COM under the ProgId and GUID given here. AutoDual gives COM a class interface
/// listing every public method, including the AS_ methods that come from IAppServer.
/// </summary>
[ComVisible(true), ClassInterface(ClassInterfaceType.AutoDual), GuidAttribute("29452C73-FDE1-4266-8083-A02E0491612F"), ProgId("KNmCarexBD.KNmCarex")]
    public class KNmCarex : IAppServer ,IKNmCarex, IDisposable
    {

        #region "Inteface declaration"
        /// <summary>
        /// Stays null until Set_Appserver runs. Before that, any forwarded call throws
        /// NullReferenceException, which the general catch reports as a COMException starting with
        /// "System.NullReferenceException".
        /// </summary>
        ServiceReference.IKNmCarexWCF com = null;
        /// <summary>
        /// Input of the last ProgramLogin call, which InicializaServer replays after rebuilding the
        /// channel.
        /// </summary>
        object g_data_in = null;
        /// <summary>
        /// Filled by the replayed login in InicializaServer; only the error text is read again, as
        /// the message of the COMException raised when that login returns 1.
        /// </summary>
        object g_data_out = null;
        string g_Txterror = null;

        /// <summary>
        /// Endpoint arguments of the last Set_Appserver call, reused to rebuild the same endpoint.
        /// </summary>
        private string g_Servidor = null;
        private string g_Servicio = null;

        /// <summary>
        /// Appended straight after an exception type name, for example "System.TimeoutException"
        /// followed directly by this text; the later methods put two spaces between them.
        /// </summary>
        private string MensajeInactividad = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        #endregion

        #region "Funciones exportadas por la Datacom.."

        /// <summary>
        /// Retries once on both communication failures and timeouts; a FaultException reaches the
        /// caller as a COMException holding only the fault message.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            object data = null;

            // The FaultException clause must stay before the CommunicationException clause,
            // because FaultException derives from it and a later clause would never be reached.
            try
            {
                data = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null result becomes DBNull.Value, so the COM caller receives a Null variant
                // instead of Empty.
                if (data == null) { data = DBNull.Value; }
                return data;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException )
            {
                // The retry sits outside any try. Whatever it throws reaches the caller unchanged,
                // and so does a COMException from a refused replayed login.
                InicializaServer();

                data = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (data == null) { data = DBNull.Value; }
                return data;
            }
            catch(TimeoutException)
            {
                InicializaServer();

                data = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                if (data == null) { data = DBNull.Value; }
                return data;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Normalizes the arguments before forwarding and retries once on communication failures
        /// and timeouts.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options,
                                 string CommandText, ref object Params, ref object OwnerData)
        {
            object data = null;
            object[] other_params;

            // Null command text is sent as an empty string, and a DBNull Params becomes an empty
            // string before it is wrapped below.
            if (CommandText == null) { CommandText = "";}
            if (Params is DBNull) { Params = ""; }


            // An object array is passed through as it is; any other value is wrapped. For example,
            // Params = 5 is sent as {5}, and DBNull is sent as {""}.
            if (Params is object[] && !(Params is DBNull)) { other_params = (object[])Params; }
            else
            {
                other_params = new object[1];
                other_params[0] = Params;
            }

            try
            {
                data = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref other_params, ref OwnerData);
                // After the call the caller's Params is set to an empty string, so the array
                // coming back through other_params is not handed back to the caller.
                Params = "";
                return data;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException )
            {
                InicializaServer();

                data = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref other_params, ref OwnerData);
                Params = "";
                return data;
            }
            catch (TimeoutException)
            {
                InicializaServer();

                data = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref other_params, ref OwnerData);
                Params = "";
                return data;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Retries only on communication failures; a timeout is reported with the inactivity
        /// message instead.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] paramAr;

            // This cast runs outside the try, so a Data value that is not an array raises
            // InvalidCastException directly, not a COMException. DBNull is sent as {""}.
            if (!(Data is DBNull)) { paramAr = (object[])Data; }
            else
            {
                paramAr = new object[1];
                paramAr[0] = "";
            }

            try
            {
                return com.AS_DataRequest(ProviderName, paramAr);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException )
            {
                InicializaServer();
                return com.AS_DataRequest(ProviderName, paramAr);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + MensajeInactividad);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Like AS_GetParams and AS_RowRequest below: one retry after a communication failure, and
        /// a timeout reported as "System.TimeoutException" plus the inactivity message.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException )
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + MensajeInactividad);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException )
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + MensajeInactividad);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException )
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + MensajeInactividad);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Never retries; a communication failure is reported with its own message and a timeout
        /// with the inactivity message.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + MensajeInactividad);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Returns the service's result. On a communication failure or timeout it returns 1 with
        /// p_data_out set to 0 and the exception text, instead of throwing.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // Saved before the cast, so InicializaServer replays this input even when this
                // login fails.
                g_data_in = p_data_in;

                object[] arPar = (object[])p_data_in;
                object[] param;

                int valor = com.ProgramLogin(arPar, out param, out p_txtError);

                p_data_out = param;

                return valor;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Because this path returns 1 rather than retrying, the login called from
                // InicializaServer cannot set off another rebuild; it just makes InicializaServer
                // throw.
                p_data_out = 0;
                p_txtError = ex.Message;
                return 1;
            }
            catch (TimeoutException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 1;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.Message);
            }
        }

        /// <summary>
        /// A DBNull input is sent as {""}; any other value is cast outside the try, so a non-array
        /// raises InvalidCastException directly.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] pData;
            object[] arrayParam;

            if (pDataIN is DBNull)
            {
                pData = new object[1];
                pData[0] = "";
            }
            else
            {
                pData = (object[])pDataIN;
            }

            try
            {
                int valor = com.Generic(pData, out arrayParam);
                pDataOUT = arrayParam;
                return valor;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Here a communication failure is also reported as inactivity, with no retry.
                throw new COMException(ex.GetType().FullName + MensajeInactividad);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + MensajeInactividad);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// This method and the four after it never retry; communication failures and timeouts both
        /// surface as the inactivity message, separated from the type name by two spaces.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                // The cast is inside the try, so a non-array argument surfaces as a COMException
                // starting with "System.InvalidCastException".
                object[] lArSetting = (object[])pArrPrograma;
                object[] lArrayParam;

                com.BuscarPathProgramaArreglo(lArSetting, pStParams, pStTipUsua, pStCodUsua, out lArrayParam);

                pDataOUT = lArrayParam;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] arParamProducto = (object[])pDataIN;
                return com.GenerarRMT(arParamProducto);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] arParamProducto = (object[])pDataIN;
                com.AsignaEmpresa(arParamProducto);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Retries once on communication failures and timeouts, like AS_ApplyUpdates.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            object[] data_in;
            object[] data_out;

            int lNuValor = 0;

            try
            {
                data_in = (object[])pDataIN;
                lNuValor = com.EjecutarSQL(data_in, out data_out, out pStError);
                pDataOUT = data_out;
                return lNuValor;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();

                // Cast again because data_in is not definitely assigned inside the catch; the
                // retry is not wrapped, so a second failure propagates unchanged.
                data_in = (object[])pDataIN;
                int valor = com.EjecutarSQL(data_in, out data_out, out pStError);
                pDataOUT = data_out;
                return valor;
            }
            catch (TimeoutException)
            {
                InicializaServer();

                data_in = (object[])pDataIN;
                int valor = com.EjecutarSQL(data_in, out data_out, out pStError);
                pDataOUT = data_out;
                return valor;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Leaves the channel null; Set_Appserver has to run before any other method works.
        /// </summary>
        public KNmCarex()
       {
       }

        /// <summary>
        /// Rebuilds the channel from the endpoint values saved by the last Set_Appserver call, then
        /// logs in again with the input saved by the last ProgramLogin call. The service contract
        /// requires a session, so a new channel is not logged in until ProgramLogin runs again. A
        /// login result of 1, a refused login or a communication failure, is raised as a COM error
        /// carrying its error text.
        /// </summary>
        private void InicializaServer()
        {
            // Rebuilding the channel comes first, because the login below is sent through the new
            // channel.
            Set_Appserver(g_Servidor, g_Servicio);

            if (this.ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
                throw new COMException(g_Txterror);
        }

        #region "Override funciones IObjectControl"

        public void Set_Appserver(string pStServidor, string pStServicio)
        {
            // Stored before the channel is built, so a later rebuild uses these values even if
            // building the channel here throws.
            g_Servidor = pStServidor;
            g_Servicio = pStServicio;

            // Replaces the channel, so every later call, including the retries, goes through the
            // new one. The previous channel is aborted first, so its connection is released.
            if (com != null) { ((IClientChannel)com).Abort(); }
            com = new ServiceWrapper<ServiceReference.IKNmCarexWCF>(pStServidor, pStServicio).Channel;
        }

        void OnChannelFaulted(object sender, EventArgs e)
        {
        }



        /// <summary>
        /// Does not set com to null, so a later Set_Appserver call will abort this channel again.
        /// </summary>
        public void Dispose()
        {
            //Cierra la comunicación con el servidor
            if (com != null)
            {
                // A faulted channel is aborted because closing a WCF channel in the Faulted state
                // throws.
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)com).Abort();
                }
                else
                {
                    ((IClientChannel)com).Close();
                }
            }
        }

        #endregion

    }
}
