/*
 * Holds the values read from PlayerSettings.json: version code and version name, company name,
 * package name and product name.
 */
namespace ShooterEngine.General.PlayerSettings.Data
{
    public class PlayerSettingsData
    {
        public int VersionCodeKey { get; set; }
        public string CompanyName { get; internal set; }
        public string PackageName { get; set; }
        public string ProductName { get; set; }
        public string VersionNameKey { get; set; }
    }
}
