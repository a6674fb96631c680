/*
 * Implements IWindow with a constructor, Show and Close that do nothing.
 */
using Engine.Extensions.WindowController.Interfaces;

namespace Engine.Extensions.WindowController.Controllers
{
	public class NothingWindow : IWindow
	{
		public NothingWindow()
		{
		}

		public void Close()
		{
		}

		public void Show()
		{
		}
	}
}
