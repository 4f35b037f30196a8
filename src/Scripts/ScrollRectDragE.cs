/*
 * Adds item dragging to the drag-out behaviour. It remembers which CollisionClickTool2 child was
 * last pressed. On the first drag-out of a drag, if that item is unlocked, it fades the item's
 * image out and fires _onBeginDragOutCall with the drag's starting event data and the item's
 * toolIndex. Later moves are then forwarded. When the drag ends, the end callback fires, the image
 * fades back in and the pressed item is forgotten.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

// 道具滚动
// 默认从中间主角拖拽. 
// 默认添加拖拽动作.道具遮罩拖拽
// 滚动与拖拽分离开.拖出无限制.拖拽没有结束.需要手动添加结束方法

public class ScrollRectDragE : ScrollRectDrag
{               
	public System.Action<PointerEventData,int> _onBeginDragOutCall;  //开始拖拽动作    返回参数 参考点 与 id
	private CollisionClickTool2 _itemDown;
	private PointerEventData _beganeventData;   //记录开始拖拽时参数
	bool _isbeganDrag= true;           //默认开始为true.需要手动判断为true   处理拖入动作
	protected override void Start()
	{
		base.Start();
		StartCoroutine (itemload());
	}

	IEnumerator itemload()
	{
		// Only children that exist 0.1 s after Start get subscribed; items added later never
		// report presses.
		yield return new WaitForSeconds (0.1f);
		CollisionClickTool2[] _Itemdata = transform.GetComponentsInChildren <CollisionClickTool2> ();
		for (int i = 0; i < _Itemdata.Length; i++) 
		{
			_Itemdata [i].pointerDownCall += itemPointerDown;
		}
	}

	public void itemPointerDown(CollisionClickTool2 item)
	{
		_itemDown = item;
	}

	public override void OnBeginDrag(PointerEventData eventData)
	{
		base.OnBeginDrag(eventData);
		_beganeventData = eventData;
		// Re-armed on each drag so the begin callback and fade-out happen once per drag.
		_isbeganDrag = true;      //默认开始为true.需要手动判断为true   处理拖入动作
	}

	/// <summary>
	/// 重写父类滚动过程
	/// </summary>
	/// <param name="eventData"></param>
	public override void onDragOutFunc(PointerEventData eventData)
	{
		// With no pressed item, or a locked one, drag-out events are dropped entirely, including
		// base_onDragOutCall.
		if (_itemDown != null && !_itemDown.isToolLocked) 
		{
			if (_isbeganDrag) 
			{
				_isbeganDrag = false;
				hidePanelItemSelf ();
				if (_onBeginDragOutCall != null) 
				{
					_onBeginDragOutCall (_beganeventData, _itemDown.toolIndex);
				}
			}

			if (base_onDragOutCall != null)
			{
				base_onDragOutCall (eventData);   //这里保留拖出的.主动撤销调用
			}
		}
	}

	public override void onEndDragFunc(PointerEventData eventData)
	{          
		if(base_onEndDragOutCall != null)
		{
			base_onEndDragOutCall(eventData);      //这里保留拖出的.主动撤销调用
		}
		showPanelItemSelf ();
		// Cleared so the next drag needs a fresh pointer-down before it can drag an item out.
		_itemDown = null;
	}

	void showPanelItemSelf()
	{
		if(_itemDown != null)
			_itemDown.tool_default_Image.DOFade (1f, 0.2f).SetDelay (0.5f);
	}

	void hidePanelItemSelf()
	{
		if (_itemDown != null) 
			_itemDown.tool_default_Image.DOFade (0.0f, 0.15f);
	}

}
