/*
 * Holds the in-app purchase product IDs for each store, a privacy page address and the prompt
 * texts that dialogs show. It also has four properties that return the product ID for the store
 * the build runs on. Each property calls getPlatformCode on every read. In the editor that method
 * returns Google Play directly; on a device it reads a static int from the Android-side purchase
 * object to choose between Google Play and Amazon. Callers should read the unsuffixed properties,
 * not the per-store constants, so that the store is chosen in one place.
 */
using UnityEngine;

public class AppConfigs{
	/// <summary>
	/// Store identifiers; every Iapid property branches on these to pick one of the three ID sets.
	/// </summary>
	public enum PlatFormType
	{
		Unity_IOS,
		Unity_GOOGLEPLAY,
		Unity_AMAZON,
	}

	/// <summary>
	/// Each store block spells the same four products differently, so the full, decoration, levels
	/// and noads suffixes have to stay aligned across the three blocks.
	/// </summary>
	public const string Iapid_Full_IOS = "com.pelmeren.mermaidhighschool.unlockall";
	public const string Iapid_Decoration_IOS = "com.pelmeren.mermaidhighschool.decorations";
	public const string Iapid_Levels_IOS = "com.pelmeren.mermaidhighschool.levels";
	public const string Iapid_Ads_IOS = "com.pelmeren.mermaidhighschool.noads";

	public const string Iapid_Full_GOOGLEPLAY = "com.pelmeren.mermaid_high_school.unlockall";
	public const string Iapid_Decoration_GOOGLEPLAY = "com.pelmeren.mermaid_high_school.decorations";
	public const string Iapid_Levels_GOOGLEPLAY = "com.pelmeren.mermaid_high_school.levels";
	public const string Iapid_Ads_GOOGLEPLAY = "com.pelmeren.mermaid_high_school.noads";

	public const string Iapid_Full_AMAZON = "com.pelmeren.mermaid_highschool.unlockall";
	public const string Iapid_Decoration_AMAZON = "com.pelmeren.mermaid_highschool.decorations";
	public const string Iapid_Levels_AMAZON = "com.pelmeren.mermaid_highschool.levels";
	public const string Iapid_Ads_AMAZON = "com.pelmeren.mermaid_highschool.noads";

	public const string Privacy_Url = "https://www.studio.example/privacy/";

	/// <summary>
	/// User-facing message strings, kept here so that every dialog uses the same wording.
	/// </summary>
	public const string Net_NotAvailable = "Please connect to internet and try again!";
	public const string GoMap_tips = "Are you sure you want to return to the map page?";
	public const string GoHome_tips = "Are you sure you want to return to the home page?";
	public const string GoDress_tips = "Are you sure you want to return to the dress room?";
	public const string SkipLevel_tips = "You have not used all of the tools! Are you sure you want to skip it? ";
	public const string ResetGame_tips = "Are you sure you want to reset the game?";
	public const string RepeatBuy_tips = "You have already purchased this package!";
	public const string CompletePreLevel_tips = "Please finish previous level!";

	/// <summary>
	/// Returns the full-unlock ID for the current store; the empty string comes back only for an
	/// enum value outside the three handled ones.
	/// </summary>
	public static string Iapid_Full{
		get{
			PlatFormType platCode = getPlatformCode();
			if(platCode == PlatFormType.Unity_IOS){
				return Iapid_Full_IOS;
			}else if(platCode == PlatFormType.Unity_GOOGLEPLAY){
				return Iapid_Full_GOOGLEPLAY;
			}else if(platCode == PlatFormType.Unity_AMAZON){
				return Iapid_Full_AMAZON;
			}
			return string.Empty;
		}
	}

	/// <summary>
	/// Same store selection as Iapid_Full, applied to the decorations product.
	/// </summary>
	public static string Iapid_Decoration{
		get{
			PlatFormType platCode = getPlatformCode();
			if(platCode == PlatFormType.Unity_IOS){
				return Iapid_Decoration_IOS;
			}else if(platCode == PlatFormType.Unity_GOOGLEPLAY){
				return Iapid_Decoration_GOOGLEPLAY;
			}else if(platCode == PlatFormType.Unity_AMAZON){
				return Iapid_Decoration_AMAZON;
			}
			return string.Empty;
		}
	}

	/// <summary>
	/// Same store selection as Iapid_Full, applied to the levels product.
	/// </summary>
	public static string Iapid_Levels{
		get{
			PlatFormType platCode = getPlatformCode();
			if(platCode == PlatFormType.Unity_IOS){
				return Iapid_Levels_IOS;
			}else if(platCode == PlatFormType.Unity_GOOGLEPLAY){
				return Iapid_Levels_GOOGLEPLAY;
			}else if(platCode == PlatFormType.Unity_AMAZON){
				return Iapid_Levels_AMAZON;
			}
			return string.Empty;
		}
	}

	/// <summary>
	/// Same store selection as Iapid_Full, applied to the no-ads product.
	/// </summary>
	public static string Iapid_Ads{
		get{
			PlatFormType platCode = getPlatformCode();
			if(platCode == PlatFormType.Unity_IOS){
				return Iapid_Ads_IOS;
			}else if(platCode == PlatFormType.Unity_GOOGLEPLAY){
				return Iapid_Ads_GOOGLEPLAY;
			}else if(platCode == PlatFormType.Unity_AMAZON){
				return Iapid_Ads_AMAZON;
			}
			return string.Empty;
		}
	}

	public static PlatFormType getPlatformCode(){
		// In the editor the Android query is skipped and Google Play is returned.
		if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor){
			return PlatFormType.Unity_GOOGLEPLAY;
		}
		// Reads the static int field platformCode from the Java object that AndroidHelper
		// supplies; this happens on every Iapid property read and logs the value each time.
		int platformCode = AndroidHelper.getIapManagerAndroidObject().GetStatic<int>("platformCode");
		Debug.Log("platformCode---------->" + platformCode);
		// Google Play is the starting value, so only 33 changes the result: 32 maps to Google Play
		// explicitly, 33 gives Amazon, and a value such as 0 or 40 leaves Google Play in place.
		PlatFormType type = PlatFormType.Unity_GOOGLEPLAY;
		switch(platformCode){
		case 32:
			type = PlatFormType.Unity_GOOGLEPLAY;
			break;
		case 33:
			type = PlatFormType.Unity_AMAZON;
			break;
		}
		return type;
	}
}
