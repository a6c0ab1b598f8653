/*
 * A purchasable item whose locked state, remaining charges and use count persist in the Data store
 * under keys made by prefixing the id, such as id+"locked". The constructor loads the store and
 * then reads any saved values over its defaults. Unlocking fills the charges to the maximum, and
 * each consumed charge is saved. Running out of charges marks the item damaged until Repair
 * refills it.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Hat {
	
	public string id;//id for save data's sake
	private string name;
	private string description;
	private int cost;
	private int repairCost;
	
	private bool locked;
	public bool damaged;
	private int maxCharges;
	private int currCharges;
	private int useCount;
	
	public HatDelegate UseHat;
	
	public Hat(string id, string name, string description, int cost, int repairCost, int maxCharges){
		this.id = id;
		this.name = name;
		this.description = description;
		this.cost = cost;
		this.repairCost = repairCost;
		this.maxCharges = maxCharges;
		this.useCount = 0;
		currCharges = 0;
		locked = true;
		damaged = false;
		
		Data.Load();
		
		Load();
		
	}
	
	private void Init(){
		currCharges = 0;
		locked = true;
		damaged = false;
		
		Data.AddSaveData(this.id,this);
		
	}
	
	public void Load(){
		// Values are stored as strings and parsed back; a missing key keeps the default set in the
		// constructor.
		if(Data.IsDataForKey(id+"currCharges")){
			currCharges = int.Parse((string)Data.GetSaveDataForKey(id+"currCharges"));
		}
		if(Data.IsDataForKey(id+"locked")){
			locked = bool.Parse((string)Data.GetSaveDataForKey(id+"locked"));
		}
		if(Data.IsDataForKey(id+"useCount")){
			useCount = int.Parse((string)Data.GetSaveDataForKey(id+"useCount"));
		}
		
		
		
		//can be damaged if overloaded, so need to check
		if(this.currCharges <= 0 && !this.locked){
			// The damaged flag is never saved, so it is rebuilt here: an unlocked hat with 0
			// charges comes back damaged.
			SetDamaged(true);
		}
		
	}
	
	/// <summary>
	/// useCount is not written here; IncrementUseCount saves it under its own key.
	/// </summary>
	public void Save(){
		Data.AddSaveData(id+"currCharges",currCharges.ToString());
		Data.AddSaveData(id+"locked",locked.ToString());
		Data.Save();
					
	}
	
	public int GetCost(){
		return cost;
	}
	
	public int GetRepairCost(){
		return repairCost;
	}
	
	public void ConsumeCharge(){
		// The count has no floor, so a call at 0 leaves -1, which still counts as damaged.
		currCharges--;
		if(currCharges <= 0){
			SetDamaged(true);
		}
		
		Save();
	}
	
	public void Repair(){
		//reset charges
		currCharges = maxCharges;
		SetDamaged(false);
		
		Save();
	}
	
	public void SetChargesRemaining(int amount){
		currCharges = amount;
		
		Save();
	}
	
	public int GetMaxCharges(){
		return maxCharges;
	}
	
	public int GetChargesRemaining(){
		return currCharges;
	}
	
	private void SetDamaged(bool value){
		damaged = value;
	}
	
	/// <summary>
	/// With maxCharges 3 the hat ends unlocked with 3 charges, and the store is saved twice, once
	/// here and once in SetChargesRemaining.
	/// </summary>
	public void Unlock(){
		locked = false;
		Save();
		
		SetChargesRemaining(maxCharges);
	}
	
	public bool GetLocked(){
		return locked;
	}
	
	
	
	public string GetName(){
		return name;
	}
	
	public string GetDescription(){
		return description;
	}
	
	public void IncrementUseCount(){
		useCount++;
		Data.AddSaveData(id+"useCount",useCount.ToString());
		Data.Save();
	}
	
	public int GetUseCount(){
		return useCount;
	}
	
	
	
	
}
