// Stand-in for Unity's Texture2D: RGBA pixels in memory (row 0 at the bottom, as in Unity), PNG/JPG bytes through StbImageWriteSharp.
using System;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
	public sealed class Texture2D : Texture
	{
		byte[] rgba;   // 4 bytes per pixel, made when first needed (a fresh texture is blank: transparent black)

		public TextureFormat format { get; private set; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = Math.Max(1, width);
			this.height = Math.Max(1, height);
			this.format = format;
		}

		byte[] Pixels
		{
			get
			{
				int size = width * height * 4;
				if (rgba == null || rgba.Length != size)
					rgba = new byte[size];
				return rgba;
			}
		}

		public Color GetPixel(int x, int y)
		{
			x = Clamp(x, width);
			y = Clamp(y, height);
			byte[] p = Pixels;
			int i = (y * width + x) * 4;
			return new Color(p[i] / 255f, p[i + 1] / 255f, p[i + 2] / 255f, p[i + 3] / 255f);
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= width || y >= height)
				return;
			Store(Pixels, y * width + x, color.r, color.g, color.b, color.a);
		}

		public void SetPixels32(Color32[] colors)
		{
			byte[] p = Pixels;
			int n = Math.Min(colors.Length, width * height);
			for (int i = 0; i < n; i++)
			{
				p[i * 4] = colors[i].r;
				p[i * 4 + 1] = colors[i].g;
				p[i * 4 + 2] = colors[i].b;
				p[i * 4 + 3] = colors[i].a;
			}
		}

		// Copies a rectangle of the screen (or RenderTexture.active) into the texture; nothing is drawn here, so it reads opaque black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			byte[] p = Pixels;
			int w = (int)source.width, h = (int)source.height;
			for (int y = Math.Max(0, destY); y < Math.Min(height, destY + h); y++)
				for (int x = Math.Max(0, destX); x < Math.Min(width, destX + w); x++)
					Store(p, y * width + x, 0f, 0f, 0f, 1f);
		}

		// Pixels are used as soon as they are set; Apply uploads nothing.
		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			using (var stream = new MemoryStream())
			{
				new ImageWriter().WritePng(TopDown(), width, height, ColorComponents.RedGreenBlueAlpha, stream);
				return stream.ToArray();
			}
		}

		public byte[] EncodeToJPG() { return EncodeToJPG(75); }

		public byte[] EncodeToJPG(int quality)
		{
			using (var stream = new MemoryStream())
			{
				new ImageWriter().WriteJpg(TopDown(), width, height, ColorComponents.RedGreenBlueAlpha, stream, quality);
				return stream.ToArray();
			}
		}

		// Image files start with the top row.
		byte[] TopDown()
		{
			byte[] p = Pixels;
			var result = new byte[p.Length];
			int row = width * 4;
			for (int y = 0; y < height; y++)
				Buffer.BlockCopy(p, y * row, result, (height - 1 - y) * row, row);
			return result;
		}

		static void Store(byte[] p, int index, float r, float g, float b, float a)
		{
			int i = index * 4;
			p[i] = ToByte(r);
			p[i + 1] = ToByte(g);
			p[i + 2] = ToByte(b);
			p[i + 3] = ToByte(a);
		}

		static byte ToByte(float v)
		{
			return (byte)Math.Round(Math.Max(0f, Math.Min(1f, v)) * 255f);
		}

		static int Clamp(int v, int size)
		{
			return v < 0 ? 0 : v >= size ? size - 1 : v;
		}
	}
}
