/*
 * Defines an indexed offer source, made of OffersCount and GetOffer by index, in two variants. The
 * external variant loads without a path, raises OnLoaded and reports IsLoaded and IsLoadFail, and
 * is disposable. The internal variant loads from a JSON path and has no load events or flags.
 */
using Engine.Extensions.Unity.Interfaces;
using ShooterEngine.General.Offerwall.Storage.Data;
using System;

namespace ShooterEngine.General.Offerwall.Storage.Interfaces
{
	public interface IOfferwallDataProvider
	{
		int OffersCount { get; }
		OfferItemData GetOffer(int index);
	}

	public interface IOfferwallExternalDataProvider
		: IOfferwallDataProvider
		, IDisposable
	{
		event Action OnLoaded;

		bool IsLoaded { get; }
		bool IsLoadFail { get; }

		void LoadData();
	}

	public interface IOfferwallInternalDataProvider
		: IOfferwallDataProvider
	{
		void LoadData(string jsonPath);
	}
}
