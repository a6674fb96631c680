/*
 * A builder for the tab menu with one parameterless Build.
 */
namespace ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Interfaces
{
    public interface ITabMenuBuilder
    {
        #region Public Methods

        void Build();

        #endregion
    }
}
