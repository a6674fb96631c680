/*
 * Declares player construction from a nickname and a view GameObject, with an initialization call
 * and separate local and remote build calls.
 */
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces.Builders
{
    public interface IPlayerBuilder
    {
        void Initialization();        
        
        IPlayer BuildLocalPlayer(string nickname, GameObject playerView);
        IPlayer BuildRemotePlayer(string nickname, GameObject playerView);
    }
}
