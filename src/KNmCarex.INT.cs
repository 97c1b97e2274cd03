/*
 * Declares the COM interface for channel setup plus the login and application operations.
 * Set_Appserver must be called before any other member, because every other call goes through the
 * channel it builds.
 */
using System;
using System.Runtime.InteropServices;


namespace KNmCarexBD
{
    [ComVisible(true), Guid("24F6D4B2-FF05-44FE-A14E-0010FBF3C519")]
    public interface IKNmCarex
    {
        void Set_Appserver(string pStServidor, string pStServicio);

        #region "Automation declaracion"

        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);

        int Generic(object pDataIN, out object pDataOUT);

        System.DateTime BuscarFechaServidor();

        void ActualizarSalidas(string pStCodProg);

        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);

        int GenerarRMT(object pDataIN);

        void AsignaEmpresa(object pDataIN);

        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
        #endregion
    }
}
