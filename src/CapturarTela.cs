/*
 * Saves a numbered screenshot each time the configured key is released, upscaled by escala.
 */
using UnityEngine;
using UnityEngine.UI;

public class CapturarTela : MonoBehaviour {
	public KeyCode botaoAlvo = KeyCode.P;
	public string nomeArquivo = "TelaCapturada_";
	public int escala = 1;

	/// <summary>
	/// Static, so every instance shares one counter: TelaCapturada_0.jpg, then TelaCapturada_1.jpg.
	/// </summary>
	static int contador = 0;
	void Update () {
		if(Input.GetKeyUp(botaoAlvo)) {
			Application.CaptureScreenshot (nomeArquivo + (contador++) + ".jpg", escala);
		}
	}
}
