// Stand-in for the control processor's runtime (Crestron.SimplSharp and Amib.Threading.Internal),
// written from what the five modules call; not part of the product.
using System.Threading;

namespace Crestron.SimplSharp
{
    /// <summary>Each module holds one as a static field; none of them enters it.</summary>
    public class CCriticalSection
    {
    }

    public class CEvent
    {
        readonly AutoResetEvent handle = new AutoResetEvent(false);

        public void Close() { handle.Close(); }
        public bool Reset() { return handle.Reset(); }
        public bool Set() { return handle.Set(); }
        public bool Wait(int timeOutInMs) { return handle.WaitOne(timeOutInMs); }
    }

    public class CMutex
    {
        readonly Mutex mutex = new Mutex();

        public void Close() { mutex.Close(); }
        public void ReleaseMutex() { mutex.ReleaseMutex(); }
        public bool WaitForMutex() { return mutex.WaitOne(); }
    }

    public static class InitialParametersClass
    {
        public static bool ResolveHostName { get; set; }
    }
}

namespace Amib.Threading.Internal
{
    /// <summary>A handler that the runtime runs on a thread of its own.</summary>
    public delegate object SmartThreadSPLUSGLobalEventHandler(object eventInfo);
}
