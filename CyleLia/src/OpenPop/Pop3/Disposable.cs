using System;
using System.Globalization;

namespace OpenPop.Pop3
{
    /// <summary>
    /// Serves as a base class for disposable objects. Use this class on all classes that must free resources.
    /// </summary>
    public abstract class Disposable : IDisposable
    {
        /// <summary>
        /// Gets whether the current object is disposed.
        /// </summary>
        protected bool IsDisposed { get; private set; }

        /// <summary>
        /// Calls Dispose(false). 
        /// </summary>
        ~Disposable()
        {
            // This runs only when Dispose() was never called, because Dispose() suppresses
            // finalization. Overrides must not touch managed objects when disposing is false.
            Dispose(false);
        }

        /// <summary>
        /// Call Dispose() when you are finished using the <see cref="Disposable"/>.
        /// The Dispose() method leaves the <see cref="Disposable"/> in an unusable
        /// state. After calling Dispose(), you must release all references to the 
        /// <see cref="Disposable"/> so the garbage collector can reclaim the 
        /// memory that the <see cref="Disposable"/> was occupying.
        /// </summary>
        public void Dispose()
        {
            // A second call is a no-op, which makes repeated Dispose() calls harmless.
            if (!IsDisposed)
            {
                try
                {
                    Dispose(true);
                }
                finally
                {
                    // The finally block marks the object disposed and suppresses the finalizer
                    // even if Dispose(true) throws. A failed cleanup is therefore never retried.
                    IsDisposed = true;
                    GC.SuppressFinalize(this); // Avoids the object to have been finalized
                }
            }
            // Doubling calling Dispose should not raise exception
        }

        /// <summary>
        /// Dispose(bool disposing) handles the freeing of resources.
        /// If disposing equals true, both managed and unmanaged resources
        /// can be disposed whereas when this is false, only unmanaged resources
        /// can be disposed of. Finalizers cannot reference managed objects since they
        /// may have already been garbage collected.
        /// </summary>
        /// <param name = "disposing">If true, Dispose is called by Dispose()</param>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Checking whether this object is already disposed or not. 
        /// If already disposed it raises the ObjectDisposedException.
        /// </summary>
        protected void AssertDisposed()
        {
            // Derived classes should call this at the start of members that need live resources.
            if (IsDisposed)
            {
                // GetType() reports the runtime derived type, so the message names the actual
                // class.
                string name = GetType().FullName;
                string message = String.Format(CultureInfo.InvariantCulture, "Cannot access a disposed {0}.", name);
                throw new ObjectDisposedException(name, message);
            }
        }
    }
}
