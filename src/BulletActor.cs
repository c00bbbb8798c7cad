/*
 * A bullet that destroys its GameObject once, on its first death.
 */
using UnityEngine;

public class BulletActor : Actor
{
	/// <summary>
	/// 死亡時に自身を破棄する。
	/// </summary>
	public override void Dead () {
		if( Fdead ) return;
		Fdead = true;
		Destroy(gameObject);
	}
}
