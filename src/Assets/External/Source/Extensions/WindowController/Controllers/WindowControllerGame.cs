/*
 * Registers windows by enum key, shows each one at most once, and closes every window shown since
 * the last close-all. It tracks the open windows in a list.
 */
using System;
using System.Collections.Generic;
using Engine.Extensions.WindowController.Interfaces;

namespace Engine.Extensions.WindowController.Controllers
{
	public class WindowControllerGame<TWindowType> : IWindowController<TWindowType>
		where TWindowType : struct
	{
		private readonly IDictionary<TWindowType, IWindow> _windows;

		private readonly IList<TWindowType> _openedWindows;

		public WindowControllerGame()
		{
			_windows       = new Dictionary<TWindowType, IWindow>();
			_openedWindows = new List<TWindowType>();
		}

		public void AddWindow(TWindowType windowType, IWindow window)
		{
			if (_windows.ContainsKey(windowType))
			{
				throw new Exception($"Error. Window, for windowType: {windowType} already exists");
			}

			_windows[windowType] = window;
		}

		public void ShowWindow(TWindowType windowType)
		{
			if (!_windows.ContainsKey(windowType))
			{
				throw new Exception($"Error. Window, for windowType: {windowType} - not exists");
			}

			// Showing a window that is already open does nothing, so Show is not called twice.
			if (!_openedWindows.Contains(windowType))
			{
				_openedWindows.Add(windowType);
				_windows[windowType].Show();
			}
		}

		public void CloseAllWindows()
		{
			// Only windows opened through ShowWindow are closed, and then the list is emptied so
			// each can be shown again.
			foreach (var windowType in _openedWindows)
			{
				_windows[windowType].Close();
			}

			_openedWindows.Clear();
		}
	}
}
