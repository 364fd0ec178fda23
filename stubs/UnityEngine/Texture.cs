// Stand-in for the engine (UnityEngine): textures. Texture2D keeps its pixels (bottom row first, as
// in the engine), encodes them to a real PNG and decodes PNG files into them; RenderTexture is a
// holder. Nothing is drawn, so reading pixels from the screen gives the clear colour.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get { return 0; } }
		public virtual int height { get { return 0; } }
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }

		internal Texture() { filterMode = FilterMode.Bilinear; }
	}

	public class Texture2D : Texture
	{
		int w, h;
		Color32[] pixels;
		TextureFormat format;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.format = format;
			SetSize(width, height);
		}

		public override int width { get { return w; } }
		public override int height { get { return h; } }
		bool HasAlpha { get { return format != TextureFormat.RGB24; } }

		void SetSize(int width, int height)
		{
			w = Math.Max(0, width);
			h = Math.Max(0, height);
			pixels = new Color32[w * h];
			if (!HasAlpha) for (int i = 0; i < pixels.Length; i++) pixels[i].a = 255;
		}

		Color32 Stored(Color32 c)
		{
			if (!HasAlpha) c.a = 255;
			return c;
		}

		/// <summary>Rows bottom first, width*height of them.</summary>
		public void SetPixels(Color[] colors)
		{
			if (colors == null) throw new ArgumentNullException("colors");
			if (colors.Length < pixels.Length) throw new ArgumentException("Array size must be at least width*height");
			for (int i = 0; i < pixels.Length; i++) pixels[i] = Stored(colors[i]);
		}

		/// <summary>
		/// Empty in this stub, so pixels set through SetPixels, ReadPixels or LoadImage count at
		/// once; in Unity, Apply uploads the changed pixels to the GPU, and the texture is drawn
		/// from that upload.
		/// </summary>
		public void Apply() { }

		/// <summary>
		/// Copies the source rectangle of the screen (or of RenderTexture.active) to (destX, destY).
		/// Nothing is drawn there, so the copied pixels are its clear colour (EngineHost.ClearColour).
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			// In Unity, ReadPixels copies what was actually rendered to the screen or to the
			// active RenderTexture; here every pixel of the target rectangle gets the one clear
			// colour.
			Color32 clear = Stored(EngineHost.ClearColour(RenderTexture.active));
			int rw = (int)source.width, rh = (int)source.height;
			for (int y = Math.Max(0, destY); y < Math.Min(h, destY + rh); y++)
				for (int x = Math.Max(0, destX); x < Math.Min(w, destX + rw); x++)
					pixels[y * w + x] = clear;
		}

		/// <summary>An 8-bit RGBA PNG of the pixels (top row first, as PNG stores them).</summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[1 + w * 4];
				for (int y = h - 1; y >= 0; y--)
				{
					row[0] = 0;
					for (int x = 0; x < w; x++)
					{
						Color32 c = pixels[y * w + x];
						int o = 1 + x * 4;
						row[o] = c.r; row[o + 1] = c.g; row[o + 2] = c.b; row[o + 3] = c.a;
					}
					z.Write(row, 0, row.Length);
				}
			}
			MemoryStream png = new MemoryStream();
			png.Write(Png.Signature, 0, Png.Signature.Length);
			byte[] header = new byte[13];
			Png.WriteInt(header, 0, w);
			Png.WriteInt(header, 4, h);
			header[8] = 8;
			header[9] = 6;
			Png.WriteChunk(png, "IHDR", header);
			Png.WriteChunk(png, "IDAT", raw.ToArray());
			Png.WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		/// <summary>
		/// Decodes a PNG (8 bits a channel, not interlaced; grey, RGB, palette, grey+alpha, RGBA) and
		/// resizes the texture to it. Other data returns false and leaves the texture as it was.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			int iw, ih;
			// Only PNG data is read here, so JPG data returns false; Unity's LoadImage also
			// decodes JPG.
			Color32[] decoded = Png.Decode(data, out iw, out ih);
			if (decoded == null) return false;
			format = TextureFormat.ARGB32;
			w = iw;
			h = ih;
			pixels = decoded;
			return true;
		}

		internal override Object CloneAsset()
		{
			Texture2D copy = (Texture2D)base.CloneAsset();
			copy.pixels = (Color32[])pixels.Clone();
			return copy;
		}
	}

	public class RenderTexture : Texture
	{
		int w, h;

		/// <summary>
		/// The depth argument is ignored and no GPU target is made; in Unity it sets the bits of
		/// the depth buffer.
		/// </summary>
		public RenderTexture(int width, int height, int depth)
		{
			w = width;
			h = height;
		}

		public override int width { get { return w; } }
		public override int height { get { return h; } }

		/// <summary>Where ReadPixels reads from; null is the screen.</summary>
		public static RenderTexture active { get; set; }
	}

	public static partial class EngineHost
	{
		/// <summary>The camera module may give the background colour of the camera that renders to the target (null: the screen).</summary>
		static partial void CameraClearColour(RenderTexture target, ref Color colour);

		/// <summary>What a render target holds when nothing is drawn: its camera's clear colour, black without one.</summary>
		internal static Color ClearColour(RenderTexture target)
		{
			Color colour = Color.black;
			CameraClearColour(target, ref colour);
			return colour;
		}
	}

	/// <summary>The PNG file format: chunks with CRC-32, zlib-compressed filtered scanlines.</summary>
	static class Png
	{
		internal static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

		static readonly uint[] crcTable = MakeCrcTable();

		static uint[] MakeCrcTable()
		{
			uint[] t = new uint[256];
			for (uint n = 0; n < 256; n++)
			{
				uint c = n;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
				t[n] = c;
			}
			return t;
		}

		static uint Crc(byte[] data, int offset, int count)
		{
			uint c = 0xFFFFFFFFu;
			for (int i = offset; i < offset + count; i++) c = crcTable[(c ^ data[i]) & 0xFF] ^ (c >> 8);
			return c ^ 0xFFFFFFFFu;
		}

		internal static void WriteInt(byte[] b, int offset, int v)
		{
			b[offset] = (byte)(v >> 24); b[offset + 1] = (byte)(v >> 16); b[offset + 2] = (byte)(v >> 8); b[offset + 3] = (byte)v;
		}

		static int ReadInt(byte[] b, int offset)
		{
			return (b[offset] << 24) | (b[offset + 1] << 16) | (b[offset + 2] << 8) | b[offset + 3];
		}

		internal static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] chunk = new byte[8 + data.Length + 4];
			WriteInt(chunk, 0, data.Length);
			for (int i = 0; i < 4; i++) chunk[4 + i] = (byte)type[i];
			Buffer.BlockCopy(data, 0, chunk, 8, data.Length);
			WriteInt(chunk, 8 + data.Length, (int)Crc(chunk, 4, 4 + data.Length));
			s.Write(chunk, 0, chunk.Length);
		}

		/// <summary>The pixels bottom row first, or null for data this decoder doesn't take.</summary>
		internal static Color32[] Decode(byte[] data, out int width, out int height)
		{
			width = height = 0;
			if (data == null || data.Length < Signature.Length + 12) return null;
			for (int i = 0; i < Signature.Length; i++) if (data[i] != Signature[i]) return null;

			int colourType = -1;
			byte[] palette = null, transparency = null;
			MemoryStream idat = new MemoryStream();
			bool ended = false;
			int pos = Signature.Length;
			while (pos + 12 <= data.Length && !ended)
			{
				int length = ReadInt(data, pos);
				if (length < 0 || pos + 12 + length > data.Length) return null;
				string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
				if ((uint)ReadInt(data, pos + 8 + length) != Crc(data, pos + 4, 4 + length)) return null;
				int body = pos + 8;
				switch (type)
				{
					case "IHDR":
						if (length != 13) return null;
						width = ReadInt(data, body);
						height = ReadInt(data, body + 4);
						int depth = data[body + 8];
						colourType = data[body + 9];
						if (depth != 8 || data[body + 10] != 0 || data[body + 11] != 0 || data[body + 12] != 0) return null;
						if (colourType != 0 && colourType != 2 && colourType != 3 && colourType != 4 && colourType != 6) return null;
						if (width <= 0 || height <= 0 || (long)width * height > 1 << 28) return null;
						break;
					case "PLTE":
						palette = new byte[length];
						Buffer.BlockCopy(data, body, palette, 0, length);
						break;
					case "tRNS":
						transparency = new byte[length];
						Buffer.BlockCopy(data, body, transparency, 0, length);
						break;
					case "IDAT":
						idat.Write(data, body, length);
						break;
					case "IEND":
						ended = true;
						break;
				}
				pos += 12 + length;
			}
			if (colourType < 0 || !ended || (colourType == 3 && palette == null)) return null;

			int channels = colourType == 0 ? 1 : colourType == 2 ? 3 : colourType == 3 ? 1 : colourType == 4 ? 2 : 4;
			int stride = width * channels;
			byte[] raw = new byte[(long)height * (stride + 1)];
			try
			{
				idat.Position = 0;
				using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress))
				{
					int read = 0, n;
					while (read < raw.Length && (n = z.Read(raw, read, raw.Length - read)) > 0) read += n;
					if (read < raw.Length) return null;
				}
			}
			catch (InvalidDataException) { return null; }

			byte[] prev = new byte[stride], cur = new byte[stride];
			Color32[] pixels = new Color32[width * height];
			for (int y = 0; y < height; y++)
			{
				int rowStart = y * (stride + 1);
				int filter = raw[rowStart];
				if (filter > 4) return null;
				for (int i = 0; i < stride; i++)
				{
					int x = raw[rowStart + 1 + i];
					int a = i >= channels ? cur[i - channels] : 0;
					int b = prev[i];
					int c = i >= channels ? prev[i - channels] : 0;
					switch (filter)
					{
						case 1: x += a; break;
						case 2: x += b; break;
						case 3: x += (a + b) >> 1; break;
						case 4: x += Paeth(a, b, c); break;
					}
					cur[i] = (byte)x;
				}
				int outRow = (height - 1 - y) * width;
				for (int px = 0; px < width; px++)
					pixels[outRow + px] = Pixel(cur, px * channels, colourType, palette, transparency);
				byte[] t = prev; prev = cur; cur = t;
			}
			return pixels;
		}

		static int Paeth(int a, int b, int c)
		{
			int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
			return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
		}

		static Color32 Pixel(byte[] row, int o, int colourType, byte[] palette, byte[] trns)
		{
			switch (colourType)
			{
				case 0:
				{
					byte g = row[o];
					byte alpha = trns != null && trns.Length >= 2 && trns[1] == g && trns[0] == 0 ? (byte)0 : (byte)255;
					return new Color32(g, g, g, alpha);
				}
				case 2:
				{
					byte r = row[o], g = row[o + 1], b = row[o + 2];
					bool key = trns != null && trns.Length >= 6 && trns[0] == 0 && trns[1] == r && trns[2] == 0 && trns[3] == g && trns[4] == 0 && trns[5] == b;
					return new Color32(r, g, b, key ? (byte)0 : (byte)255);
				}
				case 3:
				{
					int i = row[o];
					if (i * 3 + 2 >= palette.Length) return new Color32(0, 0, 0, 255);
					byte alpha = trns != null && i < trns.Length ? trns[i] : (byte)255;
					return new Color32(palette[i * 3], palette[i * 3 + 1], palette[i * 3 + 2], alpha);
				}
				case 4:
					return new Color32(row[o], row[o], row[o], row[o + 1]);
				default:
					return new Color32(row[o], row[o + 1], row[o + 2], row[o + 3]);
			}
		}
	}
}
