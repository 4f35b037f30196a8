/*
 * Holds a lazily created singleton that maps strings to integer choices. It also has static slots
 * that DontDestroy and DontDestroyMark use to track persistent objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class DressData
{
	private static DressData m_instance = null;

	public static Dictionary<string, GameObject> unDestroyData = new Dictionary<string, GameObject>();

	public static GameObject _DontDestoryObj = null;

	private Dictionary<string, int> _data = new Dictionary<string, int>();

	public DressData ()
	{
	}

	public static DressData Instance {
		get {
			// The first read creates the instance and runs initData(true), which clears the map
			// before the default hook runs.
			if (m_instance == null) {
				m_instance = new DressData ();
				m_instance.initData (true);
			}

			return m_instance;
		}
	}

	public void initData (bool _isdefaultdata = true)
	{
		this._data.Clear ();
		if (_isdefaultdata) {
			this.defaultdata ();
		}
	}

	private void defaultdata ()
	{
	}

	public int getdata (string type)
	{
		if (_data.ContainsKey (type)) {
			return _data [type];
		}

		// Any key not set since the last initData reads as 255.
		return 255;
	}

	/// <summary>
	/// Inserts a new key or overwrites an existing one, so a repeated type keeps only its latest
	/// index.
	/// </summary>
	public void setData (string type, int index)
	{
		if (_data.ContainsKey (type)) {
			_data [type] = index;
		}
		else {
			_data.Add (type, index);
		}
	}

}
