/*
 * Shifts the texture offset named by TextureCode by horizontal and vertical on each
 * AnimateMaterial call.
 */
using UnityEngine;
[System.Serializable]
public class TexturePanner {

	public float horizontal;
	public float vertical;
	public bool animate;
	public string TextureCode="_Name";
	
	public void AnimateMaterial(Material m){
		Vector2 tex = m.GetTextureOffset(TextureCode);
		
		float x = tex.x+horizontal;		
		// Only values above 1 wrap: 0.95 + 0.1 = 1.05 becomes 0.05; negative values stay as they
		// are.
		if(x>1){
			x%=1;
		}
		float y = tex.y+vertical;		
		if(y>1){
			y%=1;
		}
		
		m.SetTextureOffset(TextureCode,new Vector2(x,y));
	}
}
