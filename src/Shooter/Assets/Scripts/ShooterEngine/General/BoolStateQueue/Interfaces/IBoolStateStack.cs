/*
 * Declares push and pop of bool values with a current-state property.
 */
namespace ShooterEngine.General.BoolStateQueue.Interfaces
{
	public interface IBoolStateStack
	{
		bool CurrentState { get; }
		void Push(bool state);
		bool Pop();
		void CleanUp();
	}
}
