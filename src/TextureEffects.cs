/*
 * On a repeating timer, runs every TextureParameter in functions on a copy of target's material
 * and assigns the copy back to target's renderer, so the changes go to that copy.
 */
using UnityEngine;

public class TextureEffects : MonoBehaviour {
    public TextureParameter[] functions;
    public GameObject target;
    protected Material appliedMaterial;
    public bool isFramed;
    public float FramesPerSecond;
    // Use this for initialization
    [ContextMenu("Reload")]
    private void Reload()
    {
        Start();
    }
    void Start()
    {
        appliedMaterial = CopyMaterial(target.renderer.material);
        animate();
    }
    protected void animate()
    {
        if (isFramed)
        {
            // With isFramed the step is 0.99 / FramesPerSecond, so 25 fps gives about 0.0396 s;
            // otherwise it is 0.03 s.
            InvokeRepeating("TextureAnimation", 0f, .99f/FramesPerSecond);
        }
        else
        {
            InvokeRepeating("TextureAnimation", 0f, .03f);
        }
    }
    protected void TextureAnimation()
    {
        foreach (TextureParameter TP in functions)
        {
            TP.Execute(appliedMaterial);
            target.renderer.material = appliedMaterial;
        }

        
    }
    protected Material CopyMaterial(Material original)
    {
        return new Material(original);
    }
    
}
