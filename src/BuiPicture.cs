/*
 * Manages numbered picture layers, each a BuiItemPicture cloned from pictureBase and kept in the
 * dictionary created in Awake. Load, show and clear calls fade a layer and take focus; FocusWait
 * then drops focus after the fade time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BuiPicture : Bui
{
	public GameObject pictureBase;
	public Dictionary<int,BuiItemPicture> layer;

	public override void Terminate()
	{	
		base.Terminate ();
		foreach (BuiItemPicture item in layer.Values) {
			Destroy(item.gameObject);
		}
		layer.Clear ();
	}

	private void AddNewLayer (int layerIndex)
	{
		GameObject g = GameObject.Instantiate (pictureBase) as GameObject;
		g.name = "layer"+layerIndex.ToString();
		g.transform.parent = transform;
		BuiItemPicture p = g.GetComponent<BuiItemPicture> ();
		p.Load (string.Empty);
		// Higher layer numbers get a smaller local z: layer 2 sits at 48, layer 0 at 50.
		p.transform.localPosition = new Vector3 (0f, 0f, 50 - layerIndex);
		layer[layerIndex]=p;
		AddItem (p);
	}
	public void LayerShow (int l, float dt)
	{
		// Skipping input shortens every transition to a near-zero time.
		dt=InputManager.Fskip? 0.001f:dt;
		if (!layer.ContainsKey(l)) {
			Debug.Log ("[BuiPicture]Show:empty layer:"+l.ToString());
			return;
		}

		FocusOn();
		layer[l].FadeIn(dt);
		// Each call starts its own FocusWait, so the first one to end clears focus.
		StartCoroutine("FocusWait",dt);
	}

	public void LayerLoad (string n, int l, float dt)
	{
		dt=InputManager.Fskip? 0.001f:dt;
		Debug.Log ("[BuiPicture]Show:" + n);

		if (layer.ContainsKey(l)) {
			BuiItemPicture p=layer[l];
			layer.Remove(l);
			// The replaced picture moves 0.1 back in world z and is destroyed just after the fade,
			// so the new one fades in over it. Its entry in guiItems stays and is skipped by Bui's
			// null checks once destroyed.
			p.transform.position+=new Vector3(0f,0f,0.1f);
			Destroy(p.gameObject,dt+0.05f);
		}
		FocusOn();
		AddNewLayer (l);
		layer[l].Load (n);
		layer[l].FadeIn (dt);
		StartCoroutine("FocusWait",dt);
	}
	public void LayerClear (int l, float dt)
	{
		dt=InputManager.Fskip? 0.001f:dt;
		if (!layer.ContainsKey(l)) {
			Debug.Log ("[BuiPicture]Hide:empty layer:"+l.ToString());
			return;
		}
		FocusOn();
		layer[l].FadeOut(dt);
		StartCoroutine("FocusWait",dt);
	}
	IEnumerator FocusWait(float dt)
	{
		yield return Sleep2(dt);     
		FocusOff ();
	}
	// Use this for initialization
	public void Awake ()
	{
		layer = new Dictionary<int,BuiItemPicture> ();
	}
	
	public void Setup ()
	{
	}

	void Test ()
	{
		LayerLoad ("op01", 0, 0f);	
		LayerLoad ("op02", 1, 2f);	
		LayerLoad ("op03", 2, 4f);	
		Ffocus = true;
	}

	void Start ()
	{
	}
}
