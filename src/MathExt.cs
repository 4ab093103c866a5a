/*
 * Static helpers for GUI rectangles, array search, planar geometry, angles and time text.
 */
using UnityEngine;

public static class MathExt
{
	public static Rect ShadowRect(Rect rect, float shadow)
	{
		// Shifts the rect by shadow on both axes and also enlarges it by the same amount.
		return new Rect(rect.x+shadow, rect.y+shadow, rect.width+shadow, rect.height+shadow);
	}

	public static int IndexOf(UnityEngine.Object[] objs, UnityEngine.Object obj)
	{
		// Returns the first index matching obj under Unity's object equality, or -1 when absent or
		// the array is empty.
		int index = -1;
		for (int i = 0; i < objs.Length; i++)
		{
			if (objs[i] == obj)
			{
				index = i;
				break;
			}
		}
		return index;
	}

	public static float DistanceFromLine(Vector2 P, Vector2 A, Vector2 B)
	{
		// The cross product of AB and AP over AB's length gives the perpendicular distance to the
		// infinite line through A and B.
		return Mathf.Abs((B.x - A.x)*(A.y - P.y) - (A.x - P.x)*(B.y - A.y))/Mathf.Sqrt(Mathf.Pow(B.x-A.x, 2) + Mathf.Pow(B.y-A.y, 2));
	}
	
	public static float DistanceFromLine(float Px, float Py, float Ax, float Ay, float Bx, float By)
	{
		return Mathf.Abs((Bx - Ax)*(Ay - Py) - (Ax - Px)*(By - Ay))/Mathf.Sqrt(Mathf.Pow(Bx-Ax, 2) + Mathf.Pow(By-Ay, 2));
	}

	public static float Atan2Deg(float y, float x)
	{
		float angle = Mathf.Atan2(y,x);
		angle *= Mathf.Rad2Deg;
		// Maps Atan2's -180..180 range into 0..360, e.g. y -1 and x 0 give -90, then 270.
		if (angle < 0) angle += 360;
		return angle;
	}

	/// <summary>
	/// The argument is in seconds; output is minutes:seconds:hundredths, e.g.
	/// 83.456 gives "01:23:45". Negative input shows dashes.
	/// </summary>
	public static string formatTime(float seconds)
	{
		if (seconds < 0)
		{
			return "--:--:--";
		}
		
		int millis = Mathf.FloorToInt(seconds * 1000);
		int t_sec = millis / 1000;
		millis %= 1000;
		int t_min = t_sec / 60;
		t_sec %= 60;
		millis /= 10;
		
		return ((t_min < 10) ? ("0"): ("")) + t_min +":" +((t_sec < 10) ? ("0"): ("")) + t_sec +":" + ((millis < 10) ? ("0"): ("")) + millis;
	}
}
