/*
 * At start, gives a copy of the renderer's material the same-named texture from Resources
 * Style/activeStyle; default shaderCode sets _MainTex.
 */
using UnityEngine;

public class TextureByStyle : MonoBehaviour {
    public Texture sample;
    public string shaderCode="MainTex";
    protected string sampleName;

	// Use this for initialization
	void Start () {
        sampleName = sample.name;
        Material temp = new Material(renderer.material);
        temp.SetTexture("_" + shaderCode, Resources.Load("Style/" + StyleManager.activeStyle + "/" + sampleName) as Texture);
        renderer.material = temp;

	}

}
