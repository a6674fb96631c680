/*
 * Outcome of an ad display: failed, skipped or watched to the end.
 */
namespace Engine.PluginWrappers.Advertisings.Enums
{
    public enum EShowResult
    {
        Failed,
        Skipped,
        Finished
    }
}
