/*
 * What a handler receives from a dispatch: the data sent with it, or null.
 */
namespace Common.Event
{
    public interface IEvent
    {
        object Data { get; }
    }
}
