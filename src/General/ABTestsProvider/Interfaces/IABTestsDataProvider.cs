/*
 * Declares the A/B test data sources. A shared base returns ABTestData for a test type. The
 * internal variant loads its data from a JSON asset path. The external variant is disposable and
 * loads without arguments, then reports the outcome through OnLoaded, IsLoaded and IsLoadFail.
 * Check those before calling GetData.
 */
using System;
using ShooterEngine.General.ABTests.Data;
using ShooterEngine.General.ABTests.Enums;

namespace ShooterEngine.General.ABTests.Interfaces
{
    public interface IABTestsDataProvider
    {
        ABTestData GetData(EABTestType testType);
    }
    
    public interface IABTestsInternalDataProvider : IABTestsDataProvider
    {
        void LoadData(string jsonAssetPath);
    }
    
    public interface IABTestsExternalDataProvider : IABTestsDataProvider, IDisposable
    {
        event Action OnLoaded;
        
        bool IsLoaded { get; }
        bool IsLoadFail { get; }
        
        void LoadData();
    }
}
