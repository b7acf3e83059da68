/*
 * Keeps handlers for every message type in one list on a shared instance. Send runs those that are
 * an Action<T> for the sent message's type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UI.Core.EventMessenger
{
    /// <summary>
    /// Hands each message sent to the handlers registered for its type.
    /// </summary>
    public class Messenger
    {
        private readonly List<Delegate> _handlers = new List<Delegate>();

        public static Messenger Instance { get; } = new Messenger();

        public void Register<T>(Action<T> handler)
        {
            lock (_handlers)
            {
                _handlers.Add(handler);
            }
        }

        public void Send<T>(T message)
        {
            List<Action<T>> handlers;
            lock (_handlers)
            {
                // The copy is taken under the lock, and the handlers then run outside it, in
                // registration order, on the sender's thread.
                handlers = _handlers.OfType<Action<T>>().ToList();
            }

            handlers.ForEach(handler => handler(message));
        }
    }
}
