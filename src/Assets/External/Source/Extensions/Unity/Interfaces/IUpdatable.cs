/*
 * Declares CustomUpdate, a hook that implementers receive each tick along with a deltaTime value.
 */
namespace Engine.Extensions.Unity.Interfaces
{
    public interface IUpdatable
    {
        void CustomUpdate(float deltaTime);
    }
}
