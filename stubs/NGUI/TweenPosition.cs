// A stand-in for NGUI's TweenPosition: moves to and fro while enabled.
using AnimationOrTween;
using UnityEngine;

public class TweenPosition : MonoBehaviour
{
	public Vector3 from;
	public Vector3 to;
	public float duration = 1f;

	float mFactor;
	Direction mDirection = Direction.Forward;

	void Update ()
	{
		mFactor += (int)mDirection * Time.fixedDeltaTime / duration;
		if (mFactor >= 1f || mFactor <= 0f)
		{
			mFactor = System.Math.Clamp(mFactor, 0f, 1f);
			mDirection = (Direction)(-(int)mDirection);
		}
		transform.position = Vector3.Lerp(from, to, mFactor);
	}
}
