/*
 * Lens flare style and tweak-mode options for an image effect.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public enum LensflareStyle34
	{
		Ghosting = 0,
		Anamorphic = 1,
		Combined = 2,
	}

	public enum TweakMode34
	{
		Basic = 0,
		Complex = 1,
	}
}
