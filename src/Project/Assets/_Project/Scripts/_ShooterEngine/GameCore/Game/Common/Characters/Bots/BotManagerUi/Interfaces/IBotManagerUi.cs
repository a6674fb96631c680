/*
 * Declares the bot manager UI as logic keyed by EBotManagerUiLogicUnit. It has an initialization
 * call, a call that refreshes the shown bot count, and disposal.
 */
using System;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.BotManagerUi.Enums;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.BotManagerUi.Interfaces
{
    public interface IBotManagerUi : ILogic<EBotManagerUiLogicUnit>, IDisposable
    {
        void Initialization(); 
        void UpdateNumberOfBots();
    }
}
