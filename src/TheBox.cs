/*
 * Pulses the sprite colour between a bright and a dark tint from Start onwards; Move runs a
 * BuMoveBy sequence that shifts the box 96 units down.
 */
using UnityEngine;
using System.Collections;

public class TheBox : BuAction {
	private  tk2dSprite  sprite;
	public void Start(){
		sprite = GetComponent("tk2dSprite") as tk2dSprite;
		StartCoroutine("_FX");
	}
	IEnumerator _FX(){
		Color peakColor = new Color(1.0f,0.7f,0.6f,1.0f);
		Color darkColor = new Color(0.3f,0.1f,0.2f,1.0f);
		while(true){
			// Lerp clamps t at 1, so the colour holds dark for the last 0.8 s of this loop and
			// bright for the last 0.5 s of the next.
			for(float t=0;t<1.8f;t+=Time.deltaTime){
				sprite.color = Color.Lerp(peakColor,darkColor,t);
				yield return Sleep();
			}
			for(float t=0;t<1.5f;t+=Time.deltaTime){
				sprite.color = Color.Lerp(darkColor,peakColor,t);
				yield return Sleep();
			}
		}
	}
	public void Move(){
		BuSequence seq = new BuSequence();
		seq.Add(new BuMoveBy(4,new Vector3(0,-96,0)));
		BuActionRun(seq);
	}
}
