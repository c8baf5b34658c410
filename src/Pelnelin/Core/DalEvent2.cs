/*
 * Works like the argument-free DalEvent, except that every handler receives the value passed to
 * Fire or FireAndWait. Coroutine handlers are wrapped in a lambda that captures that value, so
 * each coroutine gets the argument of its own fire. StartHandler is given the original handler's
 * Target, not the lambda's, whose target would be its closure object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Pelnelin
{
    // An event with one argument: class EventFireStarted : DalEvent<EventFireStarted, Vector2> { }
    public abstract class DalEvent<T, A> where T : DalEvent<T, A>
    {
        private static readonly DalHandlerList<Action<A>> handlers = new DalHandlerList<Action<A>>();
        private static readonly DalHandlerList<Func<A, IEnumerator>> coroutineHandlers = new DalHandlerList<Func<A, IEnumerator>>();
        private static int fireCount = 0;

        public class WaitForEvent : CustomYieldInstruction
        {
            /// <summary>
            /// fireCount exists once per combination of T and A, so a wait ends only on fires of
            /// this exact event class.
            /// </summary>
            private readonly int startCount = fireCount;

            public override bool keepWaiting
            {
                get { return fireCount == startCount; }
            }
        }

        public static void Register(Action<A> handler, int priority = 0)
        {
            handlers.Add(handler, priority);
        }

        public static void Unregister(Action<A> handler)
        {
            handlers.Remove(handler);
        }

        public static void RegisterCoroutine(Func<A, IEnumerator> handler, int priority = 0)
        {
            coroutineHandlers.Add(handler, priority);
        }

        public static void UnregisterCoroutine(Func<A, IEnumerator> handler)
        {
            coroutineHandlers.Remove(handler);
        }

        public static void Fire(A arg)
        {
            CallHandlers(arg);
            foreach (Func<A, IEnumerator> handler in coroutineHandlers.Snapshot())
            {
                // handler is the foreach variable, and C# 5 and later give each iteration its own
                // copy, so each lambda calls its own handler.
                DalCoroutines.StartHandler(handler.Target, () => handler(arg));
            }
        }

        public static IEnumerator FireAndWait(A arg, bool sequential)
        {
            CallHandlers(arg);
            List<Func<bool>> running = new List<Func<bool>>();
            foreach (Func<A, IEnumerator> handler in coroutineHandlers.Snapshot())
            {
                running.Add(DalCoroutines.StartHandler(handler.Target, () => handler(arg)));
                if (sequential)
                {
                    // WaitAll gets a list holding only the current coroutine, which is then
                    // cleared, so after a sequential run the final WaitAll receives an empty list.
                    yield return DalCoroutines.WaitAll(running);
                    running.Clear();
                }
            }
            yield return DalCoroutines.WaitAll(running);
        }

        private static void CallHandlers(A arg)
        {
            fireCount++;
            foreach (Action<A> handler in handlers.Snapshot())
            {
                if (DalHandlerList<Action<A>>.IsAlive(handler))
                {
                    handler(arg);
                }
            }
        }
    }
}
