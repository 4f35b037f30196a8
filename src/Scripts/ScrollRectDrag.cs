/// ScrollRect  滚动矩形框. 添加拖拽回调方法.作为模版. 继承后,可使用回调,然后在子类派生回调方法
/// 例： onNameDragOutCall = OnDragOutSelf; 
///			onNameEndDragOutCall = onDragOutEndSelf; 
///			道具滚动  脚本会转发 OnDragOutSelf 和 onDragOutEndSelf 方法供调用
///			道具滚动  拖拽取消 调用onDragOutEndSelf 方法转发给 onDragOutEndSelf
///
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A ScrollRect that classifies each drag once it has moved 5 pixels. Drags along the scroll axis
/// scroll normally, and other drags go to onDragOutFunc and the callbacks instead of
/// ScrollRect.OnDrag.
/// </summary>
[AddComponentMenu("ScrollRectDrag")]
[RequireComponent(typeof(RectTransform))]
public class ScrollRectDrag : ScrollRect
{
	public System.Action<PointerEventData> base_onDragOutCall;  //滚动动作回调
	public System.Action<PointerEventData> base_onEndDragOutCall;  //滚动结束回调

	protected Vector3 _beganDragPos = new Vector3();     //记录按下屏幕类型位置

	/// <summary>
	/// Set on the first qualifying OnDrag and reset to None in OnEndDrag, so each drag is
	/// classified once.
	/// </summary>
	private DragType _nowDragType;
	/// <summary>
	/// When false, a drag-out reports only its first frame, and the later OnDrag calls are ignored.
	/// </summary>
	public bool isAlwaysDragOut = true;   //默认一直拖拽
	enum DragType
	{
		None,
		DragOut,   //做处理拖出ScrollRect范围
		DragAt,    //继续处理 scrollRect拖拽
	}

	protected override void Start()
	{
		base.Start();
	}

	/// <summary>
	/// 可任意继承或者重写的开始
	/// </summary>
	/// <param name="eventData"></param>
	public override void OnBeginDrag(PointerEventData eventData)
	{
		_beganDragPos = eventData.position;
		base.OnBeginDrag(eventData);
	}

	/// <summary>
	/// 可任意继承或者重写的拖拽过程
	/// </summary>
	/// <param name="eventData"></param>
	public override void OnDrag(PointerEventData eventData)
	{
		if (_nowDragType == DragType.None)
		{
			Vector3 nowDragPos = eventData.position;
			// Until the pointer has moved 5 pixels, neither scrolling nor callbacks happen.
			if (Vector2.Distance(_beganDragPos, nowDragPos) >= 5)
			{
				Vector3 dragDir = Vector3.up;
				if (base.horizontal)
				{
					dragDir = Vector3.right;
				}

				Vector3 dragtoDir = (nowDragPos - _beganDragPos).normalized;
				float dot = Vector3.Dot(dragtoDir, dragDir);
				// A dot product of at least 0.5 means the drag is within 60 degrees of the scroll
				// axis. For a vertical list, a move of (3,4) gives 0.8 and scrolls, while (9,4)
				// gives about 0.41 and drags out.
				if (dot >= 0.5f || dot <= -0.5f)  // 拖动方向对应方向
				{
					onDragAtFunc(eventData);
					_nowDragType = DragType.DragAt;
				}
				else  //过滤掉滚动方向后的其他方向.
				{
					_nowDragType = DragType.DragOut;
					onDragOutFunc(eventData);
				}
			}
		}
		else if (_nowDragType == DragType.DragAt)
		{
			onDragAtFunc(eventData);
		}
		else if (isAlwaysDragOut)
		{
			onDragOutFunc(eventData);
		}
	}

	/// <summary>
	/// 可任意继承或者重写的结束
	/// </summary>
	/// <param name="eventData"></param>
	public override void OnEndDrag(PointerEventData eventData)
	{
		// The base end, the state reset and the end callback run for both drag kinds.
		base.OnEndDrag(eventData);
		_nowDragType = DragType.None;
		onEndDragFunc(eventData);
	}



	/// <summary>
	/// 拖出动作
	/// </summary>
	public virtual void onDragOutFunc(PointerEventData eventData)
	{
		if (base_onDragOutCall != null)
		{
			base_onDragOutCall(eventData);
		}
	}

	public virtual void onDragAtFunc(PointerEventData eventData)
	{
		// This is the only path to ScrollRect.OnDrag, so only along-axis drags move the content.
		base.OnDrag(eventData);
	}

	/// <summary>
	/// 拖出结束动作
	/// </summary>
	public virtual void onEndDragFunc(PointerEventData eventData)
	{
		if (base_onEndDragOutCall != null)
		{
			base_onEndDragOutCall(eventData);
		}
	}
}
