// Stand-in for the Unity engine (not Unity itself): rendering is a blank placeholder. A camera fills
// its target with its background colour; textures hold plain pixels and encode to real PNG files.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public bool isOrthoGraphic = true;
		public float orthographicSize = 5, fieldOfView = 60;
		public Color backgroundColor = Color.black;
		public RenderTexture targetTexture;

		public void Render()
		{
			if (targetTexture != null) Array.Fill(targetTexture.pixels, backgroundColor);
		}
	}

	public sealed class RenderTexture : Object
	{
		public static RenderTexture active;
		internal readonly int width, height;
		internal readonly Color[] pixels;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
	}

	public enum TextureFormat { RGB24 = 3 }

	public sealed class Texture2D : Object
	{
		public readonly int width, height;
		private readonly Color[] pixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		/// <summary>From the active render texture, or from a blank screen when none is active.</summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
		{
			RenderTexture from = RenderTexture.active;
			for (int y = 0; y < (int)source.height && destY + y < height; y++)
				for (int x = 0; x < (int)source.width && destX + x < width; x++)
				{
					int sx = (int)source.x + x, sy = (int)source.y + y;
					bool inside = from != null && sx < from.width && sy < from.height;
					pixels[(destY + y) * width + destX + x] = inside ? from.pixels[sy * from.width + sx] : Color.black;
				}
		}

		public Color GetPixel(int x, int y) { return pixels[y * width + x]; }

		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
				for (int y = height - 1; y >= 0; y--) // PNG rows run top down, texture rows bottom up
				{
					z.WriteByte(0);
					for (int x = 0; x < width; x++)
					{
						Color c = pixels[y * width + x];
						z.Write(new[] { Byte(c.r), Byte(c.g), Byte(c.b) });
					}
				}
			var header = new byte[13];
			BinaryPrimitives.WriteInt32BigEndian(header, width);
			BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
			header[8] = 8; // bits per channel
			header[9] = 2; // RGB
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static byte Byte(float channel) { return (byte)Math.Round(Mathf.Clamp01(channel) * 255); }

		private static void Chunk(Stream png, string type, byte[] data)
		{
			byte[] typed = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			var number = new byte[4];
			BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
			png.Write(number);
			png.Write(typed);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in typed)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			BinaryPrimitives.WriteUInt32BigEndian(number, ~crc);
			png.Write(number);
		}
	}

	public sealed class Font : Object
	{
		public Font(string name) { this.name = name; }
	}

	public sealed class Material : Object { }

	public class Renderer : Behaviour { }

	public sealed class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	/// <summary>Takes its points; nothing is drawn.</summary>
	public sealed class LineRenderer : Renderer
	{
		public void SetPosition(int index, Vector3 position) { }
	}

	public sealed class TextMesh : Component
	{
		public string text = string.Empty;
		public Font font;
		public Color color = Color.white;
	}

	/// <summary>Takes the parameters it is given; there is no animation to drive.</summary>
	public sealed class Animator : Behaviour
	{
		public void SetTrigger(string name) { }
		public void SetBool(string name, bool value) { }
	}

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public sealed class AnimationClip : Object
	{
		public float length;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
	}

	/// <summary>Plays its clip; the clip's events call their functions by SendMessage at their times.</summary>
	public sealed class Animation : Behaviour
	{
		public AnimationClip clip;
		private float playTime = -1;

		public bool Play()
		{
			playTime = 0;
			return clip != null;
		}

		internal override void Tick()
		{
			if (playTime < 0 || clip == null) return;
			float from = playTime;
			playTime += Time.deltaTime;
			bool ended = playTime >= clip.length;
			foreach (AnimationEvent e in clip.events.Where(e => e.time >= from && (e.time < playTime || ended)).ToArray())
				SendMessage(e.functionName);
			if (ended) playTime = -1;
		}
	}

	/// <summary>A GUI matrix only; nothing is drawn.</summary>
	public class GUI
	{
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
	}
}
