// A small working replacement for the parts of NGUI, the UI kit, that src/ uses: widgets that hold
// what the UI shows, and AddChild, which puts a copy of a prefab under a UI object.
using UnityEngine;

public class UISprite : MonoBehaviour
{
	public int height;
}

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISlider : MonoBehaviour
{
	public float value = 1;
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.layer = parent.layer;
		return go;
	}
}
