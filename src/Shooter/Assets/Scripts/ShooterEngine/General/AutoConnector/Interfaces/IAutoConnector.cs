/*
 * ConnectToBestServer takes the candidate region codes and an onComplete callback, and the
 * connector is also an IUpdatable.
 */
using System;
using Engine.Extensions.Unity.Interfaces;

namespace ShooterEngine.General.AutoConnector.Interfaces
{
	public interface IAutoConnector:IUpdatable
	{
		void ConnectToBestServer(CloudRegionCode[] regions, Action onComplete);
	}
}
