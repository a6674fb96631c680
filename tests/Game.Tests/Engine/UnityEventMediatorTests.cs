/*
 * Checks that the mediator passes deltaTime to each registered IUpdatable on CustomUpdate and
 * stops after UnRegister. Two updates of 0.5 with an UnRegister between them leave the total at
 * 0.5, not 1.0.
 */
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityEventMediator.Controllers;

namespace EngineTests
{
    public class UnityEventMediatorTests
    {
        private class CountingUpdatable : IUpdatable
        {
            public float Time;

            public void CustomUpdate(float deltaTime)
            {
                Time += deltaTime;
            }
        }

        [Fact]
        public void MediatorUpdatesWhatIsRegisteredUntilUnRegister()
        {
            var updatable = new CountingUpdatable();
            var mediator = new UnityEventMediator();
            mediator.Register(updatable);

            mediator.CustomUpdate(0.5f);
            mediator.UnRegister(updatable);
            mediator.CustomUpdate(0.5f);

            Assert.Equal(0.5f, updatable.Time);
        }
    }
}
