// Stand-in for the CCR runtime (Microsoft.Ccr.Core), which no registry serves: only what this
// project calls. Delivery is synchronous, on the poster's thread.
using System;
using System.Collections.Generic;

namespace Microsoft.Ccr.Core
{
    public interface ITask
    {
        void Activate();
    }

    public interface IPort
    {
        void Receive(Action<object> handler);
    }

    public class Port<T> : IPort
    {
        private readonly Queue<T> _queue = new();
        private readonly List<(bool Persist, Action<T> Handler)> _receivers = new();

        public static implicit operator Port<T>(PortSet portSet) => (Port<T>)portSet.PortOf(typeof(T));

        public void Post(T item)
        {
            _queue.Enqueue(item);
            Deliver();
        }

        public void Receive(bool persist, Action<T> handler)
        {
            _receivers.Add((persist, handler));
            Deliver();
        }

        void IPort.Receive(Action<object> handler) => Receive(true, item => handler(item));

        /// <summary>
        /// Handlers run here on the posting thread, one at a time. The CCR instead schedules them
        /// on a dispatcher's threads.
        /// </summary>
        private void Deliver()
        {
            while (_queue.Count > 0 && _receivers.Count > 0)
            {
                var receiver = _receivers[0];
                if (!receiver.Persist)
                    _receivers.RemoveAt(0);
                receiver.Handler(_queue.Dequeue());
            }
        }
    }

    public static class Arbiter
    {
        public static ITask Receive<T>(bool persist, Port<T> port, Action<T> handler)
            => new Activation(() => port.Receive(persist, handler));

        private class Activation : ITask
        {
            private readonly Action _activate;

            public Activation(Action activate) => _activate = activate;

            public void Activate() => _activate();
        }
    }

    public class PortSet
    {
        private readonly Dictionary<Type, IPort> _ports = new();

        public IPort PortOf(Type type)
        {
            if (!_ports.TryGetValue(type, out IPort port))
                _ports[type] = port = (IPort)Activator.CreateInstance(typeof(Port<>).MakeGenericType(type));
            return port;
        }

        public void Post<T>(T item) => ((Port<T>)this).Post(item);
    }

    public class PortSet<T0, T1> : PortSet { }

    public class PortSet<T0, T1, T2> : PortSet { }
}
