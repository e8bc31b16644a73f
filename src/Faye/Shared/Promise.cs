using System;
using System.Collections.Generic;
using UnityEngine;

namespace Faye.Shared
{
    /// <summary>
    /// A value to come: Done runs with it once resolved, Catch with the error once rejected;
    /// either runs at once when the promise has already settled. A coroutine that yields on it
    /// waits until it has settled.
    /// </summary>
    public class Promise<T> : CustomYieldInstruction
    {
        readonly List<Action<T>> onResolved = new List<Action<T>>();
        readonly List<Action<Exception>> onRejected = new List<Action<Exception>>();
        bool resolved;
        bool rejected;
        T value;
        Exception error;

        public override bool keepWaiting
        {
            get { return !resolved && !rejected; }
        }

        public void Resolve(T value)
        {
            if (resolved || rejected) return;
            resolved = true;
            this.value = value;
            foreach (var callback in onResolved) callback(value);
        }

        public void Reject(Exception error)
        {
            if (resolved || rejected) return;
            rejected = true;
            this.error = error;
            foreach (var callback in onRejected) callback(error);
        }

        public Promise<T> Done(Action<T> callback)
        {
            onResolved.Add(callback);
            if (resolved) callback(value);
            return this;
        }

        public Promise<T> Catch(Action<Exception> callback)
        {
            onRejected.Add(callback);
            if (rejected) callback(error);
            return this;
        }
    }
}
