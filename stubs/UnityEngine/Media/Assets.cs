// Stand-in for Unity's art and sound assets (engine not available here): Sprite, Texture, Texture2D, AudioClip and
// TextAsset carry no content; the editor wiring, Resources and AssetBundle make blank ones of them, and WWW makes a
// Texture2D of the size of the image it downloaded.
namespace UnityEngine
{
	public class Sprite : Object
	{
		/// <summary>A sprite showing (part of) a texture; it takes the texture's name.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			// Ignores rect, pivot and pixelsPerUnit, which Unity builds the sprite from.
			Sprite sprite = new Sprite();
			sprite.name = texture.name;
			return sprite;
		}
	}

	public class Texture : Object
	{
		internal int m_Width;
		internal int m_Height;

		public int width { get { return m_Width; } }

		public int height { get { return m_Height; } }
	}

	public class Texture2D : Texture
	{
		internal Texture2D()
		{
		}

		internal Texture2D(int width, int height)
		{
			m_Width = width;
			m_Height = height;
		}
	}

	/// <summary>A text file in the project: blank ones hold no text.</summary>
	public class TextAsset : Object
	{
		internal string m_Text = "";

		public string text { get { return m_Text; } }
	}

	public class AudioClip : Audio.AudioResource
	{
	}
}

namespace UnityEngine.Audio
{
	public abstract class AudioResource : Object
	{
	}
}
