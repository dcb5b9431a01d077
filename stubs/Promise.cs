// Stand-in: a small replacement for the promise library whose Then(Action<T>) and
// Catch(Action<Exception>) the polling code calls; no NuGet package served here provides it.
// It is compiled into the library.
using System;
using System.Collections.Generic;

namespace Promises
{
    /// <summary>
    /// A value that comes later, or an error. Handlers added after it settles run at once.
    /// </summary>
    public class Promise<T>
    {
        private readonly List<Action> _handlers = new List<Action>();
        private bool _settled;
        private T _value;
        private Exception _error;

        public void Resolve(T value)
        {
            Settle(value, null);
        }

        public void Reject(Exception error)
        {
            Settle(default(T), error);
        }

        public Promise<T> Then(Action<T> onResolved)
        {
            return AddHandler(() => { if (_error == null) onResolved(_value); });
        }

        public Promise<T> Catch(Action<Exception> onRejected)
        {
            return AddHandler(() => { if (_error != null) onRejected(_error); });
        }

        private Promise<T> AddHandler(Action handler)
        {
            lock (_handlers)
            {
                if (!_settled)
                {
                    _handlers.Add(handler);
                    return this;
                }
            }
            handler();
            return this;
        }

        private void Settle(T value, Exception error)
        {
            lock (_handlers)
            {
                if (_settled)
                {
                    return;
                }
                _value = value;
                _error = error;
                _settled = true;
            }
            foreach (Action handler in _handlers)
            {
                handler();
            }
        }
    }
}
