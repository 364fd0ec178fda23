/*
 * Each frame passes this object's renderer material to every TexturePanner that has animate set
 * and a nonzero horizontal or vertical value.
 */
using UnityEngine;

public class TexturePannerAnimator : MonoBehaviour {
    public TexturePanner[] textures;
    
	// Update is called once per frame
	void Update () {
        if (textures.Length > 0)
        {
            foreach (TexturePanner aTexture in textures)
            {
                if (aTexture.animate)
                {
                    if (aTexture.horizontal != 0 || aTexture.vertical != 0)
                    {
                        // Fetched only when a panner will actually run.
                        Material material = gameObject.GetComponent<Renderer>().material;
                        aTexture.AnimateMaterial(material);
                    }
                }
            }
        }
	}
}
