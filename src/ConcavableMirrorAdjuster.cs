/*
 * Couples this renderer to the mirror on the referenced renderer: each LateUpdate copies that
 * MirrorReflection's last projection matrix into this renderer's first shared material as
 * _ProjMatrix, moves the mirror's object to hiddenLayer and applies myFishEyeValue to both
 * fish-eye axes. Disabling puts the mirror back on shownLayer with a 0.05 fish-eye.
 */
using UnityEngine;

/// <summary>
/// Automatic projection script for any posible reflextion render needed on scripting acetate reflections
/// </summary>
public class ConcavableMirrorAdjuster : MonoBehaviour
{
	public Renderer original;
	private MirrorReflection mr;
	private float defaultValue = 0.05f;
	
	public float myFishEyeValue = 1f;
	public string hiddenLayer = "Details3";
	public string shownLayer = "Water";
	
	void Start()
	{
		if (original == null)
		{
			// Setting enabled here runs OnDisable, which does nothing because mr is still null.
			enabled = false;
			Debug.LogError("Inject Mirror base on the concave. Disableling self");
			return;
		}
		
		mr = original.GetComponent<MirrorReflection>();
		
		if (mr == null)
		{
			enabled = false;
			Debug.LogError("Inject as a base something with mirror reflection. Disableling self");
			return;
		}
	}
	
	void LateUpdate()
	{
		renderer.sharedMaterials[0].SetMatrix("_ProjMatrix",original.gameObject.GetComponent<MirrorReflection>().GetLastProj());
		
		mr.gameObject.layer = LayerMask.NameToLayer(hiddenLayer);
		mr.fishEyeX = myFishEyeValue;
		mr.fishEyeY = myFishEyeValue;
	}
	
	void OnDisable()
	{
		if (mr != null)
		{
			mr.gameObject.layer = LayerMask.NameToLayer(shownLayer);
			mr.fishEyeX = defaultValue;
			mr.fishEyeY = defaultValue;
		}
	}
}
