// Stand-in for the iTween animation plug-in: a small working replacement. Each tween is an iTween
// component on the animated object, advanced in its Update by Time.deltaTime and removed when done.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {

	enum Kind { Move, Scale, Shake }

	Kind kind;
	Vector3 start;
	Vector3 target;
	float time;
	float delay;
	string oncomplete;

	bool started;
	float waited;
	float elapsed;

	// Prepares an object for tweening; nothing is needed here.
	public static void Init (GameObject target) {
	}

	// Builds a Hashtable from key, value, key, value, ...
	public static Hashtable Hash (params object[] args) {
		Hashtable table = new Hashtable();
		for (int n = 0; n + 1 < args.Length; n += 2)
			table[args[n]] = args[n + 1];
		return table;
	}

	// Eases the position to "position" over "time" after "delay", then sends "oncomplete" to the object.
	public static void MoveTo (GameObject target, Hashtable args) {
		Launch(target, Kind.Move, (Vector3)args["position"], args);
	}

	public static void ScaleTo (GameObject target, Vector3 scale, float time) {
		Launch(target, Kind.Scale, scale, Hash("time", time));
	}

	public static void ScaleTo (GameObject target, Hashtable args) {
		Launch(target, Kind.Scale, (Vector3)args["scale"], args);
	}

	// Shakes the object by random offsets within amount for time seconds, then puts it back.
	public static void ShakePosition (GameObject target, Vector3 amount, float time) {
		Launch(target, Kind.Shake, amount, Hash("time", time));
	}

	// Called every frame by its caller: moves the object part of the way towards position.
	public static void MoveUpdate (GameObject target, Vector3 position, float time) {
		Transform t = target.transform;
		t.position = Vector3.Lerp(t.position, position, Mathf.Clamp01(Time.deltaTime / time * 3f));
	}

	static void Launch (GameObject go, Kind kind, Vector3 target, Hashtable args) {
		iTween tween = go.AddComponent<iTween>();
		tween.kind = kind;
		tween.target = target;
		tween.time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
		tween.delay = args.ContainsKey("delay") ? System.Convert.ToSingle(args["delay"]) : 0f;
		tween.oncomplete = args["oncomplete"] as string;
	}

	void Update () {
		if (!started) {
			waited += Time.deltaTime;
			if (waited < delay - 0.0001f)
				return;
			started = true;
			switch (kind) {
				case Kind.Move: start = transform.position; break;
				case Kind.Scale: start = transform.localScale; break;
				case Kind.Shake: start = transform.localPosition; break;
			}
		}

		elapsed += Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		float eased = t * t * (3f - 2f * t);

		switch (kind) {
			case Kind.Move:
				transform.position = Vector3.Lerp(start, target, eased);
				break;
			case Kind.Scale:
				transform.localScale = Vector3.Lerp(start, target, eased);
				break;
			case Kind.Shake:
				if (t < 1f)
					transform.localPosition = start + new Vector3(Random.Range(-target.x, target.x), Random.Range(-target.y, target.y), Random.Range(-target.z, target.z));
				else
					transform.localPosition = start;
				break;
		}

		if (t >= 1f) {
			if (oncomplete != null)
				gameObject.SendMessage(oncomplete);
			Destroy(this);
		}
	}
}
