// Stand-in for the Exception Handling Application Block of Microsoft's Enterprise Library: one policy, whatever its name,
// that writes the exception to the trace listeners and asks the caller to rethrow it.
namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling
{
    using System;
    using System.Diagnostics;

    public static class ExceptionPolicy
    {
        /// <summary>
        /// Returns true when the caller should rethrow the exception.
        /// </summary>
        public static bool HandleException(Exception exceptionToHandle, string policyName)
        {
            Trace.TraceError("{0}: {1}", policyName, exceptionToHandle);
            return true;
        }
    }
}
