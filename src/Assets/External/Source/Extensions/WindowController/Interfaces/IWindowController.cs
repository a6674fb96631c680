/*
 * Declares a registry of windows keyed by a struct type that can show one window by key or close
 * them all.
 */
namespace Engine.Extensions.WindowController.Interfaces
{
    public interface IWindowController<TWindowType> where TWindowType : struct
    {
        void AddWindow(TWindowType windowType, IWindow window);
        void ShowWindow(TWindowType windowType);
        void CloseAllWindows();
    }
}
