/*
 * Exposes the launch count and total time as ints, an enable flag with its setter, and Initialize,
 * and listens for application quit and pause.
 */
using Engine.Extensions.Unity.Interfaces;

namespace ShooterEngine.General.Offerwall.AppRuntime.Interfaces
{
	public interface IAppRuntime
		: IApplicationQuitListener
		, IApplicationPauseListener
	{
		int NumberLaunch { get; }
		int TotalTime { get; }
		bool Enable { get; }

		void Initialize();
		void SetEnable(bool enable);
	}
}
