/*
 * Has an Initialization call and accepts an Action<bool> subscriber for the offerwall result
 * state.
 */
using System;

namespace ShooterEngine.General.Offerwall.Common.Interfaces
{
	public interface IOfferwallController
	{
		void Initialization();
		void SubscribeOfferwallResultState(Action<bool> offerwallState);
	}
}
