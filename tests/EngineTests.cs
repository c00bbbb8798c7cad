/*
 * Engine tests: Tweener is a bare BuAction whose Run and Stop wrap BuActionRun and BuActionStop,
 * so tests can drive tweens on a scratch object. The tests check where moves, jumps, rotations and
 * shakes end, how sequences, parallels and BuSpeed change timing, the shape of each ease, and that
 * Stop freezes a tween. They also cover how Sleep and Sleep2 react to the two pause flags, an npc
 * move script, the hit formula, enemy respawn timing and the dissolve fade.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A BuAction that runs what the test hands it.</summary>
public class Tweener : BuAction
{
	public void Run(BuActionEntity a) { BuActionRun(a); }
	public void Stop() { BuActionStop(); }
}

/// <summary>Pause, tweens, move scripts and the engine rules the game rests on.</summary>
public class EngineTests
{
	static Tweener Tween() { return World.Bare("tween").AddComponent<Tweener>(); }
	static Vector3 V(float x, float y) { return new Vector3(x, y, 0); }

	[Fact]
	public void MoveJumpRotateAndShakeEndWhereTheyShould()
	{
		Tweener t = Tween();
		t.Run(new BuMoveBy(0.5f, V(32, 0)));
		World.Seconds(0.25f);
		// Halfway through a 0.5 s move of 32, a linear tween would be at 16; the check accepts x
		// between 12 and 20 rather than pinning one value.
		Assert.InRange(t.transform.position.x, 12f, 20f);
		World.Seconds(0.3f);
		Assert.Equal(V(32, 0), t.transform.position);

		t.Run(new BuJumpBy(1f, V(16, 0), 20));
		World.Seconds(0.5f);
		// At the midpoint of a one-second jump of height 20 the object should be near its top, y
		// between 18 and just over 20.
		Assert.InRange(t.transform.position.y, 18f, 20.01f);
		World.Seconds(0.6f);
		// The jump adds 16 to the earlier 32 and lands back on y 0.
		Assert.Equal(V(48, 0), t.transform.position);

		t.Run(new BuRotateBy(0.5f, 90f, BuEase.inoutCos));
		World.Seconds(0.6f);
		// Compared to one decimal place, since the angle comes back through quaternion maths.
		Assert.Equal(90f, t.transform.localRotation.eulerAngles.z, 1);

		t.Run(new BuShake(0.5f));
		World.Seconds(0.25f);
		// The shake is checked on localPosition: off the rest point mid-shake, and exactly back on
		// it once the 0.5 s are over.
		Assert.NotEqual(V(48, 0), t.transform.localPosition);
		World.Seconds(0.3f);
		Assert.Equal(V(48, 0), t.transform.localPosition);
	}

	[Fact]
	public void SequenceWaitsForEachStepParallelDoesNotAndSpeedScalesTime()
	{
		Tweener t = Tween();
		int calls = 0;
		BuSequence seq = new BuSequence();
		seq.Add(new BuMoveBy(0.5f, V(16, 0)));
		seq.Add(new BuCall(() => calls++));
		seq.Add(new BuWait(0.5f));
		seq.Add(new BuCall(() => calls++));
		t.Run(seq);
		// Timeline: the move ends at 0.5 s and fires the first call, the wait runs to 1.0 s, then
		// the second call; the checks fall at 0.4, 0.7 and 1.3 s.
		World.Seconds(0.4f);
		Assert.Equal(0, calls);
		World.Seconds(0.3f);
		Assert.Equal(1, calls);
		World.Seconds(0.6f);
		Assert.Equal(2, calls);

		BuParallel par = new BuParallel();
		par.Add(new BuMoveBy(0.5f, V(16, 0)));
		par.Add(new BuWait(0.5f));
		BuSequence after = new BuSequence();
		after.Add(par);
		after.Add(new BuCall(() => calls++));
		t.Run(after);
		// The two 0.5 s children of the parallel run together, so the call after it fires between
		// 0.3 and 0.6 s, and the second move takes x from 16 to 32.
		World.Seconds(0.3f);
		Assert.Equal(2, calls);
		World.Seconds(0.3f);
		Assert.Equal(3, calls);
		Assert.Equal(V(32, 0), t.transform.position);

		BuSequence quick = new BuSequence();
		quick.Add(new BuSpeed(0.5f));
		quick.Add(new BuMoveBy(1f, V(0, 16)));
		t.Run(quick);
		// With BuSpeed 0.5 first, the one-second move must be done by 0.6 s, so the speed setting
		// shortens the step after it.
		World.Seconds(0.6f);
		Assert.Equal(V(32, 16), t.transform.position);
	}

	[Fact]
	public void EasesShapeTheTweens()
	{
		Tweener t = Tween();
		foreach (var (ease, mid, end) in new[] { (BuEase.linear, 0.5f, 1f), (BuEase.inoutCos, 0.5f, 1f), (BuEase.inCos, 0.2929f, 1f),
			(BuEase.outCos, 0.7071f, 1f), (BuEase.Sin, 1f, 0f), (BuEase.Const, 1f, 1f) }) {
			// Each tuple gives f(0.5) and f(1): inCos at 0.5 is 1 - cos 45° ≈ 0.2929, outCos is
			// sin 45° ≈ 0.7071, Sin peaks at 1 midway and is back to 0 at the end, and Const stays
			// 1.
			BuAction._Ease f = t._SetEase(ease);
			Assert.Equal(ease == BuEase.Const ? 1f : 0f, f(0f), 3);
			Assert.Equal(mid, f(0.5f), 3);
			Assert.Equal(end, f(1f), 3);
		}
	}

	[Fact]
	public void BuActionStopHaltsTheTweenWhereItIs()
	{
		Tweener t = Tween();
		t.Run(new BuMoveBy(1f, V(64, 0)));
		World.Seconds(0.5f);
		t.Stop();
		Vector3 at = t.transform.position;
		World.Seconds(1f);
		Assert.Equal(at, t.transform.position);
		// Half a second into a one-second, 64-pixel move, the frozen x must lie between 20 and 44,
		// around the midpoint of 32.
		Assert.InRange(at.x, 20f, 44f);
	}

	/// <summary>
	/// Waits on the given coroutine, then runs the callback, so a test can see when a Sleep has
	/// ended.
	/// </summary>
	static IEnumerator After(Coroutine wait, Action done)
	{
		yield return wait;
		done();
	}

	[Fact]
	public void SleepHoldsUnderPauseAndSleep2UnderItsOwnFlag()
	{
		Tweener t = Tween();
		bool slept = false, slept2 = false;
		GameManager.Pause(true);
		// Pausing the game also sets the animator's global pause flag.
		Assert.True(tk2dSpriteAnimator.g_Paused);
		t.StartCoroutine(After(t.Sleep(0.2f), () => slept = true));
		t.StartCoroutine(After(t.Sleep2(0.2f), () => slept2 = true));
		// Under the game pause only Sleep is held; Sleep2 ends on time, and below it is held only
		// by _Fpause2.
		World.Seconds(0.5f);
		Assert.False(slept);
		Assert.True(slept2);
		GameManager.Pause(false);
		World.Seconds(0.3f);
		Assert.True(slept);

		BuMonoBehaviour._Fpause2 = true;
		slept2 = false;
		t.StartCoroutine(After(t.Sleep2(0.2f), () => slept2 = true));
		World.Seconds(0.5f);
		Assert.False(slept2);
		BuMonoBehaviour._Fpause2 = false;
		World.Seconds(0.3f);
		Assert.True(slept2);
	}

	[Fact]
	public void EventActionScriptMovesTileByTileThenCountsDown()
	{
		World.Start("op1");
		GameObject npc = GameObject.Find("npc");
		Assert.Equal((2, 9), World.Tile(npc.transform));
		// Preset to 1 so the test can see the script lower it to 0 when it runs out.
		EventManager.eventActionIndent = 1;
		npc.SendMessage("EventAction", "r,w:3,U,w:3");
		World.Seconds(0.6f);
		// At 0.6 s the npc has stepped one tile right and faces right; by 1.7 s it has stepped one
		// row up to (3, 10).
		Assert.Equal((3, 9), World.Tile(npc.transform));
		Assert.Equal(Dir8.Right, npc.GetComponent<EventActor>().dir);
		World.Seconds(1.1f);
		Assert.Equal((3, 10), World.Tile(npc.transform));
		Assert.Equal(1, EventManager.eventActionIndent);
		World.Seconds(1f);
		Assert.Equal(0, EventManager.eventActionIndent);
		// The "Q" script removes the npc object within two frames.
		npc.SendMessage("EventAction", "Q");
		World.Idle(2);
		Assert.True(npc == null);
	}

	[Fact]
	public void AHitIsApLessDpAtLeastOneDoubledOnCriticalAndMissedOnDodge()
	{
		Actor attacker = World.Bare("attacker").AddComponent<Actor>();
		Actor target = new GameObject("target").AddComponent<Actor>();
		attacker.ap = 5;
		attacker.dodge = 0;
		attacker.critical = 0;
		target.dp = 10;
		target.defenceRate = 0f;
		// ap 5 against dp 10 falls below one, so the floor of 1 applies and hp ends at 9. A
		// critical doubles that to 2 (9 to 7), dodge 101 makes the attack miss, and with
		// defenceRate 0.5 two further attacks cost 2 in all.
		attacker.Attack(target.gameObject);
		Assert.Equal(9, target.hp);

		attacker.critical = 101;
		attacker.Attack(target.gameObject);
		Assert.Equal(7, target.hp);

		attacker.dodge = 101;
		attacker.Attack(target.gameObject);
		Assert.Equal(7, target.hp);

		attacker.dodge = 0;
		target.defenceRate = 0.5f;
		attacker.Attack(target.gameObject);
		attacker.Attack(target.gameObject);
		Assert.Equal(5, target.hp);
	}

	static EnemyActor[] Enemies(string name)
	{
		return UnityEngine.Object.FindObjectsOfType<EnemyActor>().Where(e => e.name == name).ToArray();
	}

	[Fact]
	public void EnemyCreaterSpawnsAgainAfterItsEnemyIsGone()
	{
		World.Start("op1");
		EnemyActor first = Enemies("enemyA").Single();
		UnityEngine.Object.Destroy(first.gameObject);
		// Timeline from the destroy: no enemyA for 2 s, a spawn effect by 3.1 s, a new enemyA by
		// 3.6 s and the effect gone by 4.1 s.
		World.Seconds(2f);
		Assert.Empty(Enemies("enemyA"));
		World.Seconds(1.1f);
		Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<EnemyCreateFX>());
		World.Seconds(0.5f);
		Assert.NotSame(first, Enemies("enemyA").Single());
		World.Seconds(0.5f);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<EnemyCreateFX>());
	}

	[Fact]
	public void DissolveFadesThenReleasesFocus()
	{
		World.Start("op1");
		Dissolve d = World.Find<Dissolve>("dissolve");
		Assert.False(d.Ffocus);
		// The dissolve starts fully transparent and unfocused; focus is held during the fade and
		// released once every pixel is the fade colour.
		Assert.All(d.tex.GetPixels(), p => Assert.Equal(0f, p.a));
		d.Fadeout(Color.black);
		World.Idle(16);
		Assert.True(d.Ffocus);
		World.Idle(20);
		Assert.False(d.Ffocus);
		Assert.All(d.tex.GetPixels(), p => Assert.Equal(Color.black, p));
	}
}
