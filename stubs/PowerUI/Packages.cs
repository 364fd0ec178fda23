// Stand-in for PowerUI: the loaded-content types that PowerUI's callbacks and src/PowerUI name.
// Images are read at once: cache://name from ImageCache, resources://path from Resources, else a
// file path.
using System.IO;
using UnityEngine;

namespace PowerUI
{
	public class ImagePackage
	{
		public string Url;
		/// <summary>Anything the caller wants back in its callback.</summary>
		public object ExtraData;
		public Texture2D Image;

		public ImagePackage(string src, string relativeTo)
		{
			Url = string.IsNullOrEmpty(relativeTo) || src.Contains("://") || Path.IsPathRooted(src) ? src : Path.Combine(relativeTo, src);
		}

		public bool Ok { get { return Image != null; } }

		/// <summary>Loads the image and calls back, whether or not it was found.</summary>
		public void Get(OnImageReady onReady)
		{
			if (Url.StartsWith("cache://")) Image = ImageCache.Get(Url.Substring("cache://".Length));
			else if (Url.StartsWith("resources://"))
			{
				string path = Url.Substring("resources://".Length);
				string extension = Path.GetExtension(path);
				if (extension.Length > 0) path = path.Substring(0, path.Length - extension.Length);
				Image = Resources.Load(path, typeof(Texture2D)) as Texture2D;
			}
			else if (File.Exists(Url))
			{
				Texture2D texture = new Texture2D(2, 2);
				if (texture.LoadImage(File.ReadAllBytes(Url))) Image = texture;
			}
			if (onReady != null) onReady(this);
		}
	}

	/// <summary>A character shown as an image, which a CharacterProvider finds.</summary>
	public class DynamicCharacter
	{
		public int Charcode;
		public ImagePackage Image;

		public DynamicCharacter(int charcode) { Charcode = charcode; }

		public void Found(ImagePackage package) { Image = package; }
	}

	/// <summary>Loaded text; named by the OnTextReady callback type only.</summary>
	public class TextPackage { }

	/// <summary>A running single-page app; named by the OnSPAProgress callback type only.</summary>
	public class SPAInstance { }

	/// <summary>An error report; named by the ErrorHandler callback type only.</summary>
	public class ErrorInfo { }

	/// <summary>A style animation; named by the AnimationCompleted callback type only.</summary>
	public class UIAnimation { }
}
