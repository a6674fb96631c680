/*
 * Declares a stats holder for kills, deaths, assists and two danger values, each with a setter. It
 * has a single OnChange event and a method that takes the network player's properties.
 */
using System;
using Network.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Characters.Containers.Interfaces
{
    public interface IStatisticContainer : IDisposable
    {
        
        int Kills { get; }
        int Deaths { get; }
        int Assists { get; }
        int InternalDanger { get; }
        int PublicDanger { get; }

        void SetKills(int kills);
        void SetDeaths(int deaths);
        void SetAssists(int assists);
        void SetInternalDanger(int internalDanger);
        void SetPublicDanger(int publicDanger);
                
        void SetNetworkPlayerProperties(INetworkProperties networkPlayerProperties);

        event Action OnChange;
    }
}
