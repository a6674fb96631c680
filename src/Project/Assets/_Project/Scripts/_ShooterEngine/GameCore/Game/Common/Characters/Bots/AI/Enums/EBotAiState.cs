/*
 * Names the states a bot's AI can be in, from idle to attacking a target.
 */
namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Enums
{
    public enum EBotAiState
    {
        Nothing,    
        Stopping,   
        Moving,     
        FindWeapon, 
        FindsTarget,
        AttacksTarget
    }
}
