/*
 * Holds the whole-game state in one GameObject that survives scene loads: player stats, map
 * position, equipment, item counts, keyed flag, int and string tables, and a dialogue backlog.
 * Instance creates it lazily. Its Awake builds the item table through GameManager, so that manager
 * must already be awake. ReInitialize resets everything only on the first call in a run.
 */
using UnityEngine;
using System.Collections.Generic;

// ゲームの状態を管理する Singleton
public class GameState : MonoBehaviour {
	// シリアライズされておりません
	public int saveVersion;           // セーブバージョン

	public string sceneLevel = string.Empty; // 現在のシーン
	public int    hp = 10;            //  プレイヤーHP
	public int    gold = 100;         //  プレイヤー所持金
	public int    x = -1;             //  ダンジョンマップｘ位置
	public int    y = -1;             //  ダンジョンマップｙ位置

	// プレイヤー装備
	public PlayerEquip equip = new PlayerEquip();
	public Dictionary<int, ItemEntity> items = new Dictionary<int, ItemEntity>();

	[SerializeField]
	public Dictionary<string, bool>   dicBool;    // 真偽
	public Dictionary<string, int>    dicInt;     // 整数
	public Dictionary<string, string> dicString;  // 文字列

	public int exp;                 // 獲得経験値
	public int krm;                 // 獲得カルマ

	public Queue<string> backlog;   // 台詞ログ

	private static bool Finitialized;

	// Singleton
	static private GameState _instance = null;
	/// <summary>
	/// Lazily creates the GameObject on first access, and AddComponent runs Awake immediately.
	/// </summary>
	static public  GameState Instance {
		get {
			if( _instance == null ) {
				GameObject obj = new GameObject("gameState");
				_instance = obj.AddComponent<GameState>();
			}
			return _instance; }
		}


	/// <summary>
	/// Dropping the reference lets a later access build a fresh instance.
	/// </summary>
	public void OnApplicationQuit () {
		_instance = null;
	}

	void Awake () {
		// Keeps the state alive across scene changes.
		DontDestroyOnLoad(this);

		saveVersion = 100;
		dicBool   = new Dictionary<string, bool>();
		dicInt    = new Dictionary<string, int>();
		dicString = new Dictionary<string, string>();

		GameManager gm = GameObject.Find("gameManager").GetComponent<GameManager>();
		// Creates one entry per database index, keyed by item id, with the count zeroed.
		for( int i = 0; i < gm.ItemCount(); ++i ) {
			ItemEntity ie = gm.CreateItemEntity( i );
			ie.count = 0;
			items[ie.id] = ie;
		}
		// Also registers the empty item under its own id.
		ItemEntity ito = GameManager.instance.CreateItemEntity();
		items[ ito.id ] = ito;
		equip.Setup();

		backlog = new Queue<string>();
	}

	// フラグ ON/OFF
	public void  SetKeyBool ( string key, bool val ) {
		dicBool[key] = val;
	}
	// フラグの真偽値を返す。未実装なら false
	public bool  GetKeyBool ( string key ) {
		if( dicBool.ContainsKey( key ) ) {
			return dicBool[key];
		}
		return false;
	}

	// 整数セット
	public void  SetKeyInt ( string key, int val ) {
		dicInt[key] = val;
	}
	// 整数を返す。未設定なら -1
	public int   GetKeyInt ( string key ) {
		if( dicInt.ContainsKey( key ) ) {
			return dicInt[key];
		}
		return -1;
	}

	// 文字列セット
	public void    SetKeyString ( string key, string val ) {
		dicString[key] = val;
	}
	// 文字列を返す。未設定なら string.Empty
	public string  GetKeyString ( string key ) {
		if( dicString.ContainsKey( key ) ) {
			return dicString[key];
		}
		return string.Empty;
	}
	// 文字列から bool 値を返す。真偽値でなければ int に変換してみる。すべて未設定なら false を返す
	public bool    GetKeyStringAsBool ( string key ) {
		if( dicString.ContainsKey( key ) ) {
			string s = dicString[key];
			if( string.IsNullOrEmpty( s ) ) { return false; }
			if( s[0] == 't' || s[0] == 'T' ) { return true; }
			int    i;
			if( int.TryParse ( s, out i ) ) { return i > 0; }
		}
		return false;
	}

	// 初期化済みならしない
	public void ReInitialize () {
		// The flag is static, so only the first call in a run clears the state.
		if( Finitialized ) { return; }
		Initialize();
	}
	// 初期化 フラグ/数値/文字列 を設定する
	public void Initialize () {
		dicBool.Clear();
		dicInt.Clear();
		dicString.Clear();
		foreach( ItemEntity ie in items.Values ) { ie.count = 0; }
		backlog.Clear();
		equip.Setup();

		hp    = 10;
		exp   = 0;
		krm   = 0;
		gold  = 100;
		x     = -1;
		y     = -1;

		Finitialized = true;
	}

	// 台詞ログ
	public void Backlog ( string t ) {
		// Each line takes two queue entries, a blank separator and then the text.
		backlog.Enqueue("\n");
		backlog.Enqueue(t + "\n");
	}
}
