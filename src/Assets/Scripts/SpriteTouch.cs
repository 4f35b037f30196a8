// Replacement for the game's own SpriteTouch (missing), doing the real work: a tap on the 2D sprite
// it sits on fires onClick.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class SpriteTouch : MonoBehaviour, IPointerClickHandler
{
	public UnityEvent onClick = new UnityEvent();

	public void OnPointerClick(PointerEventData eventData)
	{
		onClick.Invoke();
	}
}
