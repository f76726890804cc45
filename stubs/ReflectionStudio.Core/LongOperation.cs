// Stand-in for the ReflectionStudio shell: a wait cursor while a long operation lives.
using System;
using System.Windows.Input;

namespace ReflectionStudio.Core.Helpers
{
    public class LongOperation : IDisposable
    {
        public LongOperation(object owner, string message)
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public void Dispose()
        {
            Mouse.OverrideCursor = null;
        }
    }
}
