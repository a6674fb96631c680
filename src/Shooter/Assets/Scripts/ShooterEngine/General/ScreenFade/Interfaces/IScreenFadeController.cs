/*
 * Starts fast or long fades with an optional immediate flag and finishes them, reports IsFaded and
 * IsUnfaded, and is updatable and an ILogic over EScreenFadeLogicUnit. The Begin methods require a
 * completion callback, while the Finish methods default theirs to null.
 */
using System;
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.General.ScreenFade.Enums;

namespace ShooterEngine.General.ScreenFade.Interfaces
{
	public interface IScreenFadeController
		: ILogic<EScreenFadeLogicUnit>
		, IUpdatable
	{
		bool IsFaded { get; }
		bool IsUnfaded { get; }

		void BeginFastFade(Action completeCallback, bool immediatelyFade = false);
		void BeginLongFade(Action completeCallback, bool immediatelyFade = false);
		void FinishFastFade(Action completeCallback = null);
		void FinishLongFade(Action completeCallback = null);
	}
}
