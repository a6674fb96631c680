/*
 * A builder with a single parameterless Build for the window controller.
 */
namespace ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Interfaces
{
    #region Usings
    using Engine.Extensions.WindowController.Interfaces;

    #endregion

    public interface IWindowControllerBuilder
    {
        #region Public Methods

        void Build();

        #endregion
    }
}
