/*
 * Runs the in-app store popup, which shows either a full store panel or a smaller mini store for
 * one locked item. The static ShowStore and ShowMiniStore record the mode, reward id, mini type
 * and unlock callback in static fields before calling the inherited Show with the "Store" popup,
 * and Awake reads those fields to choose, set up and animate a panel. Purchase and restore buttons
 * call PluginManager, whose success events set UnlockManager flags, broadcast unlock events
 * through Messenger and close the popup. The free button plays a reward ad, and an unskipped
 * reward runs the stored callback and closes.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using Qarth;

public class StoreManager : PopUpUIManager {
	private Transform _miniStore;
	private Transform _Store;

	private Transform _btnFull;
	private Transform _btnLevel;
	private Transform _btnDecoration;
	private Transform _btnNoads;
	private Transform _btnRestore;
	
	private Transform _btnThing;
	private Transform _btnStore;
	private Transform _btnFree;

	public enum StoreType{
		NONE,
		STORE,
		MINI_STORE
	}
	
	public enum MiniStoreType{
		NONE,
		DECORATION,
		LEVEL_SCENE,
		LEVEL_TOOL
	}

	/// <summary>
	/// Static so the values set by ShowStore or ShowMiniStore are still there when the new
	/// instance's Awake reads them; ShowStore sets only the store type and leaves the reward id and
	/// mini type as they were.
	/// </summary>
	private static StoreType s_storeType;
	private static string s_rewardId;
	private static MiniStoreType s_miniStoreType;

	private string _network = "Please connect to internet and try again!";
	private string _alert = "Unlocking requires an internet connection yet it seems like you are not connected to the internet. Please check your settings or try again later.";

	/// <summary>
	/// Set only by ShowMiniStore; run and cleared by OnUnlockItem after an unskipped reward ad.
	/// </summary>
	private static System.Action _rewardCallBack;




	public static void ShowStore(System.Action cb=null){
		s_storeType=StoreType.STORE;
		Show ("Store",cb);
	}

	/// <summary>
	/// Keeps cb in _rewardCallBack and passes null to Show, so the callback is run by OnUnlockItem
	/// rather than handed to the inherited Show.
	/// </summary>
	public static void ShowMiniStore(MiniStoreType ttype,string rewardId,System.Action cb=null){
		s_storeType=StoreType.MINI_STORE;
		s_rewardId=rewardId;
		s_miniStoreType=ttype;
		_rewardCallBack=cb;
		Show ("Store",null);
	}


	protected override void Awake ()
	{
		_transform = transform;
		_gameObject = gameObject;
		Mask= _transform.Find("Mask").GetComponent<Image>();
		
		_Store=_transform.Find("Store");		
		_miniStore=_transform.Find("miniStore");



		// Needs s_storeType set by a static Show method first; any value other than MINI_STORE,
		// including NONE, opens the full store.
		if (s_storeType==StoreType.MINI_STORE) {
			initMiniStore();
			PopUp=_miniStore;
		} else {
			initStore();
			PopUp=_Store;
		}

		PopUp.gameObject.SetActive(true);
		// Entry animation: the mask starts fully transparent and fades to 0.3 alpha over 0.25 s,
		// while the panel grows from zero to full scale over 0.3 s after a 0.2 s delay, with
		// OutBack overshooting slightly before settling.
		PopUp.localScale = Vector3.zero;
		Color color=Mask.color;
		color.a=0;
		Mask.color=color;
		Mask.DOFade(0.3f, 0.25f);
		PopUp.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).SetDelay(0.2f)
			.OnComplete(()=>{

		});
		AudioManager.Instance.PlaySoundEffect("UI/pop_up_open", 1f, 0f);
	}

	private void initStore(){

		_btnFull=_transform.Find("Store/btn_fullVersion");
		CloseBtn=_transform.Find("Store/Close");	
		
		_btnLevel=_transform.Find("Store/btn_level");
		_btnDecoration=_transform.Find("Store/btn_decoration");

		_btnNoads=_transform.Find("Store/btn_noads");
		_btnRestore=_transform.Find("Store/btn_restore");

		// The greying runs in a coroutine so it happens at the end of the frame.
		StartCoroutine(initStoreMask());
	}

	/// <summary>
	/// Tints owned items' buttons to 50% grey; a full unlock greys all five, restore included, and
	/// each single-item flag greys its own button. Only the colour changes here; which buttons
	/// respond is decided by AddBtnListener.
	/// </summary>
	IEnumerator initStoreMask(){
		yield return new WaitForEndOfFrame();
		if(UnlockManager.instance.isFullUnlocked){
			_btnFull.GetComponent<Image>().color=new Color(0.5f,0.5f,0.5f,1f);
			_btnLevel.GetComponent<Image>().color=new Color(0.5f,0.5f,0.5f,1f);
			_btnDecoration.GetComponent<Image>().color=new Color(0.5f,0.5f,0.5f,1f);
			_btnNoads.GetComponent<Image>().color=new Color(0.5f,0.5f,0.5f,1f);
			_btnRestore.GetComponent<Image>().color=new Color(0.5f,0.5f,0.5f,1f);
		}
		
		if(UnlockManager.instance.isDecorationUnlocked){
			_btnDecoration.GetComponent<Image>().color=new Color(0.5f,0.5f,0.5f,1f);
		}
		
		if(UnlockManager.instance.isLevelsUnlocked){
			_btnLevel.GetComponent<Image>().color=new Color(0.5f,0.5f,0.5f,1f);
		}
		
		if(UnlockManager.instance.isAdsUnlocked){
			_btnNoads.GetComponent<Image>().color=new Color(0.5f,0.5f,0.5f,1f);
		}
	}

	private void initMiniStore(){
		_btnFull=_transform.Find("miniStore/btn_miniFull");
		CloseBtn=_transform.Find("miniStore/Close");
		_btnThing=_transform.Find("miniStore/btn_thing");
		// Decoration keeps the panel's own sprite; LEVEL_SCENE, LEVEL_TOOL and NONE get the levels
		// sprite, assigned when the asynchronous load calls back.
		if(s_miniStoreType!=MiniStoreType.DECORATION){
			ResourcesLoader.Instance.loadStreamingAssets<Sprite>("Store/btn_levels.png",(obj)=>{
				_btnThing.GetComponent<Image>().sprite=obj as Sprite;
			});
		}

		_btnStore=_transform.Find("miniStore/btn_store");
		_btnFree=_transform.Find("miniStore/btn_free");
		
	}

	/// <summary>
	/// Pairs with removeListener, which unsubscribes the same four PluginManager events; purchase
	/// and restore results reach this popup only while subscribed.
	/// </summary>
	protected override void addListener(){
		AddBtnListener();
		
		PluginManager.Instance.OnPurchaseSuccessEvent+=OnPurchaseSuccess;
		PluginManager.Instance.OnRestoreQuerySuccessEvent+=OnRestoreQuerySuccess;
		PluginManager.Instance.OnStartIapEvent+=OnProductRequestBegin;
		PluginManager.Instance.OnEndIapEvent+=OnProductRequestEnd;
	}

	private void AddBtnListener(){
		onButtonClick(CloseBtn,Close);

		onButtonClick(_btnThing,clickThing);
		onButtonClick(_btnStore,clickStore);
		onButtonClick(_btnFree,clickFree);
		// With the full version owned no purchase or restore button gets a handler. Otherwise only
		// the first owned flag in the order decoration, levels, ads leaves its button unbound; for
		// example with decoration and levels both owned, the decoration branch runs and the level
		// button keeps its handler.
		if(UnlockManager.instance.isFullUnlocked){
		}else{
			if(UnlockManager.instance.isDecorationUnlocked){
				onButtonClick(_btnFull,clickFull);
				onButtonClick(_btnLevel,clickLevel);
				onButtonClick(_btnNoads,clickNoads);
				onButtonClick(_btnRestore,clickRestore);
			}
			else if(UnlockManager.instance.isLevelsUnlocked){
				onButtonClick(_btnFull,clickFull);
				onButtonClick(_btnDecoration,clickDecoration);
				onButtonClick(_btnNoads,clickNoads);
				onButtonClick(_btnRestore,clickRestore);
			}
			else if(UnlockManager.instance.isAdsUnlocked){
				onButtonClick(_btnFull,clickFull);
				onButtonClick(_btnLevel,clickLevel);
				onButtonClick(_btnDecoration,clickDecoration);
				onButtonClick(_btnRestore,clickRestore);
			}
			else{
				//全部没购买
				onButtonClick(_btnFull,clickFull);
				onButtonClick(_btnLevel,clickLevel);
				onButtonClick(_btnDecoration,clickDecoration);
				onButtonClick(_btnNoads,clickNoads);
				onButtonClick(_btnRestore,clickRestore);
			}
		}

		
	}
	protected override void removeListener(){
		RemoveBtnListener();

		PluginManager.Instance.OnPurchaseSuccessEvent-=OnPurchaseSuccess;
		PluginManager.Instance.OnRestoreQuerySuccessEvent-=OnRestoreQuerySuccess;
		PluginManager.Instance.OnStartIapEvent-=OnProductRequestBegin;
		PluginManager.Instance.OnEndIapEvent-=OnProductRequestEnd;
	}

	/// <summary>
	/// Removes every handler whatever AddBtnListener bound, so clickStore can call it before
	/// reassigning the button fields and binding again.
	/// </summary>
	private void RemoveBtnListener(){
		removeButtonClick(CloseBtn,Close);

		removeButtonClick(_btnFull,clickFull);
		removeButtonClick(_btnLevel,clickLevel);
		removeButtonClick(_btnDecoration,clickDecoration);
		removeButtonClick(_btnNoads,clickNoads);
		removeButtonClick(_btnRestore,clickRestore);

		removeButtonClick(_btnThing,clickThing);
		removeButtonClick(_btnStore,clickStore);
		removeButtonClick(_btnFree,clickFree);
	}

	#region store
	private  void clickFull(){
		PluginManager.Instance.PurchaseById(AppConfigs.Iapid_Full, SkuType.INAPP);
	}

	private  void clickLevel(){
		PluginManager.Instance.PurchaseById(AppConfigs.Iapid_Levels, SkuType.INAPP);
	}
	private  void clickDecoration(){
		PluginManager.Instance.PurchaseById(AppConfigs.Iapid_Decoration, SkuType.INAPP);
	}
	private  void clickNoads(){
		PluginManager.Instance.PurchaseById(AppConfigs.Iapid_Ads, SkuType.INAPP);
	}	
	private  void clickRestore(){
		PluginManager.Instance.RestoreAllPurchases();
	}
	#endregion

	#region mini store
	/// <summary>
	/// DECORATION buys the decoration product; every other mini type, NONE included, buys the
	/// levels product.
	/// </summary>
	void clickThing(){
		if(s_miniStoreType==MiniStoreType.DECORATION){
			//装饰
			clickDecoration();
		}else{
			//关卡工具
			clickLevel();
		}
	}
	/// <summary>
	/// Swaps the mini panel for the full store in place: shrink, hide, set s_storeType to STORE,
	/// then rebind. Old handlers are removed before initStore because initStore overwrites _btnFull
	/// and CloseBtn with the store's buttons, and the mini ones would otherwise keep their
	/// handlers.
	/// </summary>
	void clickStore(){
		StoreManager current= this;
		PopUp.DOScale(Vector3.zero, 0.3f).SetEase(Ease.OutBack).SetDelay(0.2f)
			.OnComplete(()=>{
				current.PopUp.gameObject.SetActive(false);
				s_storeType=StoreType.STORE;
				current.PopUp=_Store;

				//销毁老按钮池
				current.PopUp.localScale = Vector3.zero;
				current.RemoveBtnListener();
				current.initStore();
				current.AddBtnListener();

				current.PopUp.gameObject.SetActive(true);
				PopUp.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).SetDelay(0.2f)
					.OnComplete(()=>{

				});

		});
	}
	void clickFree(){
		// Does nothing when no reward id is set; the ad result arrives in OnAdsRewardHandler.
		if(!string.IsNullOrEmpty(s_rewardId)){
			PluginManager.Instance.ShowRewardAdOrShowCrossIfRewardNotReady(OnAdsRewardHandler);
		}
	}

	void OnAdsRewardHandler(string itemName, int amount, bool isSkipped)
	{
		// A skipped ad unlocks nothing and leaves the popup open.
		if (!isSkipped) {
			RemoveAllListeners();
			OnUnlockItem();
		}
	}

	IEnumerator openAudio(){
		yield return new WaitForSeconds(0.2f);
		AudioManager.Instance.volume=1f;
	}
						 
	void OnAdsRemovedHandler(AdType adType)
	{
		if(adType==AdType.AdTypeVideo) {
			RemoveAllListeners();
			OnUnlockItem();
		}
	}
	
	void OnAdsFailedHandler(AdType adType)
	{
		if(adType==AdType.AdTypeVideo) {
			RemoveAllListeners();
			CancelInvoke("Timeout");
		}
	}
	
	void OnAdsShowHandler(AdType adType)
	{
		if(adType==AdType.AdTypeVideo) {
			PluginManager.Instance.OnAdsShowHandler-=OnAdsShowHandler;
			CancelInvoke("Timeout");
		}
	}
						 
	void Timeout()
	{
		RemoveAllListeners();
	}
						 
	/// <summary>
	/// Unsubscribes the four PluginManager ad events; removing a handler that is not subscribed has
	/// no effect, so this can run more than once.
	/// </summary>
	void RemoveAllListeners()
	{
		PluginManager.Instance.OnAdsRewardHandler-=OnAdsRewardHandler;
		PluginManager.Instance.OnAdsRemoveHandler -= OnAdsRemovedHandler;
		PluginManager.Instance.OnAdsFailedHandler -= OnAdsFailedHandler;
		PluginManager.Instance.OnAdsShowHandler -= OnAdsShowHandler;
	}
	#endregion


	/// <summary>
	/// The callback is cleared after running, so it fires at most once per ShowMiniStore, and then
	/// the popup closes.
	/// </summary>
	private void OnUnlockItem(){
		if(_rewardCallBack!=null){
			_rewardCallBack();
		}
		_rewardCallBack=null;
		Close();
	}

	#region Plugin restore and pay
	/// <summary>
	/// Ids other than the four AppConfigs products are ignored. The full version also sets
	/// IsAdRemovedByIAP.
	/// </summary>
	private void OnPurchaseSuccess(string iapId)
	{
		if (iapId.Equals(AppConfigs.Iapid_Full))
		{
			UnlockManager.instance.isFullUnlocked =true;
			PluginManager.Instance.IsAdRemovedByIAP=true;
			UnlockedFullVersion();
		}
		else if (iapId.Equals(AppConfigs.Iapid_Levels))
		{
			UnlockManager.instance.isLevelsUnlocked = true;
			UnlockAllLevel();
		}
		else if (iapId.Equals(AppConfigs.Iapid_Decoration))
		{
			UnlockManager.instance.isDecorationUnlocked = true;
			UnlockDecoration();
		}
		else if (iapId.Equals(AppConfigs.Iapid_Ads))
		{
			UnlockManager.instance.isAdsUnlocked = true;
			NoAds();
		}
	}

	private void OnPurchaseFailed(string iapId)
	{
	}

	private void OnPurchaseCancelled(string iapId)
	{
	}

	private void OnRestoreFailed(string iapId)
	{
	}

	private void OnRestoreQuerySuccess(string[] iapIds)
	{
		// A null or empty list does nothing. A restored full version stops the loop, so ids after
		// it are not processed; other ids are applied one by one, and each helper may close the
		// popup again.
		if (iapIds != null && iapIds.Length > 0)
		{
			for (int i = 0; i < iapIds.Length; i++)
			{
				string iapId = iapIds[i];
				if (iapId.Equals(AppConfigs.Iapid_Full))
				{
					UnlockManager.instance.isFullUnlocked = true;
					PluginManager.Instance.IsAdRemovedByIAP=true;
					UnlockedFullVersion();
					break;
				}
				else if (iapId.Equals(AppConfigs.Iapid_Levels))
				{
					UnlockManager.instance.isLevelsUnlocked = true;
					UnlockAllLevel();
				}
				else if (iapId.Equals(AppConfigs.Iapid_Decoration))
				{
					UnlockManager.instance.isDecorationUnlocked = true;
					UnlockDecoration();
				}
				else if (iapId.Equals(AppConfigs.Iapid_Ads))
				{
					UnlockManager.instance.isAdsUnlocked = true;
					NoAds();
				}
			}
		}
	}



	private void OnProductRequestBegin()
	{
		LoadingMask.Show ();
	}

	/// <summary>
	/// Hides the loading mask that OnProductRequestBegin showed when the IAP flow started.
	/// </summary>
	private void OnProductRequestEnd()
	{
		LoadingMask.Remove (2);
	}

	private void OnProductsNotReady()
	{
	}
	#endregion

	private void UnlockedFullVersion()
	{
		// Treats the full flag, or all three single items together, as the full version, and
		// broadcasts event_unlock_full before closing.
		if(UnlockManager.instance.isFullUnlocked || (UnlockManager.instance.isDecorationUnlocked && UnlockManager.instance.isLevelsUnlocked && UnlockManager.instance.isAdsUnlocked))
		{
			Messenger.DispatchEvent ("event_unlock_full");
			Close();
			enableFullMask();
		}
	}

	private void UnlockAllLevel()
	{
		// Each single-item helper checks its flag, broadcasts its own event, lets
		// checkAllSmallItemWithMask promote to full, and then closes.
		if(UnlockManager.instance.isFullUnlocked || UnlockManager.instance.isLevelsUnlocked)
		{
			Messenger.DispatchEvent ("event_unlock_levels");
			checkAllSmallItemWithMask();
			Close();
		}
	}
	private void UnlockDecoration()
	{
		if(UnlockManager.instance.isFullUnlocked || UnlockManager.instance.isDecorationUnlocked)
		{
			Messenger.DispatchEvent ("event_unlock_decoration");
			checkAllSmallItemWithMask();
			Close();
		}
	}
	private void NoAds()
	{
		if(UnlockManager.instance.isFullUnlocked || UnlockManager.instance.isAdsUnlocked)
		{
			PluginManager.Instance.IsAdRemovedByIAP=true;
			Messenger.DispatchEvent ("event_unlock_ads");
			checkAllSmallItemWithMask();
			Close();
		}
	}

	/// <summary>
	/// Promotes three separate purchases to the full version. For example, owning levels and
	/// decoration and then buying no-ads runs NoAds, which dispatches event_unlock_ads, then this
	/// sets isFullUnlocked and UnlockedFullVersion dispatches event_unlock_full.
	/// </summary>
	private void checkAllSmallItemWithMask(){
		if(UnlockManager.instance.isLevelsUnlocked && UnlockManager.instance.isDecorationUnlocked && UnlockManager.instance.isAdsUnlocked){
			UnlockManager.instance.isFullUnlocked=true;
			UnlockedFullVersion();
		}

	}

	private void enableFullMask(){
		
	}
	private void enableLevelMask(){
		
	}
	private void enableDecorationMask(){
		
	}
	private void enableAdsMask(){
		
	}
}
