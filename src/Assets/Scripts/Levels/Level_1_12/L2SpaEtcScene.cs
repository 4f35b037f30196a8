/*
 * Drives the level flow. The two characters slide in, a dialog plays, the mini-game pops up, and
 * finishing it starts a second dialog. Tools 1 to 3 then work first; tools 4 and 5 unlock only
 * when those three are finished. When all five are done, the level returns to the map. Each tool
 * finish callback waits 0.5 s, disables dragging on that tool and rechecks completion. Positions
 * stored in preHide are the targets of every slide-in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;

public class L2SpaEtcScene : MonoBehaviour
{
	public L2SpaEtcUIManager _UICanver;
	public ToolsPlate toolsPlate;
	
	public Bones2D.Armature _skeEm;
	private Vector3  _skeEmPos;
	
	public SkeletonAnimation _skeFk;
	private Vector3  _skeFkPos;
	
	private Vector3 _deskPos;
	
	public GameObject _faceDirt;
	
	private FingerTips m_fingerTips; 
	
	public Transform _faceBobble;
	public Transform _redDirt;
	public Transform _debris;
	public Transform _hair;
	
	public L1MiniGameContral _minigame;
	public Material _normalSprMat;
	
	// Use this for initialization
	void Start ()
	{
		preHide();
	}
	
	private void preHide()
	{
		// The inspector positions are saved, then the characters are pushed 10 units to the right
		// and 10 units to the left, so later tweens slide them back in.
		_skeFkPos = _skeFk.transform.localPosition;
		_skeFk.transform.localPosition = new Vector3(_skeFkPos.x+10,_skeFkPos.y,_skeFkPos.z);
		
		_skeEmPos = _skeEm.transform.localPosition;
		_skeEm.transform.localPosition = new Vector3(_skeEmPos.x-10,_skeEmPos.y,_skeEmPos.z);
		
		hideEmModelSlotAndShowDirt();
	}
	
	private void hideEmModelDirt()
	{
		_faceBobble.gameObject.SetActive(false);
		
		_redDirt.gameObject.SetActive(false);
		
		_debris.gameObject.SetActive(false);
	}
	
	private void hideEmModelSlotAndShowDirt()
	{
		// The hair starts with files 0_1 and 0_2. onCombFinishOnce uses the same pattern with the
		// comb's number, so 3 loads L1Cl/3_1.png and L1Cl/3_2.png.
		ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L1Cl/0_1.png",(Object obj)=>{
			_skeEm.ChangeSpriteMesh("hair_hair_1", obj as Texture2D,_normalSprMat,true);
		});
		
		ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L1Cl/0_2.png",(Object obj)=>{
			_skeEm.ChangeSpriteMesh("hair_hair_2", obj as Texture2D,_normalSprMat,true);
		});
	}

	public void beganGame()
	{
		StartCoroutine(beganShow()); 
	}
	
	private IEnumerator beganShow()
	{
		yield return new WaitForSeconds(0.3f);
		LevelClassManager.StartPlay();
	}
	
	public void levelClassFinish()
	{
		showModelDialog();
	}
	
	private void showModelDialog()
	{
		// The dialog opens only once the slide-in tween has finished.
		_skeFk.transform.DOLocalMove(_skeFkPos,0.4f).OnComplete(()=>{
			DialogPopManager.Show("DialogConfigLevel_1_1",dialogFinish,dialogPlayCallB,dialogStopCallB);
		});
	}
	
	private void dialogPlayCallB(int step)
	{
		// Only steps 1 and 2 start a one-shot animation; other steps leave the current animation
		// playing.
		switch(step)
		{
		case 1:
			_skeFk.state.SetAnimation(0,"lv1_1",false);
			break;
		case 2:
			_skeFk.state.SetAnimation(0,"lv1_2",false);
			break;
		}
	}
	
	private void dialogStopCallB(int step)
	{
		
	}
	
	private void dialogFinish()
	{
		StartCoroutine(showMiniGame());
	}
	
	private IEnumerator showMiniGame()
	{
		yield return new WaitForSeconds(0.5f);
		
		_minigame.PopUp();
		// Finishing the mini-game now leads to showModelDialog2.
		_minigame._finishMiniGame = showModelDialog2;
	}
	
	private void showModelDialog2()
	{	
		// The 0.6 s delay applies to the slide-in, so the dialog opens after about 1 s.
		_skeEm.transform.DOLocalMove(_skeEmPos,0.4f).OnComplete(()=>{
			DialogPopManager.Show("DialogConfigLevel_1_2",dialogFinish2,dialogPlayCallB2,dialogStopCallB2);
		}).SetDelay (0.6f);
	}
	
	private void dialogPlayCallB2(int step)
	{
		// The second dialog's steps also animate _skeFk, not _skeEm.
		switch(step)
		{
		case 1:
			_skeFk.state.SetAnimation(0,"lv1_3",false);
			break;
		case 2:
			_skeFk.state.SetAnimation(0,"lv1_4",false);
			break;
		}
	}
	
	private void dialogStopCallB2(int step)
	{
		
	}
	
	private void dialogFinish2()
	{
		// The sequence moves _skeEm's parent 10 units left of the stored x, sets its scale to one,
		// sets y to 0, then slides it to x 0.
		Sequence s = DOTween.Sequence();
		s.Append(_skeEm.transform.parent.DOLocalMoveX(_skeEmPos.x-10,0.4f));
		s.Append(_skeEm.transform.parent.DOScale(Vector3.one,0.05f));
		s.Append(_skeEm.transform.parent.DOLocalMoveY(0,0.05f));
		// Append returns the sequence, so beganPlay runs after all four steps.
		s.Append(_skeEm.transform.parent.DOLocalMoveX(0,0.4f)).OnComplete(()=>{
			beganPlay();
		});
		
		// _skeFk slides out to the right over 0.6 s, alongside the sequence.
		_skeFk.transform.DOLocalMoveX(_skeFkPos.x+10,0.6f);
	}
	
	private void beganPlay()
	{
		showGameUI();
	}
	
	private void showGameUI()
	{
		UIButtonShow.ShowUIButton();
		toolsPlate.popTools();
		
		initToolEtc();
	}
	
	private void initToolEtc()
	{
		// Tools 4 and 5 start masked, undraggable and silent.
		settool4Enable(false);
		
		settool5Enable(false);
	}
	
	public void onCatchFinish(BaseTool tool)
	{
		StartCoroutine(enableTool1());
	}
	
	public void catchOneEvent()
	{
		AudioManager.Instance.PlaySoundEffect("Level_1/be careful!",1,0);
	}
	
	private IEnumerator enableTool1()
	{
		yield return new WaitForSeconds(0.5f);
		BaseTool tool1 = _UICanver.getTool("tool1");
		// getTool returns null for unknown names; these coroutines assume tool1 to tool5 exist.
		tool1.transform.GetComponent<UGUIDrag>().enabled = false;
		
		checkTool1_3finish();
	}
	
	public void onCombFinishOnce(CombTool tool)
	{
		
		print("=======afadfaf=="+tool.getChangeNum);
		string resoruceUrl = "L1Cl/"+tool.getChangeNum;
		ResourcesLoader.Instance.loadStreamingAssets<Texture2D>(resoruceUrl+"_1.png",(Object obj)=>{
			_skeEm.ChangeSpriteMesh("hair_hair_1", obj as Texture2D,_normalSprMat,true);
		});
		
		ResourcesLoader.Instance.loadStreamingAssets<Texture2D>(resoruceUrl+"_2.png",(Object obj)=>{
			_skeEm.ChangeSpriteMesh("hair_hair_2", obj as Texture2D,_normalSprMat,true);
		});
	}
	
	public void onCombFinish(BaseTool tool)
	{
		AudioManager.Instance.PlaySoundEffect("Level_1/Ok, much better",1,0);
		StartCoroutine(enableTool2());
	}
	
	private IEnumerator enableTool2()
	{
		yield return new WaitForSeconds(0.5f);
		BaseTool tool2 = _UICanver.getTool("tool2");
		tool2.transform.GetComponent<UGUIDrag>().enabled = false;
		
		checkTool1_3finish();
	}
	
	public void onPaintFinish(BaseTool tool)
	{
		StartCoroutine(enableTool3());
	}
	
	private IEnumerator enableTool3()
	{
		yield return new WaitForSeconds(0.5f);
		BaseTool tool3 = _UICanver.getTool("tool3");
		tool3.transform.GetComponent<UGUIDrag>().enabled = false;
		
		checkTool1_3finish();
	}
	
	private void checkTool1_3finish()
	{
		bool finish = true;
		// Checks tool1 to tool3. Each of their finish coroutines calls this, so the last of the
		// three to finish starts the model move.
		for(int i = 1;i < 4;i ++)
		{
			BaseTool tool = _UICanver.getTool("tool"+i);
			if(!tool.toolFinished)
			{
				finish = false;
			}
		}
		
		if(finish)
		{
			emmodelMoveFullVersion();
		}
	}
	
	private void emmodelMoveFullVersion()
	{
		Sequence s = DOTween.Sequence();
		// The model moves to x 10 in 0.5 s, scales to 0.4, drops to y -7, then moves to x 0.2;
		// after that, tools 4 and 5 unlock.
		s.Append(_skeEm.transform.DOLocalMoveX(10,0.5f));
		s.Append(_skeEm.transform.DOScale(new Vector3(0.4f,0.4f,0.4f),0.1f));
		s.Append(_skeEm.transform.DOLocalMoveY(-7,0.1f));
		s.Append(_skeEm.transform.DOLocalMoveX(0.2f,0.5f)).OnComplete(emmodelFullc);
	}
	
	private void emmodelFullc()
	{
		settool4Enable();
		settool5Enable();
	}
	
	/// <summary>
	/// With true, the Mask child is hidden, dragging is enabled and the click sound is set; with
	/// false, all three are reversed. A missing tool is skipped.
	/// </summary>
	private void settool4Enable(bool tActive = true)
	{
		BaseTool tool4 = _UICanver.getTool("tool4");
		if(tool4 != null)
		{
			if(tActive)
			{
				tool4.transform.Find("Mask").gameObject.SetActive(false);
				tool4.GetComponent<UGUIDrag>().enabled = true;
				tool4.clickToolSoundPath = "Tools/button36";
			}
			else
			{
				tool4.transform.Find("Mask").gameObject.SetActive(true);
				tool4.GetComponent<UGUIDrag>().enabled = false;
				tool4.clickToolSoundPath = string.Empty;
			}
		}
	}
	
	public void onClothDirtCleanfinish(BaseTool tool)
	{
		AudioManager.Instance.PlaySoundEffect("Level_1/Ok, much better",1,0);
		StartCoroutine(enableTool4());
	}
	
	private IEnumerator enableTool4()
	{
		yield return new WaitForSeconds(0.5f);
		BaseTool tool4 = _UICanver.getTool("tool4");
		tool4.transform.GetComponent<UGUIDrag>().enabled = false;
		
		checkToolFinish();
	}
	
	private void settool5Enable(bool tActive = true)
	{
		BaseTool tool5 = _UICanver.getTool("tool5");
		if(tool5 != null)
		{
			if(tActive)
			{
				tool5.transform.Find("Mask").gameObject.SetActive(false);
				tool5.GetComponent<UGUIDrag>().enabled = true;
				tool5.clickToolSoundPath = "Tools/button36";
			}
			else
			{
				tool5.transform.Find("Mask").gameObject.SetActive(true);
				tool5.GetComponent<UGUIDrag>().enabled = false;
				tool5.clickToolSoundPath = string.Empty;
			}
		}
	}
	
	public void onTailDirtCleanfinish(BaseTool tool)
	{
		StartCoroutine(enableTool5());
	}
	
	private IEnumerator enableTool5()
	{
		yield return new WaitForSeconds(0.5f);
		BaseTool tool5 = _UICanver.getTool("tool5");
		tool5.transform.GetComponent<UGUIDrag>().enabled = false;
		
		checkToolFinish();
	}
	
	private void checkToolFinish()
	{
		bool finish = true;
		// All five tools must report toolFinished before the plate hides and the level ends.
		for(int i = 1;i < 6;i ++)
		{
			BaseTool tool = _UICanver.getTool("tool"+i);
			if(!tool.toolFinished)
			{
				finish = false;
			}
		}
		
		if(finish)
		{
			toolsPlate.hideTools(0.3f);
			UIButtonShow.HideUIButton();
			LevelAllFinish();
		}
	}
	
	private void LevelAllFinish()
	{
		StartCoroutine(levelFinish());
	}
	
	private IEnumerator levelFinish()
	{
		// After 2.3 s, the finish particles show, the character position is saved for this level,
		// and the scene changes to Map.
		yield return new WaitForSeconds(2.3f);
		
		showParticlesLevel(transform.position);
		
		GameData.Instance.setCharacterPosition(GameData.Instance.CurrentLevelId);
		
		MySceneManager.Instance.replaceSceneNoAds("Map",true,1.9f);
	
		AudioManager.Instance.PlaySoundEffect("UI/theStarsFlash",1,0);
	}
	
	protected void showParticlesLevel(Vector3 pos){
		GameObject particle = GameObject.Instantiate(Resources.Load<GameObject>("particles_finishlevel"));
		// The particle is put under the root Canvas with local values kept; the pos argument is
		// not applied.
		particle.transform.SetParent(GameObject.Find("/Canvas").transform,false);
	}
}
