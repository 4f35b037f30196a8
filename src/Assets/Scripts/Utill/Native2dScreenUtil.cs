// Replacement for the game's own Native2dScreenUtil (missing), doing the real work: the world
// positions (z = 0) of the screen's centre, edges and corners, as Camera.main sees them.
using UnityEngine;

public static class Native2dScreenUtil
{
	public static Vector3 GetScreenCenter()
	{
		return ScreenPoint(0.5f, 0.5f);
	}

	public static Vector3 GetScreenTopCenter()
	{
		return ScreenPoint(0.5f, 1);
	}

	public static Vector3 GetScreenBottomCenter()
	{
		return ScreenPoint(0.5f, 0);
	}

	public static Vector3 GetScreenMiddleLeft()
	{
		return ScreenPoint(0, 0.5f);
	}

	public static Vector3 GetScreenMiddleRight()
	{
		return ScreenPoint(1, 0.5f);
	}

	public static Vector3 GetScreenTopLeft()
	{
		return ScreenPoint(0, 1);
	}

	public static Vector3 GetScreenTopRight()
	{
		return ScreenPoint(1, 1);
	}

	public static Vector3 GetScreenBottomLeft()
	{
		return ScreenPoint(0, 0);
	}

	public static Vector3 GetScreenBottomRight()
	{
		return ScreenPoint(1, 0);
	}

	private static Vector3 ScreenPoint(float x, float y)
	{
		Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * x, Screen.height * y, 0));
		pos.z = 0;
		return pos;
	}
}
