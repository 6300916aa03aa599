// A stand-in for the Unity engine: the components the scripts use, each only holding its values
// (nothing is rendered, played or simulated).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60.0f;
		public Color backgroundColor;
		public float farClipPlane = 1000.0f;
	}

	public class Light : Behaviour
	{
		public float intensity = 1.0f;
		public Color color = Color.white;
		public float shadowStrength = 1.0f;
	}

	public class Material : Object
	{
		internal Dictionary< string, Color > m_colors = new Dictionary< string, Color >();

		public Color GetColor( string property )
		{
			Color c;
			m_colors.TryGetValue( property, out c );
			return c;
		}

		public void SetColor( string property, Color color )
		{ m_colors[ property ] = color; }
	}

	public class Renderer : Component
	{
		Material m_material;

		public Material material
		{
			get { return m_material ?? ( m_material = new Material() ); }
			set { m_material = value; }
		}

		internal override void Copied()
		{
			if( m_material != null )
				m_material = new Material { m_colors = new Dictionary< string, Color >( m_material.m_colors ) };
		}
	}

	public class SpriteRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		public bool useWorldSpace = true;
		public Color startColor, endColor;
		public float startWidth, endWidth;
		public Vector3[] positions = new Vector3[ 0 ];

		public void SetColors( Color start, Color end )
		{ startColor = start; endColor = end; }

		public void SetWidth( float start, float end )
		{ startWidth = start; endWidth = end; }

		public void SetVertexCount( int count )
		{ System.Array.Resize( ref positions, count ); }

		public void SetPosition( int index, Vector3 position )
		{ positions[ index ] = position; }

		internal override void Copied()
		{
			base.Copied();
			positions = (Vector3[]) positions.Clone();
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public enum AudioRolloffMode { Logarithmic, Linear }

	public enum FogMode { Linear, Exponential }

	public class AudioClip : Object
	{
		public float length;

		public static AudioClip Create( string name, int lengthSamples, int channels, int frequency, bool stream )
		{ return new AudioClip { name = name, length = lengthSamples / (float) frequency }; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float minDistance = 1.0f, maxDistance = 500.0f, dopplerLevel = 1.0f, spread, volume = 1.0f, pitch = 1.0f;
		public AudioRolloffMode rolloffMode;
		float m_playEnd = float.NegativeInfinity;

		/// <summary>
		/// Here Play only records an end time, Time.time plus clip.length, and isPlaying compares
		/// against it. Unity, by contrast, plays the sound, and there pausing or stopping also ends
		/// isPlaying.
		/// </summary>
		public void Play()
		{
			if( clip != null )
				m_playEnd = Time.time + clip.length;
		}

		public bool isPlaying { get { return Time.time < m_playEnd; } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class BoxCollider : Component
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
	}
}
