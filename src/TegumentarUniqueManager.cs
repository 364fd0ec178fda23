/*
 * Runs a step-based lesson around two alternative objects, pele and detailPele, plus the named
 * outline objects in highlightsPele. Each step first switches every highlight off. It then selects
 * pele for Step1 or detailPele for any other ID, hides the other, and re-enables highlights by
 * matching GameObject names. ObjectWasSelected keeps the same either-or visibility when the user
 * picks an object.
 */
using UnityEngine;

public class TegumentarUniqueManager : UniqueLessonManager
{
    public SelectableObject detailPele;
    public SelectableObject pele;
    public GameObject[] highlightsPele;

    protected override void Initialize()
    {
    }

    public override void StepWasSelected( string stepID )
    {
        Debug.Log( stepID );

	    foreach( var highlight in this.highlightsPele )
	    {
            highlight.SetActive(false);
		}

        if ( stepID == "Step1" )
        {
            this.selectManager.Select( this.pele );
            this.detailPele.gameObject.SetActive( false );
        }
        else
        {
            this.selectManager.Select( this.detailPele );
            this.pele.gameObject.SetActive( false );

            // Step3 shows three highlights and recolours Pelos, and Step9 reuses that colour.
            if( stepID == "Step3" )
            {
                foreach( var highlight in this.highlightsPele )
                {
                    highlight.SetActive( highlight.name == "Sebaceas" || highlight.name == "Pelos" || highlight.name == "Sudoripara" );

                    if( highlight.name == "Pelos" )
                    {
                        highlight.renderer.material.SetColor("_OutlineColor", new Color(1, 0, 1));
                    }
                }
            }
        }

        if ( stepID == "Step2" )
        {
	        foreach( var highlight in this.highlightsPele )
	        {
                highlight.SetActive( highlight.name == "Epiderme" || highlight.name == "Derme" || highlight.name == "Hipoderme" );
	        }
        }

		if( stepID == "Step4" )
		{
			foreach (var highlight in this.highlightsPele)
			{
				highlight.SetActive(highlight.name == "Epiderme");
			}
		}

		if( stepID == "Step5" )
		{
			foreach (var highlight in this.highlightsPele)
			{
				highlight.SetActive(highlight.name == "Derme");
			}
		}

		if( stepID == "Step6" )
		{
			foreach (var highlight in this.highlightsPele)
			{
				highlight.SetActive(highlight.name == "Hipoderme");
			}
		}

		if( stepID == "Step7" )
		{
			foreach (var highlight in this.highlightsPele)
			{
				highlight.SetActive(highlight.name == "Sudoripara");
			}

			// GameObject.Find returns only active objects, so an active SudoriparaCenter carrying
			// a SelectableObject must exist for this step.
			this.cameraHover.LookAtSelectableObject( GameObject.Find("SudoriparaCenter").GetComponent<SelectableObject>() );
		}

		if( stepID == "Step8" )
		{
			foreach (var highlight in this.highlightsPele)
			{
				highlight.SetActive(highlight.name == "Sebaceas");
			}
		}

        if( stepID == "Step9" )
        {
            foreach( var highlight in this.highlightsPele )
            {
				// Every highlight was switched off at the top, so activeInHierarchy is false here.
				// Pelos therefore ends up on and every other name stays off.
				highlight.SetActive(highlight.name == "Pelos" && !highlight.activeInHierarchy);

                if( highlight.name == "Pelos" )
                {
                    highlight.renderer.material.SetColor("_OutlineColor", new Color(1, 0, 1));
                }
            }
        }
    }

    public override void ObjectWasSelected(SelectableObject obj)
    {
		// Annotation objects change nothing. Choosing pele hides detailPele, and choosing anything
		// else hides pele.
		if( obj == null || obj.gameObject.name.Contains("Annotation") )
			return;

       if(obj == this.pele)
       {
            this.detailPele.gameObject.SetActive( false );
       }
       else
       {
            this.pele.gameObject.SetActive( false );
       }
    }
}
