/*
 * An objective whose completion is saved under id+"IsComplete" as the string "True" or "False".
 * Evaluate asks EvaluateDelegate for a result unless the objective is already complete or a head
 * start is running. On the first true result it saves the flag and raises ObjectiveComplete. Once
 * complete it stays complete until ResetObjectiveToIncomplete writes "False" back.
 */
using UnityEngine;

public class Objective {

	
	public event ObjectiveEvent ObjectiveComplete;
	public ObjectiveEvaluationDelegate EvaluateDelegate;
	public ObjectiveStatusDelegate StatusDelegate;
	
	private string objectiveID;
	private string description;
	private string isCompleteString;
	private bool isComplete;
	
	private ObjectiveWatchCategory category;
	
	public Objective(string id, string description, ObjectiveWatchCategory category){
		this.description = description;
		this.category = category;
		this.objectiveID = id;
		
		this.isComplete = false;
		this.isCompleteString = "False";
		
		if(!Data.IsDataLoaded()){
			Data.Load();
		}
		
		if(Data.IsDataForKey(this.objectiveID+"IsComplete")){
			isCompleteString = (string)Data.GetSaveDataForKey(this.objectiveID+"IsComplete");
			// Only the exact string "True" counts as complete; any other saved value reads as
			// incomplete.
			isComplete = (isCompleteString == "True");
		}
	}//ctor
	
	public string GetDescription(){
		return this.description;
	}
	
	public string GetStatus(){
		
		if(this.isComplete){
			return "100%";
		}
		
		if(this.StatusDelegate != null){
			return StatusDelegate();
		}
		
		return "NI";
	}
	
	public bool IsComplete(){
		return this.isComplete;
	}
	
	public bool Evaluate(){
		
		// An early return means the save and the event below happen only once per completion.
		if(this.isComplete){
			return this.isComplete;
		}
		
		//if headstart is active, don't check completion of objectives
		if(PlayerMovement.headStarting){
			return isComplete;
		}
		
		// With no delegate the objective can never complete through Evaluate.
		if (EvaluateDelegate != null){
			this.isComplete = EvaluateDelegate();
		}
		
		if (this.isComplete){
			if(!Data.IsDataLoaded()){
			Data.Load();
			}
							
			this.isCompleteString = "True";
			Data.AddSaveData(this.objectiveID+"IsComplete",this.isCompleteString);
			
			Data.Save();
			
			if(this.ObjectiveComplete != null){
				this.ObjectiveComplete();
			}
		}
			
		return this.isComplete;
	}//Evaluate
	
	public ObjectiveWatchCategory GetCategory(){
		return category;
	}
	
	/// <summary>
	/// This also clears the early-return guard, so a later Evaluate can complete the objective and
	/// raise the event again.
	/// </summary>
	public void ResetObjectiveToIncomplete(){
			
			this.isComplete = false;
			this.isCompleteString = "False";
			
			if(!Data.IsDataLoaded()){
			Data.Load();
			}
			
			Data.AddSaveData(this.objectiveID+"IsComplete",this.isCompleteString);
			Data.Save();
	}
	
}
