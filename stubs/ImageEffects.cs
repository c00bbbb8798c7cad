// Stand-in for the camera image effects (Glow, Twirl) and for PlayMaker, whose namespace src/
// names in `using` lines (a namespace reaches another assembly only through a type in it). The
// effects hold their values; nothing is drawn.
using UnityEngine;

public class GlowEffect : MonoBehaviour
{
	public Color glowTint;
	public float glowIntensity;
}

public class TwirlEffect : MonoBehaviour
{
	public float angle;
}

namespace HutongGames.PlayMaker
{
	class Namespace { }
}
