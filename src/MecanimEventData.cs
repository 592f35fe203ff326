using UnityEngine;

[System.Serializable] 
public class MecanimEventDataEntry
{
	public Object animatorController;			// Animator Controller
	public int layer;							// Animator layer index
	public int stateNameHash;					// Hashed animation state name
	public MecanimEvent[] events;				// Events
	
	//Default constructor
	public MecanimEventDataEntry()
	{
		// Starts with an empty array so callers can read events.Length without a null check.
		this.events = new MecanimEvent[0];
	}
	
	// Copy constructor
	public MecanimEventDataEntry(MecanimEventDataEntry other)
	{
		this.animatorController = other.animatorController;
		this.layer = other.layer;
		this.stateNameHash = other.stateNameHash;
		if(other.events == null){
			this.events = new MecanimEvent[0];
		}else{
			this.events = new MecanimEvent[other.events.Length];
			for(int i=0; i<this.events.Length; ++i){
				this.events[i] = new MecanimEvent(other.events[i]);
			}
		}
	}
};

public class MecanimEventData : MonoBehaviour
{
	public MecanimEventDataEntry[] data;	// Event data array
	public Object lastEdit;	// Last edited Object
}
