/*
 * Tells the pool how to build an AudioResource from a path key and how to unload it when the pool
 * cleans an entry.
 */
using Common.Pool;

namespace Audio
{
    public class AudioResourceCreator : PoolItemCreator<string, AudioResource>
    {
        public override AudioResource Create(string key)
        {
            return new AudioResource(key);
        }

        public override void Clean(string key, AudioResource value)
        {
            value.Dispose();
        }
    }
}
