/*
 * Declares three LensflareStyle34 values, implicitly numbered 0 to 2: Ghosting, Anamorphic and
 * Combined.
 */
namespace UnityStandardAssets.ImageEffects
{
	public enum LensflareStyle34
	{
		Ghosting,
		Anamorphic,
		Combined,
	}
}
