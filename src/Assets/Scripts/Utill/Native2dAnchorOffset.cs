/*
 * Places a 2D object at a screen anchor, such as a corner, an edge midpoint or the centre, and
 * then shifts it by an offset. Start does this once after the first frame has rendered. With
 * ExecuteInEditMode, LateUpdate repeats it on every frame while running on a Windows or macOS
 * editor, so changes made in the inspector show up at once. The Z coordinate is kept each time.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class Native2dAnchorOffset : MonoBehaviour
{
    public enum Position
    {
        CENTER = 0,
        TOP,
        BOTTOM,
        LEFT,
        RIGHT,
        TOP_LEFT,
        TOP_RIGHT,
        BOTTOM_LEFT,
        BOTTOM_RIGHT
    }

    public Position position;
    public Vector2 offset = new Vector2(0, 0);
    public bool updateByEditor = true;

    /// <summary>
    /// Waiting for the end of the first frame lets the screen helpers report final values before
    /// the object is placed.
    /// </summary>
    private IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        SetPosition();
    }

    private void LateUpdate()
    {
        // Built players skip this branch, so outside the editor the position is set only once, in
        // Start.
        if (updateByEditor)
        {
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
            {
                SetPosition();
            }
        }
    }

    private void SetPosition()
    {
        // Z is saved before the switch because the anchor points replace the whole position, Z
        // included.
        float curZ = transform.position.z;
        switch (position)
        {
            case Position.CENTER:
                transform.position = Native2dScreenUtil.GetScreenCenter();
                break;
            case Position.TOP:
                transform.position = Native2dScreenUtil.GetScreenTopCenter();
                break;
            case Position.BOTTOM:
                transform.position = Native2dScreenUtil.GetScreenBottomCenter();
                break;
            case Position.LEFT:
                transform.position = Native2dScreenUtil.GetScreenMiddleLeft();
                break;
            case Position.RIGHT:
                transform.position = Native2dScreenUtil.GetScreenMiddleRight();
                break;
            case Position.TOP_LEFT:
                transform.position = Native2dScreenUtil.GetScreenTopLeft();
                break;
            case Position.TOP_RIGHT:
                transform.position = Native2dScreenUtil.GetScreenTopRight();
                break;
            case Position.BOTTOM_LEFT:
                transform.position = Native2dScreenUtil.GetScreenBottomLeft();
                break;
            case Position.BOTTOM_RIGHT:
                transform.position = Native2dScreenUtil.GetScreenBottomRight();
                break;
            default:
                break;
        }
        // The offset is scaled by the parent's X scale. For example, an offset of (1, 2) under a
        // parent scaled 0.5 moves the object by (0.5, 1).
        float scaleAffect = 1;
        if (transform.parent)
        {
            scaleAffect = transform.parent.localScale.x;
        }
        transform.position = new Vector3(transform.position.x + offset.x * scaleAffect, transform.position.y + offset.y * scaleAffect, curZ);
    }
}
