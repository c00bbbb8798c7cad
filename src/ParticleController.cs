/*
 * Plays or stops every particle system in the list together; Start and Update do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleController : MonoBehaviour {

	
	public List<ParticleSystem> particle;
	
	public void Show(){
		foreach(ParticleSystem ps in particle){
			ps.Play();
		}
	}
	public void Hide(){
		foreach(ParticleSystem ps in particle){
			ps.Stop();
		}
	}
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
