/*
 * Starts a tools panel 100 units below its resting place, tweens it up on popTools, and on
 * hideTools slides it down and destroys the panel that loadSecondTools instantiated from Resources
 * under it.
 */
using UnityEngine;
using DG.Tweening;

public class SecondToolsPop : MonoBehaviour {

	private Vector3 _basePos;
	private GameObject _childToolsPanel;
	
	// Use this for initialization
	void Start () {
		_basePos = transform.localPosition;
		transform.localPosition = transform.localPosition + new Vector3 (0, -100f, 0);
	}

	public void popTools()
	{
		transform.DOLocalMoveY (_basePos.y, 0.6f).SetEase (Ease.OutBack).SetDelay(0.6f).OnComplete(() => {
		});
	}

	//把配饰归位
	public void hideTools(float delay)
	{
		// Destruction waits for the slide to finish; only the most recently loaded panel is
		// tracked.
		transform.DOLocalMoveY (_basePos.y-100f, 0.6f).SetDelay(delay).OnComplete(() => {
			if(transform.childCount>0 && _childToolsPanel != null)
			{
				DestroyImmediate(_childToolsPanel);
				_childToolsPanel = null;
			}
		});
	}
	
	public Transform loadSecondTools(string url)
	{
		Transform load2ndTools = Resources.Load<Transform>(url);
		Transform tools = Instantiate(load2ndTools) as Transform;
		_childToolsPanel = tools.gameObject;
		tools.SetParent(this.transform,false);
		return tools;
	}
}
