/*
 * Checks that the currency storage adds and spends amounts and checks affordability against the
 * balance. It also checks that a new storage, created after resetting UnityHost with the same data
 * path, reads the saved balance back through Load.
 */
using System;
using System.IO;
using Engine.Extensions.CurrencyStorage.Controllers;
using ShooterEngine.General.Enums;
using UnityEngine;

namespace EngineTests
{
    public class CurrencyStorageTests
    {
        [Fact]
        public void StorageAddsSpendsRefusesWhatItCannotPayAndKeepsTheBalanceAcrossAReload()
        {
            // A unique temp folder keeps saved balances from leaking between runs; the same path
            // is reused for the reload below.
            var dataPath = Path.Combine(Path.GetTempPath(), "currency-" + Guid.NewGuid().ToString("N"));
            UnityHost.Reset(dataPath);
            var storage = new CurrencyStorage<ECurrencyType>();

            storage.AddCurrency(ECurrencyType.Soft, 100);
            storage.SpendCurrency(ECurrencyType.Soft, 30);

            // 100 added minus 30 spent leaves 70, so a cost of 70 is affordable and 71 is not;
            // Hard was never added, so even 1 fails.
            Assert.Equal(70, storage.GetCurrency(ECurrencyType.Soft));
            Assert.True(storage.HaveCurrencyForCost(ECurrencyType.Soft, 70));
            Assert.False(storage.HaveCurrencyForCost(ECurrencyType.Soft, 71));
            Assert.False(storage.HaveCurrencyForCost(ECurrencyType.Hard, 1));

            UnityHost.Reset(dataPath);
            var reloaded = new CurrencyStorage<ECurrencyType>();
            reloaded.Load();

            Assert.Equal(70, reloaded.GetCurrency(ECurrencyType.Soft));
        }
    }
}
