/*
 * Logic half of a parachute: InitializeAirdrop starts the view's open timer and watches for ground
 * contact, the view's ParashuteOpened message is raised again as OnAirDrop, and touching the
 * ground tells the view to stop. BinderInitialize must run first because the other methods use
 * _binder.
 */
using System;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Survival.Landing.Parachute.Enums;
using ShooterEngine.GameCore.Game.Survival.Landing.Parachute.Interfaces;

namespace ShooterEngine.GameCore.Game.Survival.Landing.Parachute.Implementations
{
    public class ParachuteController : IParachuteController
    {
        public event Action OnAirDrop;

        private readonly ICharacter _character;

        private IBinder<EParachuteControllerLogicUnit> _binder;

        public ParachuteController(ICharacter character)
        {
            _character = character;
        }

        public void BinderInitialize(IBinder<EParachuteControllerLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EParachuteControllerLogicUnit.ParashuteOpened, someObject => { OnAirDrop?.Invoke(); });
        }

        public void InitializeAirdrop(float timeToOpenParachute = 1f)
        {
            _character.AvatarHittingController.OnTouchGround += OnTouchGround;
            // The default of 1 second reaches the view as a float payload that it counts down in
            // fixed steps.
            _binder.InvokeEvent(EParachuteControllerLogicUnit.InitializeTimer, timeToOpenParachute);
        }

        private void OnTouchGround()
        {
            // Unsubscribes before acting, so the handler runs only once per airdrop.
            _character.AvatarHittingController.OnTouchGround -= OnTouchGround;
            _binder.InvokeEvent(EParachuteControllerLogicUnit.Destroy);
        }
    }
}
