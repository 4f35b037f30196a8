/*
 * Caches atlas assets per type key so that repeated lookups don't reload them, and releases them
 * on request. getAtlasResource serves a key from the cache or loads the path "Icon" + type +
 * "/Atlas" through ResourcesLoader. unloadAtlasResources unloads every cached asset for a key and
 * removes the entry, so the next get loads again.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

public class AtlasResourceManager
{
	public readonly static AtlasResourceManager Instance = new AtlasResourceManager();
	
	private Dictionary<string, List<Object>> _objData = new Dictionary<string, List<Object>>();
	
	public AtlasResourceManager ()
	{ 
	}
	
	public Object[] getAtlasResource(string mType){
		Object[] objs = new Object[0];
		if(_objData.ContainsKey(mType)){
			// A cache hit returns a new array copied from the list, and that list holds only the
			// non-null assets kept at load time.
			objs = _objData[mType].ToArray();
		}
		else{
			objs = loadAtlasResource(mType);
		}
		return objs;
	}
	
	private Object[] loadAtlasResource(string mType){
		StringBuilder sb = new StringBuilder();
		sb.Append("Icon");
		sb.Append(mType);
		sb.Append("/Atlas");
		Object[] thems = ResourcesLoader.loadAllResource(sb.ToString());
		if(!_objData.ContainsKey(mType)){
			List<Object> myList = new List<Object>();
			_objData.Add(mType, myList);
		}
		for(int i = 0; i < thems.Length; i++){
			if(thems[i] != null)
				_objData[mType].Add(thems[i]);
		}
		// The first load returns the loaded array itself, null entries included, while the cache
		// keeps only the non-null ones.
		return thems;
	}
	
	public bool unloadAtlasResources(string mType){
		StringBuilder sb = new StringBuilder();
		sb.Append("Icon");
		sb.Append(mType);
		sb.Append("/Atlas");
		if(!_objData.ContainsKey(mType)){
			Debug.Log("Atlas no need to unload");
			return false;
		}
		
		for(int y = 0; y < _objData[mType].Count; y ++){
			if(_objData[mType][y] != null)
				Resources.UnloadAsset(_objData[mType][y]);
		}
		_objData.Remove(mType);
		return true;
	}
}
