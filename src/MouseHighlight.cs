/*
 * Plays a ColorFade while the mouse hovers over this object's collider, unless highlighting is
 * off. The component removes itself when no ColorFade is found.
 */
using UnityEngine;

public class MouseHighlight : MonoBehaviour {
	public bool enabledHighlight = true;
	public ColorFade toFade;
	private float disabledTime;
	
	// Use this for initialization
	void Start () {
		if(toFade == null)
		{
			toFade = GetComponent<ColorFade>();
		}
		if(toFade == null)
		{
			Destroy(this);
		}
	}
	void Update()
	{
		if(disabledTime > 0)
		{
			disabledTime-=Time.deltaTime;
			if(disabledTime <=0)
			{
				EnableHighlight();
			}
		}
	}

	void OnMouseOver()
	{
		if(enabledHighlight)
		{
			toFade.Play();
		}
	}

	public void EnableHighlight()
	{
		enabledHighlight = true;
	}
	public void DisableHighlight()
	{
		enabledHighlight = false;
	}
	/// <summary>
	/// Update counts n seconds down and then re-enables the highlight. An n of zero or less leaves
	/// it off until EnableHighlight is called.
	/// </summary>
	public void DisableFor(float n)
	{
		disabledTime = n;
		DisableHighlight();
	}
}
