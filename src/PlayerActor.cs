/*
 * Keeps the player's stats, inventory and equipment, and plays the player's visual effects.
 * PlayerActor restores hp, exp, krm, gold, equipment and items from GameState at Start;
 * ParameterUpdate then derives level, maxhp, ap, dp and the exp thresholds through gm, and Dsring
 * overrides them. Item counts live on entities keyed by item id, with the Key and Elixir entries
 * cached for doors and revives. PlayerCharacter answers messages such as LevelupFx and MutekiFx
 * with colour-flash coroutines and reports krm crossing 70% or 90% to gm.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerActor : Actor
{
	public PlayerEquip equip;
	public int		maxhp;
	public int		maxkrm;
	public int		krmCount;
	public int		nextExp;
	public int		prevExp;
	public int		lv = 1;
	public int		maxlv = 20;
	/// <summary>
	/// ParameterInit replaces this with a new dictionary built from GameState's, so both
	/// dictionaries hold the same entity objects, and a count changed here is seen through either
	/// one.
	/// </summary>
	public Dictionary<int,ItemEntity>	items = new Dictionary<int, ItemEntity>();
	/// <summary>
	/// Set in ParameterInit from the entries whose itemName is Key and Elixir; HasKey, UseKey,
	/// HasElixir and UseElixir read them.
	/// </summary>
	private ItemEntity 	itemKey;
	private ItemEntity 	itemElixir;
	/// <summary>
	/// Set by using Wing. While it is true the controller skips fall and terrain checks, and
	/// touching an enemy clears it.
	/// </summary>
	public   bool	Ffly;

	public void AddExp(int e){
		// Experience is frozen while the equipped item's object name is Dsring.
		if(equip.item.name != "Dsring"){
			exp += e;
			ParameterUpdate(true);
		}
	}
	public void AddItem(ItemEntity i,int n = 1){
		if(i.kind == ItemEntity.Kind.Gold){
			AddGold(i.gold);return;}
		// The id must already have an inventory entry. Counts clamp to 0..999, so removing an item
		// at zero stays at zero.
		items[i.id].count = Mathf.Clamp(items[i.id].count + n,0,999);
		// When the equipped item with this display name has run out, its slot is reset to an empty
		// entity.
		if(equip.item.itemName == i.itemName && equip.item.count == 0){
			equip.item = gm.CreateItemEntity();
		}
	}
	public void DelItem(ItemEntity i){
		AddItem(i,-1);
	}
	public void UseItem(ItemEntity i){
		// Nothing happens when the inventory count for this id is zero.
		if(items[i.id].count == 0){return;}
		bool FdelItem = false;
		// Each effect applies only if it would change something, so a healing potion used at full
		// hp is not consumed.
		if(i.kind == ItemEntity.Kind.Item){
			if(i.hp > 0 && hp < maxhp){
				SoundManager.Se("potion");
				AddHp(i.hp);
				FdelItem = true;
			}
			if(i.krm > 0 && krm < maxkrm){
				SoundManager.Se("potion");
				AddKrm(i.krm);
				FdelItem = true;
			}
			// Items with negative krm lower krm and are consumed only while krm is above zero.
			if(i.krm < 0 && krm > 0){
				SoundManager.Se("potion");
				AddKrm(i.krm);
				FdelItem = true;
			}
			// Dsring goes through gm and is never consumed, cancelling any earlier effect on
			// FdelItem.
			if(i.name == "Dsring"){
				gm.UseRing();
				FdelItem = false;
			}
			// Wing fails with a cancel sound inside the tower; anywhere else it enables flying and
			// is consumed.
			if(i.name == "Wing"){
				if(gm.IsTower()){
					SoundManager.Se("cancel");
				}else{
					SoundManager.Se("potion");
					Ffly = true;
					FdelItem = true;
				}
			}
			// Only items flagged usable lose a count, and the count is taken from the inventory
			// entry rather than from the passed instance.
			if(i.usable && FdelItem){
				DelItem(items[i.id]);
			}
		}
		ParameterUpdate();
	}
	public bool HasElixir(){
		return itemElixir.count > 0;
	}
	/// <summary>
	/// Heals fully, since AddHp clamps to maxhp, sets defenceTimer to 3, plays the invincibility
	/// flash and spends one Elixir.
	/// </summary>
	public void UseElixir(){
		AddHp(9999);
		SoundManager.Se("potion");
		SendMessage("MutekiFx");
		defenceTimer = 3f;
		DelItem(itemElixir);
	}
	/// <summary>
	/// Gives the same heal and flash as the elixir but goes through gm's ring use and spends no
	/// item.
	/// </summary>
	public void UseDRing(){
		gm.UseRing();
		AddHp(9999);
		SoundManager.Se("potion");
		SendMessage("MutekiFx");
		defenceTimer = 3f;
	}
	public bool HasKey(){
		return itemKey.count > 0;
	}
	public void UseKey(){
		SoundManager.Se("door");
		DelItem(itemKey);
	}
	public void UseEquipItem(){
		UseItem(equip.item);
	}
	/// <summary>
	/// Equipping the instance already in its slot empties that slot; any other instance replaces
	/// the slot's contents. Slots are compared by reference, and Gold or Null kinds change no slot
	/// but still trigger ParameterUpdate.
	/// </summary>
	public void EquipItem(ItemEntity i){
		ItemEntity no_item = gm.CreateItemEntity();
		if(i.kind == ItemEntity.Kind.Weapon){
			equip.weapon = (equip.weapon == i) ? no_item : i;
		}
		if(i.kind == ItemEntity.Kind.Shield){
			equip.shield = (equip.shield == i) ? no_item : i;
		}
		if(i.kind == ItemEntity.Kind.Armor){
			equip.armor = (equip.armor == i) ? no_item : i;
		}
		if(i.kind == ItemEntity.Kind.Item){
			equip.item = (equip.item == i) ? no_item : i;
			if(equip.item.name == "Dsring"){
				gm.UseRing();
			}
		}
		ParameterUpdate();
	}
	public bool CheckEquip(ItemEntity i){
		return equip.CheckEquip(i);
	}
	public bool CheckEquip(string n){
		return equip.CheckEquip(ItemNameToEntity(n));
	}
	public string EquipItemName(){
		return equip.ItemName();
	}
	/// <summary>
	/// Matches on the object name, not itemName, and falls back to gm.CreateItemEntity() when no
	/// entry matches.
	/// </summary>
	private ItemEntity ItemNameToEntity(string n){
		foreach(var i in items.Values){
			if(i.name == n)return i;
		}
		return gm.CreateItemEntity();
	}
	public int ItemCount(ItemEntity i){
		return items[i.id].count;
	}
	public void AddGold(int g){
		// Gold stays within 0..9,999,999.
		gold = Mathf.Clamp(gold + g,0,9999999);
	}
	public void AddKrm(int g){
		krm = Mathf.Clamp(krm + g,0,maxkrm);
	}
	public bool IsKrmMax(){
		return krm >= maxkrm;
	}
	public void KrmClear(){
		krm = 0;
	}
	/// <summary>
	/// Fraction of maxkrm that is filled: krm 35 of 50 gives 0.7, which is not above
	/// PlayerCharacter's first threshold.
	/// </summary>
	public float KrmRate(){
		return (float)krm / maxkrm;
	}
	public void AddHp(int h){
		hp = Mathf.Clamp(hp + h,0,maxhp);
	}
	public override void Dead(){
		hp = 0;
		gm.PlayerDead();
	}
	/// <summary>
	/// With Dsring equipped, fixed stats replace the level tables. Otherwise, if exp has reached a
	/// higher level, hp is refilled to that level's maximum, and the levelup effect plays only for
	/// gains that come through AddExp. Then lv, the thresholds, maxhp and equipment-adjusted ap and
	/// dp are recomputed from exp; maxkrm is refreshed in both branches.
	/// </summary>
	public void ParameterUpdate(bool Faddexp = false){
		if(equip.item.name == "Dsring"){
			lv = 99;
			maxhp = 9999;
			ap = 999;
			dp = 999;
		}else{
			if(lv < gm.PlayerLevel(exp)){
				if(Faddexp){
					SendMessage("LevelupFx");
				}
				hp = gm.PlayerHp(gm.PlayerLevel(exp));
			}
			lv = gm.PlayerLevel(exp);
			nextExp = gm.PlayerNextExp(lv);
			prevExp = gm.PlayerPrevExp(lv);
			maxhp = gm.PlayerHp(lv);
			ap = gm.PlayerAp(lv) + equip.Ap();
			dp = gm.PlayerDp(lv) + equip.Dp();
		}
		maxkrm = gm.PlayerKrm();
	}
	/// <summary>
	/// Must run before ParameterUpdate, because it restores the exp and equip that the update
	/// reads; it also places the player from the stored position.
	/// </summary>
	private void ParameterInit(){
		GameState gs = GameState.Instance;
		hp = gs.hp;
		exp = gs.exp;
		krm = gs.krm;
		gold = gs.gold;
		equip = gs.equip;
		items = new Dictionary<int, ItemEntity>(gs.items);
		foreach(var i in items.Values){
			if(i.itemName == "Key"){
				itemKey = i;
			}
			if(i.itemName == "Elixir"){
				itemElixir = i;
			}
		}
		PositionSetup();
	}
	/// <summary>
	/// Writes the scalar stats and equip back to GameState; items are not written back here.
	/// </summary>
	public void ParameterBackup(){
		GameState gs = GameState.Instance;
		gs.hp = hp;
		gs.exp = exp;
		gs.gold = gold;
		gs.krm = krm;
		gs.equip = equip;
	}
	public void PositionSetup(){
		GameState gs = GameState.Instance;
		// An x of -1 means no stored position, so the player keeps its current placement.
		if(gs.x != -1){
			GetComponent<PlayerController>().PositionSetup(gs.x,gs.y);
		}
	}
	/// <summary>
	/// PlayerController calls this every frame with its moving flag; moving keeps pushing natural
	/// recovery back to 5 seconds.
	/// </summary>
	public void Moving(bool _f){
		if(_f){recoveryTimer = 5f;}
	}
	private float recoveryTimer;
	// Use this for initialization
	public override void Start ()
	{
		Debug.Log("[PlayerActor]start");
		base.Start ();
		charName = "playerA";
		ParameterInit ();
		ParameterUpdate ();
	}

	/// <summary>
	/// Damage or movement resets the recovery timer to 5 s. Once it expires, the player regains 10%
	/// of maxhp, at least 1, every 2 s: maxhp 25 gives (int)2.5 = 2 hp per tick.
	/// </summary>
	public override void Update ()
	{
		if(IsWait()){return;}
		base.Update ();
		if(Fdamage){recoveryTimer = 5f;}
		recoveryTimer -= Time.deltaTime;
		if(recoveryTimer < 0f){
			AddHp(Mathf.Max(1,(int)(maxhp * 0.1f)));
			recoveryTimer = 2f;
		}
		// Full krm makes the player weak and critical, and both flags clear as soon as krm drops
		// below max.
		if(IsKrmMax()){
			Fweak = true;
			Fcritical = true;
		}else{
			Fweak = false;
			Fcritical = false;
		}
	}
	/// <summary>
	/// J grants items 0 to 27 through gm plus 1000 gold each. H adds exactly the exp missing to the
	/// next level. G steps down one level and resets exp to that level's floor.
	/// </summary>
	void DebugKeys(){
		if(Input.GetKeyUp(KeyCode.J)){
			for(int i=0;i<28;i++){
				gm.ItemGetById(i);
				AddGold(1000);
			}
		}
		if(Input.GetKeyUp(KeyCode.K)){
			krm = maxkrm;
		}
		if(Input.GetKeyUp(KeyCode.H)){
			AddExp(nextExp - exp);
		}
		if(Input.GetKeyUp(KeyCode.G)){
			if(lv < 0){return;}
			lv--;
			exp = gm.PlayerPrevExp(lv);
			ParameterUpdate();
			hp = gm.PlayerHp(lv);
		}
	}
	void ShowDebugText(){
		string debugText = string.Empty;
		debugText += " LV:" + lv
				+ " HP:" + hp
				+ " AP:" + ap
				+ " DP:" + dp
				+ " EXP:" + exp
				+ " GOLD:" + gold
				+ " KRM:" + krm
				+ "\n";
		debugText += " weapon:" + equip.WeaponName()
				+ " armor:" + equip.ArmorName()
				+ " shield:" + equip.ShieldName()
				+ " item:" + equip.ItemName();
		DebugText.text = debugText;
	}
}
/// <summary>
/// Gives visual feedback on the player sprite; pa is fetched from the same object at Start.
/// </summary>
public class PlayerCharacter : Character
{
	private int currentKrm;
	private PlayerActor pa;
	public ParticleController pc;
	public void DamageBlock(){
		// Both damage entry points skip the flash while pa.Fdamage is set.
		if(!pa.Fdamage){
			StartCoroutine("_DamageFx");
		}
	}
	public void DamageFx(){
		if(!pa.Fdamage){
			StartCoroutine("_DamageFx");
		}
	}
	/// <summary>
	/// Three red-gray flashes, 0.6 s in total.
	/// </summary>
	IEnumerator _DamageFx(){
		SoundManager.Se("dmgPlayer");
		Color damageColor = new Color(0.9f,0.1f,0.2f,1f);
		for(int i=0;i<3;i++){
			sprite.color = damageColor;
			yield return Sleep(0.1f);
			sprite.color = Color.gray;
			yield return Sleep(0.1f);
		}
	}
	public void MutekiFx(){
		// Stops any running damage flash first so the two colour loops do not both write the
		// sprite colour.
		StopCoroutine("_DamageFx");
		StartCoroutine("_MutekiFx");
	}
	IEnumerator _MutekiFx(){
		// Waits until event playback ends so the effect plays where it can be seen.
		while(EventManager.FeventWait){yield return Sleep();}
		SoundManager.Se("nodamage");
		Color mutekiColor = new Color(0.9f,0.9f,0.9f,1f);
		for(int i=0;i<15;i++){
			sprite.color = mutekiColor;
			yield return Sleep(0.1f);
			sprite.color = Color.gray;
			yield return Sleep(0.1f);
		}
	}
	public void LevelupFx(){StartCoroutine("_LevelupFx");}
	IEnumerator _LevelupFx(){
		while(EventManager.FeventWait){yield return Sleep();}
		SoundManager.Se("levelup");
		pc.Show();
		Color levelupColor = new Color(0.9f,0.8f,0.2f,1f);
		for(int i=0;i<5;i++){
			sprite.color = levelupColor;
			yield return Sleep(0.1f);
			sprite.color = Color.gray;
			yield return Sleep(0.1f);
		}
	}

	public override void Start ()
	{
		base.Start ();
		pa = GetComponent<PlayerActor>();
	}
	/// <summary>
	/// Maps the krm rate to a stage: 0, then 1 above 0.7, then 2 above 0.9. It notifies gm only
	/// when the stage changes, so a rate of 0.95 gives stage 2 once.
	/// </summary>
	public override void Update ()
	{
		base.Update ();
		int nextKrm = 0;
		float kr = pa.KrmRate();
		if(kr > 0.9f){
			nextKrm = 2;
		}else if(kr > 0.7f){
			nextKrm = 1;
		}
		if(currentKrm != nextKrm){
			gm.KrmFx(nextKrm);
			currentKrm = nextKrm;
		}
	}
}
