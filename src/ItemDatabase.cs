/*
 * Turns rows of the first item sheet into ItemEntity instances, looked up by name or id, and
 * spawns pickups by instantiating itemBase and sending it the entity. A failed lookup logs a
 * message and returns null, which Initialize turns into an entity named null.
 */
using UnityEngine;

public class ItemDatabase : MonoBehaviour {

	[SerializeField] GameObject itemBase;
	[SerializeField]
	private ItemData m_data;

	public static ItemEntity nullItem = null;

	ItemData.Param GetItemByName(string n) {
		foreach(ItemData.Param v in m_data.sheets[0].list)
		{
			if(v.name == n) {
				return v;
			}
		}
		Debug.Log("[ItemDatabase]GetItemByName return null");
		return null;
	}
	ItemData.Param GetItemById(int v){
		foreach(ItemData.Param i in m_data.sheets[0].list)
		{
			if(i.id == v) {
				return i;
			}
		}
		Debug.Log("[ItemDatabase]GetItemById return null");
		return null;
	}
	public ItemEntity CreateItemEntityById(int i){
		// Id -1 means no item, so the empty entity is returned without searching.
		if(i == -1){return CreateItemEntityNull();}
		ItemEntity ent = ScriptableObject.CreateInstance<ItemEntity>();
		ent.Initialize(GetItemById(i));
		return ent;
	}
	public ItemEntity CreateItemEntityByName(string n){
		ItemEntity ent = ScriptableObject.CreateInstance<ItemEntity>();
		ent.Initialize(GetItemByName(n));
		return ent;
	}
	public ItemEntity CreateItemEntityNull(){
		// While nullItem is null, each call creates a new empty entity; once it is set, that
		// shared instance is returned.
		if(nullItem == null){
			ItemEntity ent = ScriptableObject.CreateInstance<ItemEntity>();
			ent.Initialize();
			return ent;
		}else{
			return nullItem;
		}
	}
	public GameObject CreateItem(string n,Vector3 p){
		GameObject i = Instantiate(itemBase,p,Quaternion.identity) as GameObject;
		i.SendMessage("Initialize",CreateItemEntityByName(n));
		return i;
	}
	public GameObject CreateGold(int g,Vector3 p){
		GameObject i = Instantiate(itemBase,p,Quaternion.identity) as GameObject;
		ItemEntity t = CreateItemEntityByName("Gold");
		// The Gold row supplies the kind and other fields, and the amount is overwritten for each
		// drop.
		t.gold = g;
		i.SendMessage("Initialize",t);
		return i;
	}
	/// <summary>
	/// Number of rows in the first sheet.
	/// </summary>
	public int Count(){
		return m_data.sheets[0].list.Count;
	}
}
