/*
 * Spawner that keeps one enemy alive as its child. Start spawns immediately. Update starts _Create
 * when the child is gone and no respawn is pending. _Create counts down wait seconds, not counting
 * paused time, shows the optional effect, waits 0.2 s more and spawns again. Fcreated stays true
 * from the start of _Create until the spawn, so only one respawn coroutine runs at a time.
 */
using UnityEngine;
using System.Collections;

public class EnemyCreater : BuMonoBehaviour {

	private GameManager gm;
	public string enemyName = "enemyA";
	public float wait = 1;

	public GameObject fx;
	public GameObject enemy;
	
	private GameObject _enemy;
	bool Fcreated;

	private void Start(){
		gm = GameObject.Find("gameManager").GetComponent<GameManager>();
		Create();
	}
	public bool IsWait(){
		return BuMonoBehaviour._Fpause || EventManager.FeventWait;
	}

	IEnumerator _Create(){
		Fcreated = true;
		float t = wait;
		while(t > 0){
			// The countdown is frozen while paused or during an event wait.
			if(!IsWait()){
			   t -= Time.deltaTime;
			}
			yield return Sleep();
		}
		if(fx != null){
			GameObject f = Instantiate(fx, transform.position + new Vector3(0,0,-5), Quaternion.identity) as GameObject;
			f.transform.parent = transform;
		}
		yield return Sleep(0.2F);
		Create();				
	}

	void Create(){
		_enemy = Instantiate(enemy,transform.position,Quaternion.identity) as GameObject;
		_enemy.transform.parent = transform;
		gm.InitializeEnemy(enemyName,_enemy);
		Fcreated = false;
	}

	void Update(){
		// A destroyed enemy object compares as false in Unity, which allows a respawn.
		if(_enemy) return;
		if(Fcreated) return;
		StartCoroutine("_Create");
	}

	void OnValidate(){
		// Renames the object after enemyName when it is edited in the inspector.
		name = enemyName;
	}

	void OnDrawGizmos () {
		transform.Align(16);
		Gizmos.color = new Color(1,1,0,0.3F);
		Gizmos.DrawCube(transform.position, new Vector3(16,16,16));
	}
}
