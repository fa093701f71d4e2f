/*
 * Writes the exception's full text, stack trace included, to the trace listeners.
 */
using System;
using System.Diagnostics;

namespace Telbeno.Zalsatia.Logger
{
    public static class AddInTrace
    {
        public static void WriteException(Exception ex)
        {
            Trace.WriteLine(ex.ToString());
        }
    }
}
