namespace Common.Pool
{
    /// <summary>
    /// Makes a pool's items, takes them back out of it (Retain), puts them away into it (Release)
    /// and cleans them when the pool is cleared.
    /// </summary>
    public abstract class PoolItemCreator<TKey, TValue>
    {
        public abstract TValue Create(TKey key);

        public virtual void Retain(TKey key, TValue value)
        {
        }

        public virtual void Release(TKey key, TValue value)
        {
        }

        public abstract void Clean(TKey key, TValue value);
    }

    public abstract class PoolItemCreator<T> : PoolItemCreator<bool, T>
    {
        public abstract T Create();

        public abstract void Retain(T item);

        public abstract void Release(T item);

        public abstract void Clean(T item);

        public override T Create(bool key)
        {
            return Create();
        }

        public override void Retain(bool key, T value)
        {
            Retain(value);
        }

        public override void Release(bool key, T value)
        {
            Release(value);
        }

        public override void Clean(bool key, T value)
        {
            Clean(value);
        }
    }
}
