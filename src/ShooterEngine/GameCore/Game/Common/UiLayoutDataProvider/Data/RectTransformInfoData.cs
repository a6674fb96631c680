/*
 * Holds a RectTransform's anchored position, size delta and anchors, each stored as a string.
 */
namespace ShooterEngine.GameCore.Game.Common.UiLayoutDataProvider.Data
{
    public class RectTransformInfoData
    {
        public string AnchoredPosition;
        public string SizeDelta;
        public string AnchorMin;
        public string AnchorMax;
    }
}
