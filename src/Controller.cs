/*
 * Base movement component for characters that step on a 16-unit tile grid. Start looks up the
 * MapManager and starts a coroutine named "Move", which subclasses such as EnemyController and
 * EventController define. Subclasses override CheckTrigger and Dead. EventAction turns a
 * comma-separated script into one BuSequence of moves, waits and facing calls and runs it, with
 * Faction true until the last step. LateUpdate rounds the position every frame, so per-frame lerps
 * in the subclasses still render on whole units.
 */
using UnityEngine;

public class Controller : BuAction{

	/// <summary>
	/// Each direction is one tile step of 16 units; the diagonals move one tile on both axes.
	/// </summary>
	public  static Vector3 R = new Vector3(16,0,0);
	public  static Vector3 L = new Vector3(-16,0,0);
	public  static Vector3 U = new Vector3(0,16,0);
	public  static Vector3 D = new Vector3(0,-16,0);
	public  static Vector3 RU = new Vector3(16,16,0);
	public  static Vector3 RD = new Vector3(16,-16,0);
	public  static Vector3 LU = new Vector3(-16,16,0);
	public  static Vector3 LD = new Vector3(-16,-16,0);

	public float speed = 6;
	public float dz;
	/// <summary>
	/// Rate multiplier on the step lerp; enemy AI sets it to 2 when falling, and NextDir resets it
	/// to 1 before each decision.
	/// </summary>
	protected float fall = 1;
	
	/// <summary>
	/// Counts down in Update with no clamp; subclasses return Neutral while it is above zero, so
	/// setting 0.05 pauses movement for about 0.05 s.
	/// </summary>
	protected float waitTimer;
	
	protected bool Fmoving;
	protected bool Faction;

	protected MapManager mman;
	private Collider triggerTarget;

	/// <summary>
	/// Movement code treats true as "stand still": either the global pause flag or an event wait is
	/// set.
	/// </summary>
	public bool IsWait(){
		return BuMonoBehaviour._Fpause || EventManager.FeventWait;
	}

	void OnTriggerEnter(Collider other){
		CheckTrigger(other);
	}
	/// <summary>
	/// Stay also forwards to CheckTrigger, so overrides run on every physics step while
	/// overlapping, not just on first contact.
	/// </summary>
	void OnTriggerStay(Collider other){
		CheckTrigger(other);
	}

	public virtual void CheckTrigger(Collider other){
	}
	public virtual void Dead(){
	}

	public virtual void Start(){
		mman = GameObject.Find("mapManager").GetComponent<MapManager>();
		StartCoroutine("Move");
	}

	/// <summary>
	/// Neutral or any unlisted value yields a zero offset, which leaves the position unchanged.
	/// </summary>
	protected Vector3 DirVector(Dir8 dir){
		switch(dir){
			case Dir8.Up: return U;
			case Dir8.Down: return D;
			case Dir8.Right: return R;
			case Dir8.Left: return L;
			case Dir8.UpLeft: return LU;
			case Dir8.DownLeft: return LD;
			case Dir8.UpRight: return RU;
			case Dir8.DownRight: return RD;
			default: return Vector3.zero;
		}
	}
	/// <summary>
	/// Each op is keyed by its first character. Uppercase L/R/U/D step one tile in 0.3 s, lowercase
	/// also turns to face that way first, and ':'-separated ops carry parameters. For example,
	/// "r,w:2,c:L" faces right and steps right, waits 0.6 s, then faces left. Ops with any other
	/// first character add nothing.
	/// </summary>
	protected void EventAction(string _ev){
		// Set before the sequence is built; only the final BuCall appended after the loop clears
		// it.
		Faction = true;
		float waitTime=0.3F;
		string[] split = _ev.Split(',');
		BuSequence seq = new BuSequence();
		foreach(string op in split){
			if(op[0] == 'L')      seq.Add(new BuMoveBy(waitTime,L));
			else if(op[0] == 'R') seq.Add(new BuMoveBy(waitTime,R));
			else if(op[0] == 'U') seq.Add(new BuMoveBy(waitTime,U));
			else if(op[0] == 'D') seq.Add(new BuMoveBy(waitTime,D));
			else if(op[0] == 'l') {
				seq.Add(new BuCall(delegate{
					SendMessage("SetCharDir", Dir8.Left,SendMessageOptions.DontRequireReceiver);
				}));
				seq.Add(new BuMoveBy(waitTime,L));
			}
			else if(op[0] == 'r') {
				seq.Add(new BuCall(delegate{
					SendMessage("SetCharDir", Dir8.Right,SendMessageOptions.DontRequireReceiver);
				}));
				seq.Add(new BuMoveBy(waitTime,R));
			}
			else if(op[0] == 'u') {
				seq.Add(new BuCall(delegate{
					SendMessage("SetCharDir", Dir8.Up,SendMessageOptions.DontRequireReceiver);
				}));
				seq.Add(new BuMoveBy(waitTime,U));
			}
			else if(op[0] == 'd') {
				seq.Add(new BuCall(delegate{
					SendMessage("SetCharDir", Dir8.Down,SendMessageOptions.DontRequireReceiver);
				}));
				seq.Add(new BuMoveBy(waitTime,D));
			}
			else if(op[0] == 'j'){
				string[] jumpSpl = op.Split(':');
				// The first two parameters are tile counts scaled to units, and the third is also
				// scaled by 16: "j:2:1:3" gives an offset of (32, 16, current z) and 48.
				float x = float.Parse(jumpSpl[1]) * 16;
				float h = float.Parse(jumpSpl[2]) * 16;
				Vector3 dist = new Vector3(x,h,transform.position.z);
				seq.Add(new BuJumpBy(waitTime,dist,float.Parse(jumpSpl[3])*16));
			}
			else if(op[0] == 'w'){
				string[] waitSpl = op.Split(':');
				// The count is in 0.3 s units, so "w:2" waits 0.6 s.
				seq.Add(new BuWait(float.Parse(waitSpl[1]) * waitTime));
			}
			else if(op[0] == 't'){
				string[] skipSpl = op.Split(':');
				// "t:n" adds a BuSpeed step with the parsed value n.
				seq.Add(new BuSpeed(float.Parse(skipSpl[1])));
			}
			else if(op[0] == 'Q'){
				seq.Add(new BuCall(delegate{
					Destroy(gameObject);
				}));
			}
			else if(op[0] == 'c'){
				// "c:X" only turns the character; X must be exactly L, R, U or D, or the op adds
				// nothing.
				string[] charaSpl = op.Split(':');
				if(charaSpl[1] == "L") {
					seq.Add(new BuCall(delegate{
						SendMessage("SetCharDir", Dir8.Left,SendMessageOptions.DontRequireReceiver);
					}));
				} 
				else if(charaSpl[1] == "R") {
					seq.Add(new BuCall(delegate{
						SendMessage("SetCharDir", Dir8.Right,SendMessageOptions.DontRequireReceiver);
					}));
				} 
				else if(charaSpl[1] == "U") {
					seq.Add(new BuCall(delegate{
						SendMessage("SetCharDir", Dir8.Up,SendMessageOptions.DontRequireReceiver);
					}));
				} 
				else if(charaSpl[1] == "D") {
					seq.Add(new BuCall(delegate{
						SendMessage("SetCharDir", Dir8.Down,SendMessageOptions.DontRequireReceiver);
					}));
				}
			}			
			else if(op[0] == 'a') {
				string[] aniSpl = op.Split(':');
				seq.Add(new BuCall(delegate{
					// aniSpl is captured by the delegate, so the name is read when the step runs.
					SendMessage("ChangeAnimation", aniSpl[1],SendMessageOptions.DontRequireReceiver);
				}));
			}
		}
		// Always the last step, so the shared indent counter is decremented and Faction is cleared
		// only after every scripted step has finished.
		seq.Add(new BuCall(delegate{
			EventManager.eventActionIndent--;
			Faction = false;
		}));
		BuActionRun(seq);
	}
	public virtual void Update(){
		waitTimer -= Time.deltaTime;
	}
	public virtual void LateUpdate(){
		// z is replaced with dz rather than rounded, fixing depth per subclass; enemies set dz =
		// 1.
		Vector3 pos = new Vector3(Mathf.Round(transform.position.x),Mathf.Round(transform.position.y),dz);
		transform.position = pos;
		return;
	}
}
