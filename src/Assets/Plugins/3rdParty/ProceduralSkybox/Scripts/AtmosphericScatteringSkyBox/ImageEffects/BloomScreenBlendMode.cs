/*
 * Declares the BloomScreenBlendMode values, with Screen as 0 and Add as 1 by implicit numbering.
 */
namespace UnityStandardAssets.ImageEffects
{
	public enum BloomScreenBlendMode
	{
		Screen,
		Add,
	}
}
