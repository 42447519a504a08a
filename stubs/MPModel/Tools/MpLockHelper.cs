// Stand-in for the host's lock helper (MPModel.Tools.MpLockHelper): Get() takes the lock and the
// object it returns lets it go when disposed.
using System;
using System.Threading;

namespace MPModel.Tools
{
    public class MpLockHelper : IDisposable
    {
        private readonly object _lock = new object();

        public IDisposable Get()
        {
            Monitor.Enter(_lock);
            return new Releaser(_lock);
        }

        public void Dispose()
        {
        }

        private class Releaser : IDisposable
        {
            private object _lock;

            public Releaser(object lockObject)
            {
                _lock = lockObject;
            }

            public void Dispose()
            {
                if (_lock != null)
                {
                    Monitor.Exit(_lock);
                    _lock = null;
                }
            }
        }
    }
}
