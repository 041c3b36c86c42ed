/*
 * Error handler that turns any exception from a service operation into a SOAP fault. The fault
 * carries an ExceptionDetail, uses the exception message as its reason, and has a sender fault
 * code named "0".
 */
namespace WebConfigConsole.Web
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Dispatcher;
    
    public class WcfErrorBehavior : IErrorHandler
    {
        void IErrorHandler.ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            // If building the fault throws, the catch leaves the fault message WCF passed in
            // unchanged.
            try
            {
                FaultReason faultReason = new FaultReason(error.Message);
                ExceptionDetail exceptionDetail = new ExceptionDetail(error);
                FaultException<ExceptionDetail> faultException = new FaultException<ExceptionDetail>(exceptionDetail, faultReason, FaultCode.CreateSenderFaultCode(new FaultCode("0")));
                MessageFault messageFault = faultException.CreateMessageFault();
                fault = Message.CreateMessage(version, messageFault, faultException.Action);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returning true tells WCF the error is handled, so it does not abort the session or
        /// instance.
        /// </summary>
        bool IErrorHandler.HandleError(Exception ex)
        {
            return true;
        }
    }
}
