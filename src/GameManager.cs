/*
 * Acts as the per-scene hub that wires the item, enemy, event and player databases to the
 * persistent GameState and the player actor, then forwards gameplay requests to them. Awake caches
 * every collaborator and builds the three menu/death events once. Spawned objects are re-parented
 * under sceneRoot. Menu and death events are refused while EventManager.FeventWait is set. Loading
 * fades the screen before SaveData restores state.
 */
using UnityEngine;
using System.Collections;

public class GameManager : BuMonoBehaviour {
	// database
	ItemDatabase   i_db;
	EnemyDatabase  e_db;
	EventDatabase  ev_db;
	EventManager   em;
	PlayerDatabase p_db;
	GameState      gs;

	Transform  sceneRoot;
	PlayerActor playerActor;
	EventEntity evStatusmenu;
	EventEntity evBacklogmenu;
	EventEntity evPlayerDead;

	Dissolve dissolve;

	public CameraFxController cam;

	/// <summary>
	/// Set in Awake so other components, including GameState during its own Awake, can reach the
	/// manager without a lookup.
	/// </summary>
	static public GameManager instance;

	public void Awake () {
		// Must come before GameState.Instance below, because creating GameState runs its Awake,
		// which reads GameManager.instance and the item database.
		instance = this;
		i_db = GetComponent<ItemDatabase>();
		e_db = GetComponent<EnemyDatabase>();
		ev_db = GetComponent<EventDatabase>();
		p_db = GetComponent<PlayerDatabase>();
		em = GameObject.Find("eventManager").GetComponent<EventManager>();
		// The first access creates the persistent GameState object, and its Awake builds the item
		// table through this manager, so i_db has to be assigned already.
		gs = GameState.Instance;
		// Resets state only once per run, since GameState's initialized flag is static and
		// survives scene loads.
		gs.ReInitialize();

		sceneRoot = GameObject.Find("sceneRoot").transform;

		playerActor = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerActor>();

		// event
		EventManager.FeventWait = false;
		evStatusmenu = CreateEventEntity("statusmenu");
		evBacklogmenu = CreateEventEntity("backlogmenu");
		evPlayerDead = CreateEventEntity("playerdead");

		// dissolve
		dissolve = GameObject.Find("dissolve").GetComponent<Dissolve>();

		// karman
		cam = GameObject.Find("Main Camera").GetComponent<CameraFxController>();
	}

	/// <summary>
	/// Keeps spawned objects grouped under the scene's root transform.
	/// </summary>
	public void SetSceneRoot ( GameObject obj ) {
		obj.transform.parent = sceneRoot;
	}

	public void InitializeEnemy ( string n, GameObject e ) {
		e_db.InitializeEnemy(n, e);
	}
	public void CreateItem ( string n, Vector3 p ) {
		SetSceneRoot( i_db.CreateItem(n, p) );
	}
	public void CreateGold ( int g, Vector3 p ) {
		SetSceneRoot( i_db.CreateGold(g, p) );
	}
	public ItemEntity CreateItemEntity ( string n ) {
		return i_db.CreateItemEntityByName(n);
	}
	public ItemEntity CreateItemEntity ( int i ) {
		return i_db.CreateItemEntityById(i);
	}
	public ItemEntity CreateItemEntity () {
		return i_db.CreateItemEntityNull();
	}

	public EventEntity CreateEventEntity ( string n ) {
		return ev_db.CreateEventEntity(n);
	}
	public void CreateEvent ( string n, Vector3 p ) {
		SetSceneRoot( ev_db.CreateEvent(n, p) );
	}
	public void StartEvent ( EventEntity e ) {
		em.Setup(e);
	}

	public int PlayerAp	( int lv )   { return p_db.ApBase( lv ); }
	public int PlayerDp ( int lv )   { return p_db.DpBase( lv ); }
	public int PlayerHp ( int lv )   { return p_db.HpBase( lv ); }
	/// <summary>
	/// Unset counts read as -1 and are clamped to 0. For example, 25 becomes 19, so Krm only ever
	/// sees indices 0 to 19.
	/// </summary>
	public int PlayerKrm ()          { int c = gs.GetKeyInt("_krmcount"); c = Mathf.Clamp(c, 0, 19); return p_db.Krm( c ); }
	public int PlayerNextExp ( int lv ) { return p_db.NextExp( lv ); }
	public int PlayerPrevExp ( int lv ) { return p_db.PrevExp( lv ); }

	/// <summary>
	/// Returns the first level whose next-exp threshold exceeds exp, or maxlv past the table. For
	/// example, with thresholds 10 and 30, exp 15 gives level 2.
	/// </summary>
	public int PlayerLevel ( int exp ) {
		for( int i = 1; i <= playerActor.maxlv; ++i ) {
			if( exp < PlayerNextExp( i ) ) { return i; }
		}
		return playerActor.maxlv;
	}

	public void Save ( string n ) {
		SaveData sd = new SaveData();
		sd.Save( n );
	}
	public void NewSave () {
		SaveData sd = new SaveData();
		sd.NewSave();
	}
	public void Load ( string n ) {
		StartCoroutine("_Load", n );
	}

	/// <summary>
	/// Fades to black and waits 1.1 seconds so the load happens behind the fade.
	/// </summary>
	IEnumerator _Load ( string n ) {
		if( dissolve != null ) {
			dissolve.Fadeout( Color.black );
		}
		yield return Sleep( 1.1f );

		Debug.Log("[GM]_load");
		SaveData sd = new SaveData();
		sd.Load( n );
	}

	public void EnemyDead ( EnemyActor e ) {
		playerActor.AddExp( e.exp );
		playerActor.AddKrm( e.krm );
	}
	public void BossDead ( BossActor e ) {
		playerActor.AddExp( e.exp );
		playerActor.AddGold( e.gold );
	}

	public void ItemGet ( ItemEntity i, int n = 1 ) {
		playerActor.AddItem( i, n );
	}
	public void ItemGetById ( int i ) {
		ItemGet( i_db.CreateItemEntityById( i ) );
	}
	public void ItemGetByName ( string s ) {
		ItemGet( i_db.CreateItemEntityByName( s ) );
	}
	/// <summary>
	/// Removes one item by passing a count of -1 through the same AddItem path.
	/// </summary>
	public void ItemDelByName ( string s ) {
		ItemGet( i_db.CreateItemEntityByName( s ), -1 );
	}

	public int ItemCount () {
		return i_db.Count();
	}

	public void StatusMenu () {
		if( EventManager.FeventWait ) { return; }
		StartEvent( evStatusmenu );
	}
	public void BacklogMenu () {
		if( EventManager.FeventWait ) { return; }
		StartEvent( evBacklogmenu );
	}
	public void PlayerDead () {
		if( EventManager.FeventWait ) { return; }
		StartEvent( evPlayerDead );
	}

	public void UseRing () {
		int c = gs.GetKeyInt("_ring_used_count");
		// An unset key reads as -1, so the first use stores 1.
		if( c == -1 ) { c = 0; }
		gs.SetKeyInt("_ring_used_count", c + 1);
	}
	public bool IsTower () {
		return gs.GetKeyBool("_tower");
	}

	// カメラエフェクト
	public		void CamShake ( float dt ) {      cam.Shake(dt); }
	public		void CamShakeS ( float dt ) {     cam.ShakeS(dt); }
	public		void KrmFx( int k ) {     cam.Karman(k); }

	/// <summary>
	/// Pauses both BuMonoBehaviour logic and all tk2d sprite animation through their shared static
	/// flags.
	/// </summary>
	public static void Pause ( bool _f ) {
		BuMonoBehaviour._Fpause = _f;
		tk2dSpriteAnimator.g_Paused = BuMonoBehaviour._Fpause;
		Debug.Log("[GameManager] pause is " + BuMonoBehaviour._Fpause );

	}
}
