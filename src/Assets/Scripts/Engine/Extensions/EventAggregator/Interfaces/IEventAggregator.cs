/*
 * Declares registering any object as a subscriber and publishing events of any type.
 */
namespace Engine.Extensions.EventAggregator.Interfaces
{
    public interface IEventAggregator
    {
        void Subscribe(object subscriber);
        void Publish<TEvent>(TEvent eventToPublish);
    }
}
