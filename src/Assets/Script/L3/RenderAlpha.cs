/*
 * Waits for the end of a frame, then switches this object's painter canvas material to
 * premultiplied-alpha blending (source One, destination OneMinusSrcAlpha). Nothing happens without
 * a RenderTexturePainter.
 */
using UnityEngine;
using System.Collections;

public class RenderAlpha : MonoBehaviour {

	void Start () {
		StartCoroutine (changeRenderAlphaType ());
	}

	IEnumerator changeRenderAlphaType ()
	{
		yield return new WaitForEndOfFrame ();
		RenderTexturePainter painter = transform.GetComponent<RenderTexturePainter> ();
		if (null != painter) {
			painter.canvasMat.SetFloat ("_BlendSrc", (float)UnityEngine.Rendering.BlendMode.One);
			painter.canvasMat.SetFloat ("_BlendDst", (float)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
		}
	}

}
