/*
 * Selects a lipstick by index and loads its icon from streaming assets into the tool's default
 * image when loading succeeds.
 */
using UnityEngine;
public class LipstickPainterTool : MakeupTool1
{
    public void setData(int indexd)
    {
        _sourcetexIndex = indexd;
        resetImage();

    }
    void resetImage()
    {
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/toolIcon/icon_lipstick" + _sourcetexIndex + ".png", (obj) =>
        {
            if (obj != null)
            {
                tool_default_Image.sprite = obj as Sprite;
            }
        });

    }
}
