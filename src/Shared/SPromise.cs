using System;
using System.Collections.Generic;

namespace Shared
{
    /// <summary>
    /// A promise without a value that the steps of a flow reject on failure.
    /// </summary>
    public class SPromise
    {
        readonly List<Action<Exception>> onRejected = new List<Action<Exception>>();
        Exception error;

        public bool isRejected { get; private set; }

        /// <summary>
        /// Settles the promise as fulfilled, clearing a rejection.
        /// </summary>
        public void Resolve()
        {
            isRejected = false;
            error = null;
        }

        public void Reject(Exception e)
        {
            if (isRejected) return;
            isRejected = true;
            error = e;
            foreach (var callback in onRejected) callback(e);
        }

        /// <summary>
        /// Called on rejection; at once when already rejected.
        /// </summary>
        public void Catch(Action<Exception> callback)
        {
            onRejected.Add(callback);
            if (isRejected) callback(error);
        }
    }
}
