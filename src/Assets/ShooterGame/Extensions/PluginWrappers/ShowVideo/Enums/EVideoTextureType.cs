/*
 * Selects which button texture, close or download, a video texture provider returns.
 */
namespace Engine.PluginWrappers.ShowVideo.Enums
{
    public enum EVideoTextureType
    {
        ButtonClose,
        ButtonDownload
    }
}
