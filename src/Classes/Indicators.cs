/*
 * Shows on-screen markers for colliders. A scene-wide static instance creates a ToolTips prefab as
 * a child of its own transform for each marker, and the remove methods destroy those children, so
 * the transform's children are the marker list.
 */
using UnityEngine;
//for displaying indicator of colliders on screen
//singelton
public class Indicators : MonoBehaviour
{
    public static Indicators Instance;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public ToolTips tipsPrefab;

    /// <summary>
    /// The prefab argument wins over tipsPrefab, and with neither set nothing is created.
    /// FACE_DEFAULT picks the overload that takes no direction.
    /// </summary>
    public void showIndicator(Vector3 pos, string name,ToolTips.Direction dire = ToolTips.Direction.FACE_DEFAULT,ToolTips prefab = null)
    {
        ToolTips obj = null;
        if (prefab != null)
        {
            obj = prefab;
        }
        else if (tipsPrefab != null) {
            obj = tipsPrefab;
        }
        if (obj == null) {
            return;
        }
        ToolTips arrow = Object.Instantiate<ToolTips>(obj);
        arrow.transform.SetParent(transform, false);
        if (dire == ToolTips.Direction.FACE_DEFAULT)
        {
            arrow.showIndicator(pos,name);
        }
        else
        {
            arrow.showIndicator(pos, dire,name);
        }
    }
    //remove all indicators
    public void removeIndicators()
    {
        // Destroy is deferred to the end of the frame, so childCount stays fixed while this loop
        // runs.
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject childObj = transform.GetChild(i).gameObject;
            Destroy(childObj);
            
        }
    }
    //remove indicator by name
    public void removeIndicator(string indicatorName)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject childObj = transform.GetChild(i).gameObject;
            if (childObj.name.Equals(indicatorName))
            {
                Destroy(childObj);
                break;
            }
        }
    }

}
