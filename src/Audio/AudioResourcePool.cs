/*
 * Static front for one shared pool of AudioResource keyed by resource path. Release uses the
 * resource's own ResPath as the key, so callers pass back only the object.
 */
using Common.Pool;

namespace Audio
{
    public class AudioResourcePool
    {
        private static Pool<string, AudioResource> mIstance = new Pool<string, AudioResource>(
            new AudioResourceCreator());

        public static AudioResource Create(string key)
        {
            return mIstance.Create(key);
        }

        public static void Release(AudioResource res)
        {
            mIstance.Release(res.ResPath, res);
        }

        public static void Clear()
        {
            mIstance.Clear();
        }
    }
}
