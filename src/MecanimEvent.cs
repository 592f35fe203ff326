/// <summary>
/// An animation event: the function sent at a normalized time of a state, with its int
/// parameter, when the condition holds for the Animator's parameters.
/// </summary>
[System.Serializable]
public class MecanimEvent
{
	public string functionName;					// Function the event calls
	public int intParam;						// Parameter passed to the function
	public float normalizedTime;				// Time in the state, 0 to 1
	public EventCondition condition;			// When the event fires

	//Default constructor
	public MecanimEvent()
	{
		this.condition = new EventCondition();
	}

	// Copy constructor: the condition and its entries are copied, not shared
	public MecanimEvent(MecanimEvent other)
	{
		this.functionName = other.functionName;
		this.intParam = other.intParam;
		this.normalizedTime = other.normalizedTime;
		this.condition = new EventCondition();
		if(other.condition != null && other.condition.conditions != null){
			foreach(EventConditionEntry entry in other.condition.conditions){
				if(entry == null){
					this.condition.conditions.Add(null);
					continue;
				}
				EventConditionEntry copy = new EventConditionEntry();
				copy.conditionParam = entry.conditionParam;
				copy.conditionParamType = entry.conditionParamType;
				copy.conditionMode = entry.conditionMode;
				copy.floatValue = entry.floatValue;
				copy.intValue = entry.intValue;
				copy.boolValue = entry.boolValue;
				this.condition.conditions.Add(copy);
			}
		}
	}
};
