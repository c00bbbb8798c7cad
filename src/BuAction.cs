/*
 * Runs tweened actions on this object's transform as coroutines. An action tree built from
 * BuActionEntity subclasses goes to BuActionRun. _BuAction then picks a coroutine for each node by
 * its kind, and sequence and parallel nodes call _BuAction again for their children. Every running
 * action shares the _actionIndent counter: _BuAction raises it when a node starts, and the node's
 * coroutine lowers it when done. A waiter can therefore record the count, start something, and
 * wait for the count to fall back. Timed steps wait through BuMonoBehaviour.Sleep, which stalls
 * while the static _Fpause flag is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuAction : BuMonoBehaviour
{
	/// <summary>
	/// True while the shared static pause flag or the event manager's wait flag is set.
	/// </summary>
	public bool _IsWait ()
	{
		return _Fpause || EventManager.FeventWait;
	}

	/// <summary>
	/// Count of started actions whose coroutines have not finished. Every action on this object
	/// shares it, including actions from separate BuActionRun calls, so a waiter also waits for
	/// anything else started in the meantime.
	/// </summary>
	private int _actionIndent = 0;
	/// <summary>
	/// Multiplies durations, so 2 makes later actions take twice as long.
	/// </summary>
	private float _speed = 1.0f;

	/** 各アクション **/
	private IEnumerator _BuWait (BuWait act)
	{
		// The duration is scaled when the wait starts: dt 0.5 at speed 2 waits 1 s of unpaused
		// time.
		yield return Sleep (act.dt * _speed);
		_actionIndent--;
	}

	private IEnumerator _BuSpeed (BuSpeed act)
	{
		// Only actions started after this one read the new value; running tweens keep the duration
		// they already computed.
		_speed = act.speed;
		yield return null;
		_actionIndent--;
	}

	private IEnumerator _BuCall (BuCall act)
	{
		// The callback runs at once, then the action holds while paused before counting itself
		// done.
		act._call.Invoke ();
		yield return Sleep ();
		_actionIndent--;
	}

	private IEnumerator _BuMoveBy (BuMoveBy act)
	{
		float t = 0.0f;
		// t runs from 0 to 1 over dt seconds. If dt is 0, the step Time.deltaTime / dt is
		// infinite, so the loop ends after one frame and the position snaps to the target.
		float dt = act.dt * _speed;
		Vector3 sp = transform.position;
		// The target is relative to the world position at the moment the action begins.
		Vector3 tp = act.targetPos + sp;
		var ease = _SetEase (act.easeKind);
		// The loop can stop with t a little past 1, so the assignment after it lands exactly on
		// the target.
		while (t <= 1.0f) {
			transform.position = Vector3.Lerp (sp, tp, ease (t));
			t += Time.deltaTime / dt;
			yield return Sleep ();
		}
		transform.position = tp;
		_actionIndent--;
	}

	private IEnumerator _BuShake(BuShake act)
	{
		float t = 0.0f;
		float dt = act.dt * _speed;
		// Shake works in local space and returns to this start position at the end.
		var sp = transform.localPosition;
		float dx = 0f,dy = 0f;
		var ease = _SetEase (act.easeKind);
		while (t <= 1.0f) {
			// Perlin noise is sampled along separate lines of the noise field for x and y.
			// Subtracting 0.5 centres the offset near the start, amplitude scales it, and ease(t)
			// shapes its strength over time.
			dx = (Mathf.PerlinNoise(t * act.frequency*dt, 0.5f) - 0.5f) * act.amplitude;
			dy = (Mathf.PerlinNoise(0.5f,t * act.frequency*dt) - 0.5f) * act.amplitude;
			transform.localPosition = sp + new Vector3(dx,dy,0f)*ease(t);
			t += Time.deltaTime / dt;
			yield return Sleep ();
		}
		transform.localPosition = sp;
		_actionIndent--;
	}

	private IEnumerator _BuRotateBy (BuRotateBy act)
	{
		float t = 0.0f;
		float dt = act.dt * _speed;
		Quaternion sr = transform.localRotation;
		// Multiplying on the right applies the target rotation in the object's own frame, after
		// the starting rotation.
		Quaternion tr = sr*act.targetQuat;
		var ease = _SetEase (act.easeKind);
		while (t <= 1.0f) {
			transform.localRotation = Quaternion.Lerp (sr, tr, ease (t));
			t += Time.deltaTime / dt;
			yield return Sleep ();
		}
		transform.localRotation = tr;
		_actionIndent--;
	}

	private IEnumerator _BuJumpBy (BuJumpBy act)
	{
		float t = 0.0f;
		float dt = act.dt * _speed;
		Vector3 sp = transform.position;
		Vector3 tp = act.targetPos + sp;
		float h = act.h;
		var ease = _SetEase (act.easeKind);
		while (t <= 1.0f) {
			// Easing shapes only the travel along the line. The height term uses raw t, so the arc
			// always peaks at h halfway through: t 0.5 gives sin(π/2) = 1.
			Vector3 tmp = Vector3.Lerp (sp, tp, ease(t));
			tmp.y += h * Mathf.Abs (Mathf.Sin (t * Mathf.PI));
			transform.position = tmp;
			t += Time.deltaTime / dt;
			yield return Sleep ();
		}
		transform.position = tp;
		_actionIndent--;
	}


	private IEnumerator _BuSequence (BuSequence act)
	{
		foreach (BuActionEntity a in act.sequence) {
			// Each child must finish, with the counter back to its value before the child started,
			// before the next one begins. Example with a parallel child holding two actions: the
			// count goes from 1 to 2 for the parallel and to 4 for its children. It drops to 3
			// when the parallel ends after a frame, and the sequence moves on only when both
			// children bring it back to 1.
			int _ai = _actionIndent;
			_BuAction (a);
			while (_actionIndent > _ai)
				yield return Sleep ();
		}
		// An empty list finishes after its first pass.
		_actionIndent--;
	}

	private IEnumerator _BuParallel (BuParallel act)
	{
		foreach (BuActionEntity a in act.parallel) {
			_BuAction (a);
		}
		// The parallel node lowers its own count after one pause-aware wait, without waiting for
		// its children; their counts keep any enclosing waiter waiting.
		yield return Sleep ();
		_actionIndent--;
	}

	/**アクション全般**/
	protected void BuActionRun (BuActionEntity act)
	{
		// Started by name so BuActionStop can stop it by name.
		StartCoroutine ("_BuActionRun", act);
	}

	protected void BuActionStop ()
	{
		// StopCoroutine with a string stops coroutines started under that name on this object,
		// which is how every action here is started. Resetting the counter lets later runs start
		// counting from zero.
		StopCoroutine ("_BuActionRun");
		StopCoroutine ("_BuWait");
		StopCoroutine ("_BuSpeed");
		StopCoroutine ("_BuCall");
		StopCoroutine ("_BuMoveBy");
		StopCoroutine ("_BuJumpBy");
		StopCoroutine ("_BuRotateBy");
		StopCoroutine ("_BuShake");
		StopCoroutine ("_BuSequence");
		StopCoroutine ("_BuParallel");
		_actionIndent = 0;
	}

	private IEnumerator _BuActionRun (BuActionEntity act)
	{
		// Records the count before starting, so this returns only once the whole tree it launched
		// has finished.
		int _ai = _actionIndent;
		_BuAction (act);
		while (_actionIndent > _ai)
			yield return Sleep ();
	}

	private void _BuAction (BuActionEntity act)
	{
		// Raised before the coroutine starts; each action coroutine lowers it once at its end. The
		// as cast needs the object's subclass to match its kind, otherwise the coroutine receives
		// null.
		_actionIndent++;
		if (act.kind == BuActionKind.wait)
			StartCoroutine ("_BuWait", act as BuWait);
		else if (act.kind == BuActionKind.speed)
			StartCoroutine ("_BuSpeed", act as BuSpeed);
		else if (act.kind == BuActionKind.call)
			StartCoroutine ("_BuCall", act as BuCall);
		else if (act.kind == BuActionKind.moveBy)
			StartCoroutine ("_BuMoveBy", act as BuMoveBy);
		else if (act.kind == BuActionKind.jumpBy)
			StartCoroutine ("_BuJumpBy", act as BuJumpBy);
		else if (act.kind == BuActionKind.rotateBy)
			StartCoroutine ("_BuRotateBy", act as BuRotateBy);
		else if (act.kind == BuActionKind.shake)
			StartCoroutine ("_BuShake", act as BuShake);
		else if (act.kind == BuActionKind.sequence)
			StartCoroutine ("_BuSequence", act as BuSequence);
		else if (act.kind == BuActionKind.parallel)
			StartCoroutine ("_BuParallel", act as BuParallel);

	}

	/** イージング **/
	public delegate float _Ease(float t);
	/// <summary>
	/// Maps an easing kind to a function of t in 0..1; any kind not listed falls back to linear.
	/// </summary>
	public _Ease _SetEase(BuEase easeKind){
		if(easeKind == BuEase.inoutCos)
			return new _Ease(_EaseInoutCos);
		if(easeKind == BuEase.inCos)
			return new _Ease(_EaseInCos);
		if(easeKind == BuEase.outCos)
			return new _Ease(_EaseOutCos);
		if(easeKind == BuEase.Sin)
			return new _Ease(_EaseSin);
		if(easeKind == BuEase.Const)
			return new _Ease(_EaseConst);
		return new _Ease(_EaseLinear);
	}
	private float _EaseLinear(float t){
		return t;
	}
	private float _EaseInoutCos(float t){
		// Eases in and out: 0 at t 0, 0.5 at t 0.5, 1 at t 1.
		return (1.0f-Mathf.Cos(t*Mathf.PI))/2.0f;
	}
	private float _EaseInCos(float t){
		return 1.0f-Mathf.Cos(t*Mathf.PI/2.0f);
	}
	private float _EaseOutCos(float t){
		return Mathf.Sin(t*Mathf.PI/2.0f);
	}
	private float _EaseSin(float t){
		// Rises to 1 at t 0.5 and returns to 0 at t 1, so a tween goes out and back. Move, rotate
		// and jump still snap to their target after the loop.
		return Mathf.Sin(t*Mathf.PI);
	}
	private float _EaseConst(float t){
		// With constant 1, a tween shows its end value from the first frame and a shake runs at
		// full strength throughout.
		return 1.0f;
	}

}

/// <summary>
/// Base record for every action: kind selects the coroutine in _BuAction, and dt is the duration
/// before speed scaling.
/// </summary>
public class BuActionEntity
{
	public float dt;
	public BuActionKind kind ;
	public BuEase easeKind;
	public BuActionEntity (float _dt, BuActionKind _kind, BuEase _easeKind)
	{
		dt = _dt;
		kind = _kind;
		easeKind = _easeKind;
	}
	public BuActionEntity (float _dt, BuActionKind _kind)
	{
		dt = _dt;
		kind = _kind;
		// Ease defaults to linear.
		easeKind = BuEase.linear;
	}
}
/** wait **/
public class BuWait : BuActionEntity 
{
	public BuWait(float _dt)	: base (_dt, BuActionKind.wait)
	{
	}
}

/** speed **/
public class BuSpeed : BuActionEntity 
{
	public float speed;
	public BuSpeed(float _sp)	: base (0, BuActionKind.speed)
	{
		speed = _sp;
	}
}

/** moveBy **/
public class BuMoveBy : BuActionEntity {
	public Vector3 targetPos;
	public BuMoveBy (float _dt, Vector3 tp, BuEase _easeKind) : base (_dt, BuActionKind.moveBy, _easeKind)
	{
		targetPos = tp;
	}
	public BuMoveBy (float _dt, Vector3 tp) : base (_dt, BuActionKind.moveBy)
	{
		targetPos = tp;
	}
}

/** rotateBy **/
public class BuRotateBy : BuActionEntity {
	public Quaternion targetQuat;
	public BuRotateBy (float _dt, Quaternion _q, BuEase _easeKind) : base (_dt, BuActionKind.rotateBy, _easeKind)
	{
		targetQuat = _q;
	}
	public BuRotateBy (float _dt, Quaternion _q) : base (_dt, BuActionKind.rotateBy)
	{
		targetQuat = _q;
	}
	public BuRotateBy (float _dt, float _z, BuEase _easeKind) : base (_dt, BuActionKind.rotateBy, _easeKind)
	{
		Quaternion q = Quaternion.identity;
		q.eulerAngles = new Vector3 (0f, 0f, _z);
		targetQuat = q;
	}
	public BuRotateBy (float _dt, float _z) : base (_dt, BuActionKind.rotateBy)
	{
		Quaternion q = Quaternion.identity;
		q.eulerAngles = new Vector3 (0f, 0f, -_z);
		targetQuat = q;
	}
}

/** jumpBy **/
public class BuJumpBy : BuActionEntity {
	public Vector3 targetPos;
	public float h;	//高さ
	public BuJumpBy (float _dt, Vector3 tp, float _h, BuEase _easeKind) : base (_dt, BuActionKind.jumpBy, _easeKind)
	{
		targetPos = tp;
		h = _h;
	}
	public BuJumpBy (float _dt, Vector3 tp, float _h) : base (_dt, BuActionKind.jumpBy)
	{
		targetPos = tp;
		h = _h;
	}
	/// <summary>
	/// Jumps in place: no travel, only the height arc.
	/// </summary>
	public BuJumpBy (float _dt, float _h) : base (_dt, BuActionKind.jumpBy)
	{
		targetPos = Vector3.zero;
		h = _h;
	}
}

/** call **/
public class BuCall : BuActionEntity {
	public _BuActionCall _call;
	/// <summary>
	/// Call actions take no duration of their own.
	/// </summary>
	public BuCall (_BuActionCall _c) : base (0, BuActionKind.call)
	{
		_call = _c;
	}
}

/** shake **/
public class BuShake : BuActionEntity {
	public float amplitude;
	public float frequency;
	public BuShake(float _dt, float _amplitude, float _frequency, BuEase _easeKind) : base (_dt, BuActionKind.shake, _easeKind)
	{
		amplitude = _amplitude;
		frequency = _frequency;
	}
	/// <summary>
	/// Defaults: amplitude 32 and frequency 0.1.
	/// </summary>
	public BuShake(float _dt) : base (_dt, BuActionKind.shake)
	{
		amplitude = 32f;
		frequency = 0.1f;
	}
}

/** sequence **/
public class BuSequence : BuActionEntity {
	public List<BuActionEntity> sequence = new List<BuActionEntity> ();
	public BuSequence ()
		: base (0, BuActionKind.sequence)
	{
	}
	/// <summary>
	/// Keeps the given list itself, not a copy, so later changes to it show in the sequence.
	/// </summary>
	public BuSequence (List<BuActionEntity> _act)
		: base (0, BuActionKind.sequence)
	{
		sequence = _act;
	}
	public void Add (BuActionEntity act)
	{
		sequence.Add (act);
	}
}

/** parallel **/
public class BuParallel : BuActionEntity {
	public List<BuActionEntity> parallel = new List<BuActionEntity> ();
	public BuParallel ()
		: base (0, BuActionKind.parallel)
	{
	}
	public BuParallel (List<BuActionEntity> _act)
		: base (0, BuActionKind.parallel)
	{
		parallel = _act;
	}
	public void Add (BuActionEntity act)
	{
		parallel.Add (act);
	}
}


/**
 *MonoBehaviourからの継承 
 **/
public class BuMonoBehaviour : MonoBehaviour 
{
	/// <summary>
	/// Shared by every BuMonoBehaviour; Sleep(dt) counts down only on frames where this is false.
	/// </summary>
	static public bool _Fpause = false;
	private IEnumerator _Sleep (float dt)
	{
		// The do-while always waits at least one frame, even for dt 0, and paused frames don't
		// count.
		do {
			if(!_Fpause){
				dt -= Time.deltaTime;
			}
			yield return null;//1frame wait
		}while(dt >0f);
	}
	/// <summary>
	/// Ends at once when not paused; otherwise holds frame by frame until the flag clears.
	/// </summary>
	private IEnumerator _Sleep()
	{
		while(_Fpause){
			yield return null;//1frame wait
		}
	}
	public Coroutine Sleep(float dt){
		return StartCoroutine(_Sleep(dt));
	}
	public Coroutine Sleep(){
		return StartCoroutine(_Sleep());
	}

	/// <summary>
	/// A second, separate pause flag used by the Sleep2 waits, so those keep running while _Fpause
	/// is set, and the other way round.
	/// </summary>
	static public bool _Fpause2 = false;
	private IEnumerator _Sleep2 (float dt)
	{
		do {
			if(!_Fpause2){
				dt -= Time.deltaTime;
			}
			yield return null;//1frame wait
		}while(dt >0f);
	}
	private IEnumerator _Sleep2()
	{
		while(_Fpause2){
			yield return null;//1frame wait
		}
	}
	public Coroutine Sleep2(float dt){
		return StartCoroutine(_Sleep2(dt));
	}
	public Coroutine Sleep2(){
		return StartCoroutine(_Sleep2());
	}
}
