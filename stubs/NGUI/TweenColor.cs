// Stand-in for the NGUI plug-in's TweenColor: a small working replacement that fades the UIWidget
// on its object from its current colour to a target colour, frame by frame.
using UnityEngine;

public class TweenColor : MonoBehaviour {

	public Color from;
	public Color to;
	public float duration;

	UIWidget widget;
	float elapsed;

	// Tweens the UIWidget on go to color over duration seconds; a duration of 0 sets it at once.
	public static TweenColor Begin (GameObject go, float duration, Color color) {
		TweenColor tween = go.GetComponent<TweenColor>();
		if (tween == null)
			tween = go.AddComponent<TweenColor>();

		tween.widget = go.GetComponent<UIWidget>();
		tween.from = tween.widget.color;
		tween.to = color;
		tween.duration = duration;
		tween.elapsed = 0f;

		if (duration <= 0f) {
			tween.widget.color = color;
			tween.enabled = false;
		} else {
			tween.enabled = true;
		}
		return tween;
	}

	void Update () {
		elapsed += Time.deltaTime;
		float t = Mathf.Clamp01(elapsed / duration);
		widget.color = Color.Lerp(from, to, t);
		if (t >= 1f)
			enabled = false;
	}
}
