/*
 * Keeps one window per window type and shows or closes windows on request. AddWindow rejects a
 * second window for a type already present, and ShowWindow throws for a type never added.
 * ShowWindow shows only the requested window and does not close the others.
 */
using System;
using System.Collections.Generic;
using Engine.Extensions.WindowController.Interfaces;

namespace Engine.Extensions.WindowController.Controllers
{
    public class WindowControllerLobby<TWindowType> : IWindowController<TWindowType> where TWindowType : struct
    {
        private readonly IDictionary<TWindowType, IWindow> _windows;

        public WindowControllerLobby()
        {
            _windows = new Dictionary<TWindowType, IWindow>();
        }


        public void AddWindow(TWindowType windowType, IWindow window)
        {
            if (_windows.ContainsKey(windowType))
            {
                throw new Exception($"Error. Window, for windowType: {windowType} - exist");               
            }

            // The indexer here only ever adds, since an existing key has already thrown above.
            _windows[windowType] = window;
        }

        public void ShowWindow(TWindowType windowType)
        {
            if (!_windows.ContainsKey(windowType))
            {
                throw new Exception($"Error. Window, for windowType: {windowType} - not exists");
            }

            _windows[windowType].Show();
        }

        public void CloseAllWindows()
        {
            // Close is called on every registered window, whether it was shown or not.
            foreach (var window in _windows.Values)
            {
                window.Close();
            }
        }
    }
}
