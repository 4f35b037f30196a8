/*
 * Keeps player progress and settings in a lazily created singleton backed by PlayerPrefs.
 * loadDatas must run before the getters show saved values, because the fields start at their
 * initial values. Most setters write to PlayerPrefs and save at once; the rate-us counter,
 * MayNext, the head position and the map ads flag live only in memory. Level completion is saved
 * as a dash-separated string with one flag for each of six levels. setCharacterPosition is the
 * main progress step: it moves the character, raises the next-allowed and highest-completed
 * levels, counts toward the rate-us prompt and turns on the map ads flag.
 */
using UnityEngine;
using System;

public class GameData {
	private const string FirstRunKey = "okddf45fg12xc1v5g2asd2df3bg1cxv3asd1asdc";
	private const string AudioSwitchKey = "r7c417ew5f26a1b6fgd458s2a1df5as6d5f454rv";
	private const string MaxAvailableKey = "dfkjksdfj454dgd14545dfg21d5f45dg1ds5gas5";
	private const string CompleteInfoKey = "df478g456df4g56d4sf8ghds5v14a5sd8f4ds845";
	private const string CharacterPositionKey = "df45f4gsdfg14tr125u5kiol4iol255a1cdc12xc";
	private const string MaxScoreKey = "dsjgkf15g4fdgh45fg4h5fgh45fs3df4g5dfg51b";
	private const string TouchedRateUs = "TouchedRateUs";
	private const string MaxCompleteLevelKey = "MaxCompleteLevel";
	private const string CharacterName = "NerdyGirl";
	
	public int CurrentLevelId = 1;
	public int ToCompleteId;
	private int m_maxScore;
	private int m_rateUs;
	
	private bool m_AudioOn = true;
	private int m_maxAvailableId = 1;
	/// <summary>
	/// One entry per level, 1 to 6, holding 0 for incomplete and a positive value for complete.
	/// </summary>
	private int[] m_LevelsCompleteInfo = new int[6];
	private int m_characterSitLevelId = 1;
	private int m_characterSitLevelIdLast = 1;
	private int m_MayNext = 1;
	private int _MaxCompleteLevel = 1;
	
	int headPosLevel = 1;
	
	private bool _touchedRateUs;
	
	private bool IsShowAdsInMH;

	private static GameData m_instance = null;

	private GameData ()
	{
	}

	public bool AudioOn {
		get {
			return m_AudioOn;
		}
	}
	public int MaxAvailableId {
		get {
			return m_maxAvailableId;
		}
	}

	public int CharacterSitLevelId {
		get {
			return m_characterSitLevelId;
		}
	}
	public int CharacterSitLevelIdLast {
		get {
			return m_characterSitLevelIdLast;
		}
	}

	public int MayNext {
		get {
			return m_MayNext;
		}
	}

	public int MaxScore{
		get{
			return m_maxScore;
		}
		set{
			m_maxScore = value;
			PlayerPrefs.SetInt(MaxScoreKey, m_maxScore);
			PlayerPrefs.Save();
		}
	}

	public static GameData Instance {
		get {
			if (m_instance == null) {
				m_instance = new GameData ();
			}

			return m_instance;
		}
	}
	
	public void loadDatas(){
		m_AudioOn = (PlayerPrefs.GetInt(AudioSwitchKey, 1) == 1) ? true : false;
		m_maxAvailableId = PlayerPrefs.GetInt(MaxAvailableKey, 1);
		m_characterSitLevelId = PlayerPrefs.GetInt(CharacterPositionKey, 1);
		// The previous position starts equal to the loaded one, so loading alone implies no move.
		m_characterSitLevelIdLast = m_characterSitLevelId;
		
		m_maxScore = PlayerPrefs.GetInt(MaxScoreKey, 0);
		
		_touchedRateUs = (PlayerPrefs.GetInt(TouchedRateUs, 0) == 1) ? true : false;
		
		_MaxCompleteLevel = PlayerPrefs.GetInt(MaxCompleteLevelKey, 1);
		
		string _completeInfoStr = PlayerPrefs.GetString(CompleteInfoKey, string.Empty);
		initCompleteInfo(_completeInfoStr);
	}
	
	private void initCompleteInfo(string completeInfoStr){
		Debug.Log("get completeInfo--------->" + completeInfoStr);
		
		for(int i = 0; i < m_LevelsCompleteInfo.Length; i ++){
			m_LevelsCompleteInfo[i] = 0;
		}
		
		// A stored "1-0-1-0-0-0-" splits into seven parts; the last part is empty and skipped,
		// which gives flags 1,0,1,0,0,0. An empty stored string yields one empty part, so every
		// flag stays 0.
		string[] _completeInfos = completeInfoStr.Split('-');
		
		for(int i = 0; i < _completeInfos.Length; i ++){
			if(i < m_LevelsCompleteInfo.Length && _completeInfos[i] != null && !_completeInfos[i].Equals(string.Empty)){
				// int.Parse throws if a stored part is not numeric.
				int _value = int.Parse(_completeInfos[i]);
				m_LevelsCompleteInfo[i] = _value;
			}
		}
	}
	
	public bool isFirstRun(){
		// A missing key reads as 0, so a fresh install counts as a first run until
		// setFirstRun(false) stores 1.
		return (PlayerPrefs.GetInt(FirstRunKey, 0) == 0) ? true : false;
	}
	
	public void setFirstRun(bool first){
		int _value = first ? 0 : 1;
		PlayerPrefs.SetInt(FirstRunKey, _value);
		PlayerPrefs.Save();
	}

	public int MaxCompleteLevel{
		get{ 
			return _MaxCompleteLevel;
		}
		set{
			// Only increases are kept; for example, with 4 saved, setting 3 does nothing and
			// setting 5 saves 5.
			if(value > _MaxCompleteLevel){
				_MaxCompleteLevel = value;
				PlayerPrefs.SetInt(MaxCompleteLevelKey, value);
				PlayerPrefs.Save();
			}
		}
	}
	
	public void initGameData(){
		
	}
	
	public void setAudioOn(bool isOn){
		m_AudioOn = isOn;
		int _value = (isOn ? 1 : 0);
		PlayerPrefs.SetInt(AudioSwitchKey, _value);
		PlayerPrefs.Save();
	}
	
	public bool isLevelComplete(int levelId){
		// Levels above 6 report false instead of indexing past the array.
		return (levelId <= m_LevelsCompleteInfo.Length ? (m_LevelsCompleteInfo[levelId - 1] > 0) : false);
	}
	
	public void completeLevel(int levelId, int isComplete){
		if(levelId > m_LevelsCompleteInfo.Length){
			return;
		}
		
		// The raw value goes into memory, but the saved string records only whether it is above
		// zero.
		m_LevelsCompleteInfo[levelId - 1] = isComplete;
		
		string _completeStr = string.Empty;
		
		for(int i = 0; i < m_LevelsCompleteInfo.Length; i ++){
			if(m_LevelsCompleteInfo[i] > 0){
				_completeStr += "1-";
			}
			else{
				_completeStr += "0-";
			}
		}
		
		Debug.Log("construct completeInfo--------->" + _completeStr);
		
		PlayerPrefs.SetString(CompleteInfoKey, _completeStr);
		PlayerPrefs.Save();
	}
	
	public void setMaxAvailableId(int levelId){
		if(levelId < 1){
			return;
		}
		// The value is stored as given, with no comparison, so it can lower the unlocked limit as
		// well as raise it.
		m_maxAvailableId = levelId;
		PlayerPrefs.SetInt(MaxAvailableKey, levelId);
		PlayerPrefs.Save();
	}
	
	public void setCharacterPosition(int levelId){
		// Example: at level 2, calling with 3 makes last 2 and current 3, lifts MayNext to 4 if it
		// was lower, and lifts MaxCompleteLevel to at least 4. Level 7 instead resets MayNext to 1
		// and marks the first run as finished.
		m_characterSitLevelIdLast = m_characterSitLevelId;
		m_characterSitLevelId = levelId;
		if(m_MayNext < levelId + 1){
			m_MayNext = levelId + 1;
		}
		if (levelId == 7) {
			m_MayNext = 1;
		}
		PlayerPrefs.SetInt(CharacterPositionKey, levelId);
		PlayerPrefs.Save();
		if(levelId == 7){
			setFirstRun(false);
		}
		
		MaxCompleteLevel = levelId + 1;
		setRateUsNum();
		ShowAdsInMH = true;
	}
	
	public void setRateUsNum(){
		m_rateUs ++;
	}
	
	public bool checkShowRateUs(){
		// Once three or more steps have been counted, the count resets to 0, and true comes back
		// only if the player has not touched rate-us.
		if(m_rateUs >= 3){
			m_rateUs = 0;
			if(!touchedRateUs){
				return true;
			}
		}
		return false;
	}
	
	public bool touchedRateUs{
		get{
			return _touchedRateUs;
		}
		set{
			_touchedRateUs = value;
			PlayerPrefs.SetInt(TouchedRateUs, _touchedRateUs ? 1 : 0);
			PlayerPrefs.Save();
		}
	}
	public int getHeadPos(){
	   return headPosLevel;
	}
	public void setHeadPos(int level){
		headPosLevel = level;
	}
	public bool ShowAdsInMH
	{
		get {
			return IsShowAdsInMH ;
		}
		set {
			IsShowAdsInMH = value;
		}

	}
}
