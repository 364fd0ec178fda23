/*
 * Scales one chosen start property of a ParticleSystem from a remembered base value.
 * SetOriginalValue stores the property, and each ChangeValue then writes base × dist × Influence.
 * Example: startSize 2, dist 0.3 and Influence 5 give 2 × 1.5 = 3.
 */
using UnityEngine;
[System.Serializable]
public class ParticleParameter {
	[Range(0,10)]
	public float Influence=5;
	public Parameter Atribute;
	public enum Parameter {Velocity,Lifetime,Emission,StartSize,StartRotation};
	protected float originalValue;
	
	/// <summary>
	/// Must run before ChangeValue; until then originalValue is 0 and every result is 0.
	/// </summary>
	public void SetOriginalValue(ParticleSystem pr){
		switch(Atribute){
		case Parameter.Velocity:
			originalValue = pr.startSpeed;break;
			case Parameter.Lifetime:
			originalValue = pr.startLifetime;break;
			case Parameter.Emission:
			originalValue = pr.emissionRate;break;
			case Parameter.StartSize:
			originalValue = pr.startSize;break;
			case Parameter.StartRotation:
			originalValue = pr.startRotation;break;
		}
	}
	
	public void ChangeValue(ParticleSystem pr,float dist){
		// A dist of 0 zeroes the property.
		float val = dist*Influence;
		switch(Atribute){
		case Parameter.Velocity:
			pr.startSpeed=originalValue*val;break;
			case Parameter.Lifetime:
			pr.startLifetime=originalValue*val;break;
			case Parameter.Emission:
			pr.emissionRate=originalValue*val;break;
			case Parameter.StartSize:
			pr.startSize=originalValue*val;break;
			case Parameter.StartRotation:
			pr.startRotation=originalValue*val;break;
		}		
	}
}
