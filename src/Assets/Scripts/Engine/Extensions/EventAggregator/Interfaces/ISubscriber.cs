/*
 * Declares a handler for one event type that receives the published event.
 */
namespace Engine.Extensions.EventAggregator.Interfaces
{
    public interface ISubscriber<TEvent>
    {
        void OnEvent(TEvent eventToPublish);
    }
}
