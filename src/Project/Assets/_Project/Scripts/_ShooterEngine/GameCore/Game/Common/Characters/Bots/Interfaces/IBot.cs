/*
 * Declares a bot as a character with a controllers container and an AI model. It has a local flag
 * that can change at runtime and a Build step that takes the character storage.
 */
using System;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Containers.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.General.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces
{
    public interface IBot : ICharacter, IHavePosition, IDisposable
    {        
        IBotControllersContainer ControllersContainer { get; }
        IBotAiModel AiModel { get; } 
        
        event Action OnBuilded;        
        event Action<bool> OnChangeLocal;
        
        /// <summary>
        /// Pairs with OnChangeLocal, whose handlers receive a bool.
        /// </summary>
        void SetIsLocal(bool isLocal);

        /// <summary>
        /// Returns an IBot, so a call can be chained. OnBuilded is the matching event with no
        /// arguments.
        /// </summary>
        IBot Build(ICharactersStorage charactersStorage);
    }
}
