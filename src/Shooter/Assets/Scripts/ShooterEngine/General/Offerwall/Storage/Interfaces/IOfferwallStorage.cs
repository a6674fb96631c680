/*
 * Keeps a shown flag for each offer id and the launch count and total time passed to SetLastShow,
 * exposed as LastNumberLaunch and LastTotalTime, with separate Initialization and Save calls.
 */
using ShooterEngine.General.Offerwall.Storage.Data;

namespace ShooterEngine.General.Offerwall.Storage.Interfaces
{
	public interface IOfferwallStorage
	{
		int LastNumberLaunch { get; }
		int LastTotalTime { get; }

		void Initialization();
		bool GetOfferShowState(int id);
		void SetOfferShowState(int id, bool state);

		void SetLastShow(int numberLaunch, int totalTime);
		void Save();
	}
}
