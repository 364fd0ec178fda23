using System;

/// <summary>
/// marks the activation and disactiavation of  a renderer in the map
/// </summary>
[Serializable]
public class RendererMark : TweenMark
	{
		/// <summary>
		///  true or false
		/// </summary>
		public bool rendererActive;
	}
