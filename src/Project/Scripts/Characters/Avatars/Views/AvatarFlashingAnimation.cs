/*
 * Blinks an avatar by toggling its visibility every 0.1 s for a set duration, then restores the
 * avatar's own visibility. `Update` must be called every frame with elapsed time. `Play` restarts
 * the effect, and `Stop` ends it early.
 */
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Views;

namespace GameCore.Game.Common.Characters.Avatars.Views
{
    public class AvatarFlashingAnimation
    {
        private const float FlashTime = 0.1f;

        private readonly IAvatarControllerView _avatarView;

        private float _flashingTimer;
        private float _flashingCounterTime;
        private bool _flashingCurrentState;

        public AvatarFlashingAnimation(IAvatarControllerView avatar)
        {
            _avatarView = avatar;
        }

        public void Update(float deltaTime)
        {
            if (_flashingTimer > 0)
            {
                // The overshoot is kept by subtracting `FlashTime` instead of resetting, so blink
                // timing does not drift.
                if ((_flashingCounterTime += deltaTime) > FlashTime)
                {
                    _flashingCounterTime -= FlashTime;
                    _flashingCurrentState = !_flashingCurrentState;
                    _avatarView.SetVisibleGameObjectState(_flashingCurrentState);
                }

                // Visibility is restored once. After the timer goes negative, the outer check
                // fails and no further toggles happen.
                if ((_flashingTimer -= deltaTime) < 0)
                {
                    _avatarView.SetVisibleGameObjectState(_avatarView.AvatarVisible);
                }
            }
        }

        internal void Play(float flashingTimer)
        {
            // The state starts at true, so the first toggle after 0.1 s hides the avatar. A
            // duration of zero or less does nothing.
            _flashingTimer = flashingTimer;
            _flashingCounterTime = 0;
            _flashingCurrentState = true;
        }

        internal void Stop()
        {
            // Visibility is restored only if a flash was running, so an idle `Stop` leaves it
            // untouched.
            if (_flashingTimer > 0)
            {
                _avatarView.SetVisibleGameObjectState(_avatarView.AvatarVisible);
            }

            _flashingTimer = 0;
            _flashingCounterTime = 0;
        }
    }
}
