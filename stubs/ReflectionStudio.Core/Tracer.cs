// Stand-in for the ReflectionStudio shell: its tracer writes the errors to standard error.
using System;

namespace ReflectionStudio.Core.Events
{
    public static class Tracer
    {
        public static void Error(string message, Exception ex)
        {
            Console.Error.WriteLine(ex.Message + Environment.NewLine + message);
        }
    }
}
