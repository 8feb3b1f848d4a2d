using System.Collections.Generic;

namespace Common.Pool
{
    /// <summary>
    /// Released items wait under their key; Create hands a waiting one back through Retain before
    /// it asks the creator for a new one.
    /// </summary>
    public class Pool<TKey, TValue>
    {
        private PoolItemCreator<TKey, TValue> mCreator;
        private Dictionary<TKey, Stack<TValue>> mItems = new Dictionary<TKey, Stack<TValue>>();

        public Pool(PoolItemCreator<TKey, TValue> creator)
        {
            mCreator = creator;
        }

        public TValue Create(TKey key)
        {
            Stack<TValue> items;
            if (mItems.TryGetValue(key, out items) && items.Count > 0)
            {
                TValue item = items.Pop();
                mCreator.Retain(key, item);
                return item;
            }
            return mCreator.Create(key);
        }

        public void Release(TKey key, TValue value)
        {
            mCreator.Release(key, value);
            Stack<TValue> items;
            if (!mItems.TryGetValue(key, out items))
            {
                items = new Stack<TValue>();
                mItems.Add(key, items);
            }
            items.Push(value);
        }

        /// <summary>
        /// Cleans every waiting item; items handed out are not the pool's any more.
        /// </summary>
        public void Clear()
        {
            foreach (KeyValuePair<TKey, Stack<TValue>> it in mItems)
            {
                foreach (TValue value in it.Value)
                {
                    mCreator.Clean(it.Key, value);
                }
            }
            mItems.Clear();
        }
    }

    /// <summary>
    /// A pool with a single key.
    /// </summary>
    public class Pool<T> : Pool<bool, T>
    {
        public Pool(PoolItemCreator<T> creator) : base(creator)
        {
        }

        public T Create()
        {
            return Create(true);
        }

        public void Release(T item)
        {
            Release(true, item);
        }
    }
}
