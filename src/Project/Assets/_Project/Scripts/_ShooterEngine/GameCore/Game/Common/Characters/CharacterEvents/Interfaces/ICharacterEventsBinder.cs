/*
 * Declares a single Bind call that hooks up character events.
 */
namespace ShooterEngine.GameCore.Game.Common.Characters.CharacterEvents.Interfaces
{
    public interface ICharacterEventsBinder
    {
        void Bind();
    }
}
