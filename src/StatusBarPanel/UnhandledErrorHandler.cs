/*
 * Writes an exception's full text, stack trace included, to the trace listeners as an error.
 */
using System;
using System.Diagnostics;

namespace Aras.Diagnostics
{
    public static class UnhandledErrorHandler
    {
        public static void HandleException(Exception exception)
        {
            Trace.TraceError(exception.ToString());
        }
    }
}
