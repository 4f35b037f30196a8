// Plain stand-in for the toolkit's SpriteMask (global namespace, not Unity's): a rectangle that shows
// part of the sprites under it; ProgressBar sets maskSize.width to show its percentage. Nothing is drawn.
using UnityEngine;

public class SpriteMask : MonoBehaviour
{
	/// <summary>The shown area in pixels; ProgressBar takes the width it starts with as 100%.</summary>
	public Rect maskSize = new Rect(0, 0, 100, 20);
}
