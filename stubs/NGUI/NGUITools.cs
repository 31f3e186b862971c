// Stand-in for the NGUI plug-in's NGUITools: a small working replacement with AddChild only.
using UnityEngine;

public static class NGUITools {

	// A clone of prefab under parent, at local position zero, no rotation, scale one, on the parent's layer.
	public static GameObject AddChild (GameObject parent, GameObject prefab) {
		GameObject go = Object.Instantiate(prefab);
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}
}
