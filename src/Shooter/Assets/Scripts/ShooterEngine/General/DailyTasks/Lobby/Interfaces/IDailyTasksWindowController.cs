/*
 * Combines an ILogic over EDailyTasksWindowLogicUnit with IUpdatable and IDisposable, and adds
 * only Initialization.
 */
using System;
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.General.DailyTasks.Lobby.Enums;

namespace ShooterEngine.General.DailyTasks.Lobby.Interfaces
{
	public interface IDailyTasksWindowController:
		ILogic<EDailyTasksWindowLogicUnit>,
		IUpdatable,
		IDisposable
	{
		void Initialization();
	}
}
