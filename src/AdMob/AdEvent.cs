/*
 * A UnityEvent carrying the ad's sender and SDK event args.
 */
using UnityEngine.Events;

namespace AdMob
{
    public class AdEvent<T> : UnityEvent<object, T>
    {
        
    }
}
