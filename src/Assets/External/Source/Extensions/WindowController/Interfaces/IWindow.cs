/*
 * Declares a window that can be shown and closed.
 */
namespace Engine.Extensions.WindowController.Interfaces
{
    public interface IWindow
    {
        void Show();
        void Close();
    }
}
