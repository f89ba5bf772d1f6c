/*
 * Hands out reusable objects of type T, keeping idle ones in a thread-safe ConcurrentBag. Get
 * reuses an idle item when one is available and otherwise calls the generator given to the
 * constructor; Return puts an item back for later Gets.
 */
using System;
using System.Collections.Concurrent;

namespace DalraVan.Util
{
    public class ConcurrentObjectPool<T>
    {
        private readonly ConcurrentBag<T> _objects;
        private readonly Func<T> _objectGenerator;

        public T Get
        {
            get
            {
                T item;
                // An item comes back exactly as it was returned; nothing here resets its state.
                if (_objects.TryTake(out item)) return item;
                return _objectGenerator();
            }
        }

        public void Return(T item) => _objects.Add(item);
        public ConcurrentObjectPool(Func<T> objectGenerator)
        {
            // Rejecting a null generator here means Get's fallback path always has something to
            // call.
            _objectGenerator = objectGenerator ?? throw new ArgumentNullException("objectGenerator");
            _objects = new ConcurrentBag<T>();
        }
    }
}
