/*
 * Runs a sorting mini-game with two targets, a makeup bag and a school panel. Touching a target
 * shakes it and removes the hint finger. Real drops from MiniGameDrag count toward each target.
 * Once the bag reaches 5 and the panel 4, realCheck fires _finishMiniGame, shows particles and
 * closes the panel. PopUp scales the panel in and shows the hint finger after the first scale-in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class L1MiniGameContral : MonoBehaviour {
	
	public Transform _makeupBag; 
	public Transform _school; 
	
	/// <summary>
	/// Called when both targets are complete; L2SpaEtcScene sets it to start its second dialog.
	/// </summary>
	public System.Action _finishMiniGame;
	
	public Transform _schoolNote;
	
	private int makefinishnum = 0;
	private bool makefinish = false;
	
	private int schoolfinishnum = 0;
	private bool schoolfinish = false; 
	
	private bool _isvoPlay = false;
	
	/// <summary>
	/// These stay true for the 0.3 s of a shake, so a new touch can't start a second shake that
	/// would stack offsets.
	/// </summary>
	private bool _shakeMakeUp = false;
	private bool _shakeSchoool = false;
	
	private bool _popUp = false;
	

	private FingerTips m_fingerTips; 
	void Start () {
	
	}
	
	public void onMakeUpBagBegan()
	{
		if(!_shakeMakeUp)
		{
			_shakeMakeUp = true;
			// The shake moves to +10, then to -20, then back to the stored start, each step taking
			// 0.1 s.
			Vector3 _pos = _makeupBag.localPosition;
			Sequence s = DOTween.Sequence();
			s.Append(_makeupBag.DOLocalMove(_pos+new Vector3(10,0,0),0.1f));
			s.Append(_makeupBag.DOLocalMove(_pos-new Vector3(20,0,0),0.1f));
			s.Append(_makeupBag.DOLocalMove(_pos,0.1f));
			s.OnComplete(()=>
			{
				_shakeMakeUp = false;
			});
			s.Play ();

			removeFingertip();
		}
	}
	
	
	public void onMakeupBagHover(MiniGameDrag tool)
	{
		// Only drops whose realHover is set are counted.
		if(tool.realHover)
		{
			// Every real drop is counted, so the count can go past 5; makefinish stays true once
			// it is set.
			makefinishnum++;
			if( makefinishnum >= 5)
			{
				makefinish = true;
			}
			realCheck();
			
			// Both targets share this flag, so the praise clip plays at most once per mini-game.
			if(!_isvoPlay)
			{
				_isvoPlay = true;
				AudioManager.Instance.PlaySoundEffect("Level_1/Good!",1,0);
			}
		}
	}
	
	
	public void onSchoolBegan()
	{
		if(!_shakeSchoool)
		{
			_shakeSchoool = true;
			Vector3 _pos = _school.localPosition;
			Sequence s = DOTween.Sequence();
			s.Append(_school.DOLocalMove(_pos+new Vector3(10,0,0),0.1f));
			s.Append(_school.DOLocalMove(_pos-new Vector3(20,0,0),0.1f));
			s.Append(_school.DOLocalMove(_pos,0.1f));
			s.OnComplete(()=>
				{
				_shakeSchoool = false;
				});
			s.Play ();
			
			removeFingertip();
		}
	}
	
	public void onSchoolPanelHover(MiniGameDrag tool)
	{
		if(tool.realHover)
		{
			schoolfinishnum++;
			// The school panel needs 4 real drops, one fewer than the bag.
			if( schoolfinishnum >= 4)
			{
				schoolfinish = true;
			}
			realCheck();
			
			if(!_isvoPlay)
			{
				_isvoPlay = true;
				AudioManager.Instance.PlaySoundEffect("Level_1/Good!",1,0);
			}
			
			//播放掉落声音
			AudioManager.Instance.PlaySoundEffect("Tools/comm_pick",1,0);
		}
	}
	
	private void realCheck()
	{
		// Both targets must be complete. realCheck runs after each counted drop, so the drop that
		// completes the second target is the one that fires it.
		if(makefinish && schoolfinish)
		{
			if(_finishMiniGame != null)
			{
				_finishMiniGame.Invoke();
			}
			
			showToolParticles(transform.position);
			
			// finishClose waits 1.3 s, scales the panel to zero over 0.5 s, then destroys it.
			StartCoroutine(finishClose());
		}
	}
	
	protected void showToolParticles(Vector3 pos){
		GameObject particle = GameObject.Instantiate(Resources.Load<GameObject>("1toolstarUI"));
		// The particle is put under the root Canvas with worldPositionStays false, then moved to
		// the given world position.
		particle.transform.SetParent(GameObject.Find("/Canvas").transform,false);
		particle.transform.position = pos;
		AudioManager.Instance.PlaySoundEffect("UI/shiny",1,0);
	}
	
	public void PopUp()
	{
		// The scale-in and hint run only on the first call, but the voice clip plays on every
		// call.
		if(!_popUp)
		{
			transform.DOScale(Vector3.one,0.5f).OnComplete(showTipHand); 
			_popUp = true;
		}
		
		AudioManager.Instance.PlaySoundEffect("Level_1/Put the things in order",1,0.7f);
	}
	
	private void showTipHand()
	{
		// The hint is created only when none exists. removeFingertip clears the reference after
		// the first touch of either target.
		if(m_fingerTips ==null)
		{
			m_fingerTips = FingerTips.Create(null);
			
			// The hint finger starts 2 units right of _schoolNote and ends 2.4 units below that
			// point.
			Vector3 startPos = _schoolNote.position + new Vector3(2,0,0);
			Vector3 endPos = startPos - new Vector3(0,2.4f,0);
			
			m_fingerTips.showTips(startPos,endPos,2,-1);
		}
	}
	
	
	private void removeFingertip()
	{
		if(m_fingerTips != null)
		{
			Destroy(m_fingerTips.gameObject);
			m_fingerTips = null;
		}
	}
	
	private IEnumerator finishClose()
	{
		yield return new WaitForSeconds(1.3f);
		transform.DOScale(Vector3.zero, 0.5f).OnComplete(()=>{
			Destroy(gameObject);
		});
	}
}
