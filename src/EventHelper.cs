/*
 * Turns a scene name into a screen event that goes to ModuleManager.EnterModule, together with a
 * flag chosen per scene. Home sets the flag from purchase state. Map sets it from purchase state
 * and GameData.ShowAdsInMH. A level scene is found by its position in MySceneManager.LevelScenes
 * and sends the name at the same position in LevelScreenNames.
 */
using UnityEngine;

public class EventHelper {
	public const string ScreenName_Home = "salon2.0_home";
	public const string ScreenName_Story = "salon2.0_story";
	public const string ScreenName_Map = "salon2.0_map";
	
	/// <summary>
	/// Indexed in step with MySceneManager.LevelScenes: entry 3 (L4Dress) and entry 6 (L7Ceremony)
	/// both send the dressup name.
	/// </summary>
	public static string[] LevelScreenNames = {
		"salon2.0_core_cleanup",
		"salon2.0_core_spa",
		"salon2.0_core_makeup",
		"salon2.0_core_dressup",
		"salon2.0_core_hairstyle",
		"salon2.0_core_nail",
		"salon2.0_core_dressup"
	};
	
	public static void sendScreenEvent(string _eventName, bool isShowCBCP = false){
		Debug.Log("ScreenEvent-------->" + _eventName);
        ModuleManager.Instance.EnterModule(_eventName, isShowCBCP);
	}
	
	public static void sendEventByScene(string _sceneName){
		if(_sceneName.Equals("Home")){
			// The flag is true only when the player owns neither the ads unlock nor the full
			// unlock.
			if(UnlockManager.instance.isAdsUnlocked || UnlockManager.instance.isFullUnlocked){
				sendScreenEvent(ScreenName_Home,false);
			}else{
				sendScreenEvent(ScreenName_Home,true);
			}
		} else if(_sceneName.Equals("StoryPage")){
			sendScreenEvent(ScreenName_Story);
		} else if(_sceneName.Equals("Map")){
			bool isShowAds = false;
			// Example: once setCharacterPosition has set ShowAdsInMH and nothing is bought, the
			// flag is true; owning either unlock makes it false.
			if(GameData.Instance.ShowAdsInMH && !UnlockManager.instance.isFullUnlocked && !UnlockManager.instance.isAdsUnlocked){
				isShowAds = true;
			}
			sendScreenEvent(ScreenName_Map,isShowAds);
		}else {
			for(int i = 0; i < MySceneManager.LevelScenes.Length; i ++){
				// The length check means a level scene with no matching screen name sends nothing.
				if(_sceneName.Equals(MySceneManager.LevelScenes[i]) && i < LevelScreenNames.Length){
					sendScreenEvent(LevelScreenNames[i]);
					break;
				}
			}
		}
	}
}
