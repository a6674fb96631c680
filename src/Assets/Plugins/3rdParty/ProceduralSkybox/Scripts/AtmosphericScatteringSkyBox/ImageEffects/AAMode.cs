/*
 * Declares the AAMode values, implicitly numbered from zero in declaration order, so FXAA2 is 0
 * and DLAA is 6.
 */
namespace UnityStandardAssets.ImageEffects
{
	public enum AAMode
	{
		FXAA2,
		FXAA3Console,
		FXAA1PresetA,
		FXAA1PresetB,
		NFAA,
		SSAA,
		DLAA,
	}
}
