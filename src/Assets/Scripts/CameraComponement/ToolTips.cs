/*
 * Places a pointer indicator beside a target and bobs it toward the target. The position-only
 * overload picks a facing from the target's side of the screen centre and shifts the spot 0.1
 * units away. The direction overload names the object, moves and rotates it, and loops a DOTween
 * move further out and back.
 */
using DG.Tweening;
using UnityEngine;

public class ToolTips : MonoBehaviour
{
    public enum Direction
    {
        FACE_DEFAULT,
        FACE_TOP,
        FACE_BOTTOM,
        FACE_LEFT,
        FACE_RIGHT,
        FACE_TOP_RIGHT,
        FACE_BOTTOM_RIGHT,
        FACE_BOTTOM_LEFT,
        FACE_TOP_LEFT
    }

	void Start ()
    {
	
	}
	
    public void showIndicator(Vector3 pos,string name)
    {
        Vector3 screenCenter = Native2dScreenUtil.GetScreenCenter();
        Direction dire = Direction.FACE_DEFAULT;
        Vector3 tempPos = pos;       

        float offset = 0.1f;

        // Example with centre (0,0): a target at (-1, 0.005) faces right at x -1.1. A target at
        // (-1, 2) faces bottom-right at (-1.1, 2.1).
        if (pos.x < screenCenter.x)
        {
          
            // Only targets within 0.01 of the centre height get a purely horizontal facing.
            if (pos.y > screenCenter.y - 0.01f && pos.y < screenCenter.y + 0.01f)
            {
                dire = Direction.FACE_RIGHT;
                tempPos.x -= offset;
            }
            else if (pos.y > screenCenter.y)
            {
                dire = Direction.FACE_BOTTOM_RIGHT;
                tempPos.x -= offset;
                tempPos.y += offset;
            }
            else
            {
                dire = Direction.FACE_TOP_RIGHT;
                tempPos.x -= offset;
                tempPos.y -= offset;
            }
        }
        else
        {
            if (pos.y > screenCenter.y - 0.01f && pos.y < screenCenter.y + 0.01f)
            {
                dire = Direction.FACE_LEFT;
                tempPos.x += offset;
            }
            else if (pos.y > screenCenter.y)
            {
                dire = Direction.FACE_BOTTOM_LEFT;
                tempPos.x += offset;
                tempPos.y += offset;
            }
            else
            {
                dire = Direction.FACE_TOP_LEFT;
                tempPos.x += offset;
                tempPos.y -= offset;
            }
        }
     
        // Keeps the indicator's own depth rather than the target's.
        tempPos.z = this.transform.position.z;
        showIndicator(tempPos, dire, name);
    }

    public void showIndicator(Vector3 pos,Direction dire,string name)
    {
        gameObject.name = name;

        this.transform.position = pos;

        Vector3 tempPos = pos;
        // FACE_DEFAULT matches no branch, so tempPos stays pos and the tween shows no movement.
        Vector3 directionRotation = this.transform.rotation.eulerAngles;

        float offset = 0.1f;
        float floatupDuration = 0.25f;

        // Each facing turns by a multiple of 45 degrees around z. tempPos lies 0.1 units opposite
        // the facing; for example, FACE_RIGHT uses (x - 0.1, y).
        if (dire == Direction.FACE_BOTTOM)
        {
            directionRotation = new Vector3(0, 0, 0);
            tempPos = new Vector3(pos.x, pos.y + offset, pos.z);
        }
        else if (dire == Direction.FACE_BOTTOM_RIGHT)
        {
            directionRotation = new Vector3(0, 0, 45);
            tempPos = new Vector3(pos.x - offset, pos.y + offset, pos.z);
        }
        else if (dire == Direction.FACE_RIGHT)
        {
            directionRotation = new Vector3(0, 0, 90);
            tempPos = new Vector3(pos.x - offset, pos.y, pos.z);
        }
        else if (dire == Direction.FACE_TOP_RIGHT)
        {
            directionRotation = new Vector3(0, 0, 135);
            tempPos = new Vector3(pos.x - offset, pos.y - offset, pos.z);
        }
        else if (dire == Direction.FACE_TOP)
        {
            directionRotation = new Vector3(0, 0, 180);
            tempPos = new Vector3(pos.x, pos.y - offset , pos.z);
        }
        else if (dire == Direction.FACE_TOP_LEFT)
        {
            directionRotation = new Vector3(0, 0, 225);
            tempPos = new Vector3(pos.x  + offset, pos.y - offset, pos.z);
        }
        else if (dire == Direction.FACE_LEFT)
        {
            directionRotation = new Vector3(0, 0, 270);
            tempPos = new Vector3(pos.x + offset, pos.y, pos.z);
        }
        else if (dire == Direction.FACE_BOTTOM_LEFT)
        {
            directionRotation = new Vector3(0, 0, 315);
            tempPos = new Vector3(pos.x + offset, pos.y + offset, pos.z);
        }

        // Rotate adds to the current rotation rather than setting it.
        this.transform.Rotate (directionRotation);
        Sequence moveTween = DOTween.Sequence();
        moveTween.Append(this.transform.DOMove(tempPos, floatupDuration));
        moveTween.Append(this.transform.DOMove(pos, floatupDuration));
        // Each loop takes 0.5 s: out to tempPos in 0.25 s, then back to pos in 0.25 s.
        moveTween.Play().SetLoops(10000);
    }

}
