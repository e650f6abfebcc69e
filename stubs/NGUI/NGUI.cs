// Stand-in for the NGUI widgets and tweens the game's scripts use. Nothing is drawn: a widget keeps
// its values, and a tween moves its value over its duration in the frame step, then disables itself.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
	public string processedText = string.Empty;

	public void ProcessText()
	{
		processedText = text;
	}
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

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1.0f;
	public float tweenFactor;

	public void ResetToBeginning()
	{
		tweenFactor = 0;
		Apply(0);
	}

	public void PlayForward()
	{
		enabled = true;
	}

	void Update()
	{
		tweenFactor = 0 < duration ? tweenFactor + Time.deltaTime / duration : 1;
		if (1 <= tweenFactor)
		{
			tweenFactor = 1;
			enabled = false;
		}
		Apply(tweenFactor);
	}

	protected abstract void Apply(float factor);

	protected static Vector3 Lerp(Vector3 from, Vector3 to, float factor)
	{
		return from + (to - from) * factor;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = new Vector3(1, 1, 1);
	public Vector3 to = new Vector3(1, 1, 1);

	protected override void Apply(float factor)
	{
		transform.localScale = Lerp(from, to, factor);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Apply(float factor)
	{
		transform.localPosition = Lerp(from, to, factor);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1.0f;
	public float to = 1.0f;
	public float value = 1.0f;

	protected override void Apply(float factor)
	{
		value = from + (to - from) * factor;
	}
}
