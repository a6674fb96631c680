/*
 * Declares TweakMode34, whose two values Basic and Complex are implicitly 0 and 1.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace UnityStandardAssets.ImageEffects
{
	public enum TweakMode34
	{
		Basic,
		Complex,
	}
}
