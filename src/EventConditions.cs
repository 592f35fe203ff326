/*
 * Checks a list of conditions against an Animator's parameters and passes only if every usable
 * entry holds. Each entry names a parameter, picks whether to read it as an int, a float or a
 * bool, and gives a comparison mode plus the value to compare with. Test stops at the first
 * failing entry.
 */
using UnityEngine;
using System.Collections.Generic;

public enum EventConditionParamTypes
{
	Unknown,
	Float,
	Int,
	Boolean
};

public enum EventConditionModes
{
	GreaterThan,
	LessThan,
	Equal,
	NotEqual,
	GreaterEqualThan,
	LessEqualThan
};

[System.Serializable] 
public class EventConditionEntry
{
	public string conditionParam;
	public EventConditionParamTypes conditionParamType;
	public EventConditionModes conditionMode;
	public float floatValue;
	public int intValue;
	public bool boolValue;
};

[System.Serializable] 
public class EventCondition
{
	public List<EventConditionEntry> conditions = new List<EventConditionEntry>();
	
	/// <summary>
	/// An empty list passes. Otherwise each entry is checked in order. For example, an Int entry
	/// using GreaterThan with intValue 3 fails when the animator value is 3, because 3 &lt;= 3.
	/// </summary>
	public bool Test(Animator animator)
	{
		if(conditions.Count == 0){
			return true;
		}else{
			foreach(EventConditionEntry entry in conditions){
				// An entry with a null or empty parameter name is skipped, so a list made only of
				// such entries also passes.
				if(string.IsNullOrEmpty(entry.conditionParam)){
					continue;
				}else{
					// An entry of type Unknown matches no case and is treated as passing.
					switch(entry.conditionParamType){
					case EventConditionParamTypes.Int:
					{
						int animatorValue = animator.GetInteger(entry.conditionParam);
						switch(entry.conditionMode){
						case EventConditionModes.Equal:
							// Each Int check is written as the opposite of its mode and returns
							// false when that opposite is true.
							if(animatorValue != entry.intValue) return false;
							break;
						case EventConditionModes.NotEqual:
							if(animatorValue == entry.intValue) return false;
							break;
						case EventConditionModes.GreaterThan:
							if(animatorValue <= entry.intValue) return false;
							break;
						case EventConditionModes.LessThan:
							if(animatorValue >= entry.intValue) return false;
							break;
						case EventConditionModes.GreaterEqualThan:
							if(animatorValue < entry.intValue) return false;
							break;
						case EventConditionModes.LessEqualThan:
							if(animatorValue > entry.intValue) return false;
							break;
						}
					}
					break;
					case EventConditionParamTypes.Float:
					{
						float animatorValue = animator.GetFloat(entry.conditionParam);
						switch(entry.conditionMode){
						case EventConditionModes.GreaterThan:
							if(animatorValue <= entry.floatValue) return false;
							break;
						case EventConditionModes.LessThan:
							if(animatorValue >= entry.floatValue) return false;
							break;
						}
					}
					break;
					case EventConditionParamTypes.Boolean:
					{
						bool animatorValue = animator.GetBool(entry.conditionParam);
						// A Boolean entry ignores conditionMode and only checks for equality with
						// boolValue.
						if(animatorValue != entry.boolValue) return false;
					}
					break;
					}
				}
			}
		}
		return true;
	}
}
