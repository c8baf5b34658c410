/*
 * Gives each event class its own static handler lists, because a generic type's static fields
 * exist once per T. Fire bumps fireCount, calls the plain handlers in priority order, and then
 * starts each coroutine handler through DalCoroutines without waiting. FireAndWait does the same
 * but yields until the coroutines finish: one at a time when sequential, otherwise all together.
 * WaitForEvent lets a coroutine wait for the next fire.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Pelnelin
{
    // An event without argument; T is the event class itself: class EventShow : DalEvent<EventShow> { }
    public abstract class DalEvent<T> where T : DalEvent<T>
    {
        private static readonly DalHandlerList<Action> handlers = new DalHandlerList<Action>();
        private static readonly DalHandlerList<Func<IEnumerator>> coroutineHandlers = new DalHandlerList<Func<IEnumerator>>();
        private static int fireCount = 0;

        public class WaitForEvent : CustomYieldInstruction
        {
            /// <summary>
            /// startCount is captured when the instruction is created, so waiting ends at the first
            /// fire after that moment, even if keepWaiting is read later.
            /// </summary>
            private readonly int startCount = fireCount;

            public override bool keepWaiting
            {
                get { return fireCount == startCount; }
            }
        }

        public static void Register(Action handler, int priority = 0)
        {
            handlers.Add(handler, priority);
        }

        public static void Unregister(Action handler)
        {
            handlers.Remove(handler);
        }

        public static void RegisterCoroutine(Func<IEnumerator> handler, int priority = 0)
        {
            coroutineHandlers.Add(handler, priority);
        }

        public static void UnregisterCoroutine(Func<IEnumerator> handler)
        {
            coroutineHandlers.Remove(handler);
        }

        public static void Fire()
        {
            CallHandlers();
            foreach (Func<IEnumerator> handler in coroutineHandlers.Snapshot())
            {
                DalCoroutines.StartHandler(handler.Target, handler);
            }
        }

        public static IEnumerator FireAndWait(bool sequential)
        {
            CallHandlers();
            List<Func<bool>> running = new List<Func<bool>>();
            foreach (Func<IEnumerator> handler in coroutineHandlers.Snapshot())
            {
                running.Add(DalCoroutines.StartHandler(handler.Target, handler));
                if (sequential)
                {
                    // When sequential, each coroutine handler is waited for before the next one
                    // starts, so a slow handler delays every handler after it.
                    yield return DalCoroutines.WaitAll(running);
                    running.Clear();
                }
            }
            yield return DalCoroutines.WaitAll(running);
        }

        private static void CallHandlers()
        {
            fireCount++;
            foreach (Action handler in handlers.Snapshot())
            {
                // The check runs again before each call because the snapshot was taken before any
                // handler ran.
                if (DalHandlerList<Action>.IsAlive(handler))
                {
                    handler();
                }
            }
        }
    }
}
