/*
 * Exposes a WCF service client to COM callers: each public method forwards its arguments over one
 * shared channel, and most turn WCF failures into COMException. Set_Appserver must run first to
 * build the channel and store its endpoint values. ProgramLogin then records the login input, so
 * InicializaServer can later rebuild the channel and log in again. Several calls do that after a
 * CommunicationException and repeat the request once; AS_GetRecords and Progreso also do it after
 * a timeout. ProgramLogin and Procesar instead return 0 with the error text, and a few methods
 * replace a DBNull input with a one-element array holding an empty string.
 */
using System;
using System.ServiceModel;
using System.Runtime.InteropServices;
using KactusDiscovery;


namespace KNmLisfeBD
{
    // This Class is the .NET class that gets exposed to the COM world when the assembly is registered.
    [ComVisible(true), Guid("E07F16E0-BD45-40F8-B969-160D1F541CBD"), ClassInterface(ClassInterfaceType.AutoDual),    ProgId("KNmLisfeBD.KNmLisfe")]
    public class KNmLisfe : IKNmLisfe, Midas.IAppServer, IDisposable
    {

        /// <summary>
        /// Stays null until Set_Appserver runs. Every operation method uses this same instance, and
        /// Set_Appserver and InicializaServer replace it.
        /// </summary>
        private KNmLisfeBD.ServiceReference.IKNmLisfeWCF channel = null;
        /// <summary>
        /// g_data_in holds the last ProgramLogin input so InicializaServer can send it again.
        /// g_data_out only receives the replayed login's output.
        /// </summary>
        private object g_data_in, g_data_out;
        /// <summary>
        /// g_valueA and g_valueB keep the last Set_Appserver arguments for the rebuild. g_Txterror
        /// receives the replayed login's error text, which InicializaServer checks.
        /// </summary>
        private string g_Txterror, g_valueA, g_valueB;
        /// <summary>
        /// Inactivity notice appended after the exception type name on timeout paths. The AS_
        /// methods join them with no separator, for example "System.TimeoutException" directly
        /// followed by the text; the later methods insert two spaces.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        /// <summary>
        /// Does no setup. Until Set_Appserver is called, channel is null, so an operation fails
        /// with a NullReferenceException that the general catch reports as a COMException.
        /// </summary>
        public KNmLisfe()
        {
        }

        /// <summary>
        /// Rebuilds the channel from the last Set_Appserver arguments and replays the last
        /// ProgramLogin input, so both must have been called once before any retry path runs. A
        /// rejected login (1) or a failed one (0 with an error text) is reported as a COMException
        /// carrying that text.
        /// </summary>
        private void InicializaServer()
        {

            Set_Appserver(g_valueA, g_valueB);
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1 || !string.IsNullOrEmpty(g_Txterror))
                throw new COMException(g_Txterror);

        }



        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            // Llama al metodo del appserver
            try
            {

                // A null reply becomes DBNull.Value, which COM receives as a null variant rather
                // than an empty one.
                object ret = channel.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                if ((ret == null))
                    return DBNull.Value;
                return ret;
            }
            catch (FaultException ex)
            {
                // FaultException derives from CommunicationException, so this catch must stay
                // ahead of that one. A fault is an error reported by the server, so only its
                // message is passed on and there is no reconnect.
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Reconnects, logs in again and repeats the call once. An exception from the
                // repeated call is not handled by the sibling catch blocks, so it reaches the COM
                // caller as its original type.
                InicializaServer();
                object ret = channel.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                if ((ret == null))
                    return DBNull.Value;
                return ret;
            }
            catch (TimeoutException ex)
            {
                // The server may have applied the delta before the reply was lost, so it is not
                // sent again.
                InicializaServer();
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                // Any other failure is reported with its exception type name prefixed, for example
                // an InvalidCastException or a NullReferenceException from an unset channel.
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // Llama al metodo del appserver
            if (CommandText == null)
                CommandText = "";

            // A DBNull Params is first turned into "", so the next step sends the array {""}.
            if (Params is DBNull)
                Params = "";

            object[] array;
            // Chooses the array that is sent. An object[] such as {1, "a"} is sent as is; a scalar
            // such as 5 is wrapped as {5}; DBNull arrives here as "" and becomes {""}.
            if ((Params is object[]) & !(Params is DBNull))
            {
                array = (object[])Params;
            }
            else
            {
                array = new object[1];
                array[0] = Params;
            }

            try
            {
                // Params travels by ref as the local array. The COM caller's Params is not updated
                // from what the server returns.
                object ret = channel.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref array, ref OwnerData);
                // Resets the caller's ref Params to "" after the call, whatever was passed in.
                Params = "";
                return ret;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                object ret = channel.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref array, ref OwnerData);
                Params = "";
                return ret;
            }
            catch (TimeoutException ex)
            {
                // Unlike AS_ApplyUpdates, a timeout here also reconnects and repeats the read
                // once.
                InicializaServer();
                object ret = channel.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref array, ref OwnerData);
                Params = "";
                return ret;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_DataRequest(string ProviderName, object Data)
        {
            // No interpreta bien el array de objetos por eso le paso objects simples por medio de la clase de .net
            object[] dataIn;
            // Any value other than DBNull must already be an object[], because it is cast
            // directly. DBNull is sent as {""}.
            if (!(Data is DBNull))
            {
                dataIn = (object[])Data;
            }
            else
            {
                dataIn = new object[1];
                dataIn[0] = "";
            }

            try
            {
                // Llama al metodo del appserver
                return channel.AS_DataRequest(ProviderName, dataIn);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Reconnects and repeats once; a timeout is reported without a reconnect.
                InicializaServer();
                return channel.AS_DataRequest(ProviderName, dataIn);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetProviderNames()
        {

            // Llama al metodo del appserver
            try
            {
                return channel.AS_GetProviderNames();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Reconnects and repeats once after a communication failure, as AS_GetParams and
                // AS_RowRequest also do.
                InicializaServer();
                return channel.AS_GetProviderNames();
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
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
                // OwnerData is passed by ref straight to the channel, so the server's value
                // reaches the COM caller.
                return channel.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                return channel.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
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
                // Llama al metodo del appserver
                return channel.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                // Reconnects and repeats once; a timeout is reported without a reconnect.
                return channel.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref Object OwnerData)
        {
            // Llama al metodo del appserver
            try
            {
                // Params and OwnerData are passed by ref straight to the channel, so server
                // changes reach the COM caller.
                channel.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Unlike the other AS_ methods, a communication failure here is reported as a
                // COMException with no reconnect and no repeat.
                throw new COMException(ex.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Stores the endpoint arguments so InicializaServer can rebuild the channel later. Any
        /// previous channel is aborted before it is replaced.
        /// </summary>
        public void Set_Appserver(string valueA, string valueB)
        {
            g_valueA = valueA;
            g_valueB = valueB;
            // Abort is used instead of Close, so the old channel is dropped without waiting on the
            // server, whatever its state.
            if (channel != null)
                ((IClientChannel)channel).Abort();
                      
            // Both values are handed unchanged to ServiceWrapper, and only its Channel is kept.
            channel = new ServiceWrapper<KNmLisfeBD.ServiceReference.IKNmLisfeWCF>(valueA, valueB).Channel;
        }


        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // The input is stored before the call. InicializaServer therefore replays the
                // latest attempt, even one that failed or was rejected.
                g_data_in = p_data_in;
                object[] dataOut;
                // The input must be an object[]. Anything else causes an InvalidCastException,
                // which the general catch reports as a COMException.
                int ret = channel.ProgramLogin((object[])p_data_in, out dataOut, out p_txtError);
                p_data_out = dataOut;
                return ret;
            }

            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Communication and timeout failures do not throw here. They return 0, with a
                // boxed 0 as output and the exception message as error text. InicializaServer
                // treats that non-empty text as a failed login.
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (TimeoutException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.Message);
            }
        }

        private void OnChannelFaulted(object sender, System.EventArgs e)
        {
        }

#region "Implementacion modulos genericos"
        public int Generic(object pDataIN, out object pDataOUT)
        {
            
                object[] dataIn;

                // DBNull is sent as {""}; any other value must already be an object[].
                if (pDataIN is DBNull)
                {
                    dataIn = new object[1];
                    dataIn[0] = "";
                }
                else
                {
                    dataIn = (object[])pDataIN;
                }

                try
                {
                    object[] dataOut;
                    int ret = channel.Generic(dataIn, out dataOut);
                    pDataOUT = dataOut;
                    return ret;
                }
                catch (FaultException ex)
                {
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException ex)
                {
                    // No reconnect is tried. Communication and timeout failures both yield the
                    // type name followed by the inactivity notice.
                    throw new COMException(ex.GetType().FullName + Message);
                }
                catch (TimeoutException ex)
                {
                    throw new COMException(ex.GetType().FullName + Message);
                }
                catch (Exception ex)
                {
                    throw new COMException(ex.GetType().FullName + ex.Message);
                }
           
        }

        public System.DateTime BuscarFechaServidor()
        {
            try
            {
                return channel.BuscarFechaServidor();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // These messages put two spaces between the type name and the text, for example
                // "System.TimeoutException  " followed by the notice.
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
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
                // No result and no retry. Communication and timeout failures are reported the same
                // way as in BuscarFechaServidor.
                channel.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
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
				object[] dataOut;
				// pArrPrograma must be an object[]. The array the server returns is handed back to
				// COM as the output.
				channel.BuscarPathProgramaArreglo((object[])pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out dataOut);
				pDataOUT = dataOut;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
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
				// The returned int is passed through as is. No failure is retried.
				return channel.GenerarRMT((object[])pDataIN);
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException ex)
			{
				throw new COMException(ex.GetType().FullName + "  " + Message);
			}
			catch (TimeoutException ex)
			{
				throw new COMException(ex.GetType().FullName + "  " + Message);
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
				// pDataIN must be an object[]. Every failure, including communication loss, is
				// reported as a COMException.
				channel.AsignaEmpresa((object[])pDataIN);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {

            object[] dataOut;
            int ret;

            try
            {
                ret = channel.EjecutarSQL((object[])pDataIN, out dataOut, out pStError);
                pDataOUT = dataOut;
                return ret;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                // Reconnects and runs the statement once more; if that attempt fails, its
                // exception leaves unwrapped.
                ret = channel.EjecutarSQL((object[])pDataIN, out dataOut, out pStError);
                pDataOUT = dataOut;
                return ret;
            }
            catch (TimeoutException ex)
            {
                // The server may have executed the statement before the reply was lost, so it is
                // not sent again.
                InicializaServer();
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public int Procesar(object pDataIn, out object pDataOut, out string pStError)
        {

            try
            {
				object[] dataOut;
                int ret = channel.Procesar((object[])pDataIn, out dataOut, out pStError);
                pDataOut = dataOut;
                return ret;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Like ProgramLogin, communication and timeout failures return 0, with a boxed 0
                // as output and the exception message as error text. No reconnect is tried.
                pDataOut = 0;
                pStError = ex.Message;
                return 0;
            }
            catch (TimeoutException ex)
            {
                pDataOut = 0;
                pStError = ex.Message;
                return 0;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public int Progreso(object pDataIn, out object pDataOut, out string pStError)
        {

            object[] dataOut;
            int ret;

            try
            {
                ret = channel.Progreso((object[])pDataIn, out dataOut, out pStError);
                pDataOut = dataOut;
                return ret;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Both communication failure and timeout lead to a reconnect and one repeat of the
                // call. Exceptions from the repeat are not caught here.
                InicializaServer();
                ret = channel.Progreso((object[])pDataIn, out dataOut, out pStError);
                pDataOut = dataOut;
                return ret;
            }
            catch (TimeoutException ex)
            {
                InicializaServer();
                ret = channel.Progreso((object[])pDataIn, out dataOut, out pStError);
                pDataOut = dataOut;
                return ret;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        #endregion





        // Clear proxy in case of error
        public void Dispose()
        {
            // Null when Set_Appserver was never called, in which case there is nothing to release.
            if (channel != null)
            {

                // Closing a faulted WCF channel throws, so a faulted channel is aborted and any
                // other channel is closed normally.
                if (((IClientChannel)channel).State == System.ServiceModel.CommunicationState.Faulted)
                {
                    ((IClientChannel)channel).Abort();
                }
                else
                {
                    ((IClientChannel)channel).Close();
                }
            }

        }


    }

    //#################### INTERFACE COM #####################
    //# This interface is needed ONLY to disable the automatic generation 
    //# of bindable and other events on your class's exposed Interface. 
    //########################################################
    [ComVisible(true)]
    [Guid("D969899D-441E-41B8-BF2D-30692058E63F")]
    public interface IKNmLisfe
    {
        
        /// <summary>
        /// Declares the login and generic operations only. The AS_ methods are reached through the
        /// class interface that AutoDual generates, since they are public on the class.
        /// </summary>
        void Set_Appserver(string valueA, string valueB);
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        // Contiene los mnetodos generales
        int Generic(object pDataIN, out object pDataOUT);

        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
    	int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
        int Procesar(object pDataIn, out object pDataOut, out string pStError);
        int Progreso(object pDataIn, out object pDataOut, out string pStError);
    }
}
