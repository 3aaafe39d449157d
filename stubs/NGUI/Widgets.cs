// A stand-in for NGUI's widgets: the members this project calls, no drawing.
using System;
using UnityEngine;

public class UISprite : MonoBehaviour
{
	public string spriteName;

	float mFillAmount;

	// A bar is never less than empty nor more than full.
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Math.Clamp(value, 0f, 1f); } }
}

public class UILabel : MonoBehaviour
{
	public string text;
}

public class UIProgressBar : MonoBehaviour
{
	float mValue;

	public float value { get { return mValue; } set { mValue = Math.Clamp(value, 0f, 1f); } }
}

public class UIEventListener : MonoBehaviour
{
	public Action<GameObject> onClick;

	void OnMouseUpAsButton () { if (onClick != null) onClick(gameObject); }

	public static UIEventListener Get (GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener ?? go.AddComponent<UIEventListener>();
	}
}
