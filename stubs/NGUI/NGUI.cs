// Stand-in for NGUI's widgets, progress bar and tweeners: they only hold the values the game sets;
// nothing is drawn or animated.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public class AnchorPoint
	{
		public Transform target;
	}

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public AnchorPoint rightAnchor = new AnchorPoint();

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	/// <summary>
	/// Records the anchor target only; the pixel offsets are not used here.
	/// </summary>
	public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
		rightAnchor.target = go.transform;
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIProgressBar : MonoBehaviour
{
	public float value;
}

public class UITweener : MonoBehaviour
{
	public float delay;

	public void PlayForward()
	{
		enabled = true;
	}
}

public class TweenPosition : UITweener
{
}
