// A stand-in for the Unity engine: objects, game objects, components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;
		int m_id = ++s_nextId;
		internal bool m_destroyed;

		public virtual string name { get; set; }

		internal Object Clone()
		{
			Object o = (Object) MemberwiseClone();
			o.m_id = ++s_nextId;
			return o;
		}

		public int GetInstanceID()
		{ return m_id; }

		static bool Dead( Object o )
		{ return ReferenceEquals( o, null ) || o.m_destroyed; }

		public static bool operator ==( Object a, Object b )
		{ return Dead( a ) ? Dead( b ) : ReferenceEquals( a, b ); }

		public static bool operator !=( Object a, Object b )
		{ return !( a == b ); }

		public static implicit operator bool( Object o )
		{ return !Dead( o ); }

		public override bool Equals( object o )
		{ return o is Object && this == (Object) o; }

		public override int GetHashCode()
		{ return m_id; }

		public static void Destroy( Object obj, float t = 0.0f )
		{ Host.DestroyLater( obj, Time.time + t ); }

		public static void DestroyImmediate( Object obj )
		{ Host.DestroyNow( obj ); }

		/// <summary>
		/// Only a GameObject is accepted here, and a Component fails the cast; Unity would keep
		/// that component's game object instead. Instantiate below casts the same way, whereas
		/// Unity can also copy a single component.
		/// </summary>
		public static void DontDestroyOnLoad( Object target )
		{ ( (GameObject) target ).m_kept = true; }

		public static Object Instantiate( Object original )
		{ return Host.Copy( (GameObject) original ); }

		public static Object Instantiate( Object original, Vector3 position, Quaternion rotation )
		{
			GameObject go = Host.Copy( (GameObject) original );
			go.transform.position = position;
			go.transform.rotation = rotation;
			return go;
		}
	}

	public class GameObject : Object
	{
		internal List< Component > m_components = new List< Component >();
		internal bool m_active = true, m_prefab, m_kept;
		Transform m_transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject()
		{
			name = "New Game Object";
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add( m_transform );
			Host.s_objects.Add( this );
		}

		public Transform transform { get { return m_transform; } }

		internal bool activeInHierarchy
		{ get { return m_active && ( transform.parent == null || transform.parent.gameObject.activeInHierarchy ); } }

		public bool activeSelf { get { return m_active; } }

		/// <summary>
		/// Only the flag changes here. Unity also calls OnEnable or OnDisable on the affected
		/// scripts.
		/// </summary>
		public void SetActive( bool value )
		{ m_active = value; }

		public T AddComponent< T >() where T : Component, new()
		{
			T c = new T();
			c.m_gameObject = this;
			m_components.Add( c );
			if( !m_prefab )
				Host.Send( c, "Awake" );
			return c;
		}

		public T GetComponent< T >() where T : Component
		{
			foreach( Component c in m_components )
				if( c is T && !c.m_destroyed )
					return (T) c;
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub. Unity throws instead.
		/// </summary>
		public static GameObject FindWithTag( string tag )
		{
			foreach( GameObject go in Host.s_objects )
				if( go.tag == tag && !go.m_destroyed && go.activeInHierarchy )
					return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag( string tag )
		{ return FindWithTag( tag ); }

		public Camera camera { get { return GetComponent< Camera >(); } }
		public AudioSource audio { get { return GetComponent< AudioSource >(); } }
		public Light light { get { return GetComponent< Light >(); } }
		public Renderer renderer { get { return GetComponent< Renderer >(); } }
		public Rigidbody rigidbody { get { return GetComponent< Rigidbody >(); } }
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

		public T GetComponent< T >() where T : Component
		{ return m_gameObject.GetComponent< T >(); }

		public Camera camera { get { return GetComponent< Camera >(); } }
		public AudioSource audio { get { return GetComponent< AudioSource >(); } }
		public Light light { get { return GetComponent< Light >(); } }
		public Renderer renderer { get { return GetComponent< Renderer >(); } }
		public Rigidbody rigidbody { get { return GetComponent< Rigidbody >(); } }

		// Gives a copy made by Instantiate its own state where a plain field copy would share it.
		internal virtual void Copied() { }
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		internal bool m_started;
	}

	[AttributeUsage( AttributeTargets.Class )]
	public class ExecuteInEditMode : Attribute { }

	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal List< Transform > m_children = new List< Transform >();

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if( m_parent != null )
					m_parent.m_children.Remove( this );
				m_parent = value;
				if( value != null )
				{
					value.m_children.Add( this );
					if( value.gameObject.m_prefab )
						Host.MakePrefab( gameObject );
				}
				position = p;
				rotation = r;
				localScale = m_parent == null ? s : Vector3.Divide( s, m_parent.lossyScale );
			}
		}

		Vector3 ToParent( Vector3 p )
		{ return localPosition + localRotation * Vector3.Scale( localScale, p ); }

		Vector3 TransformPoint( Vector3 p )
		{ return m_parent == null ? ToParent( p ) : m_parent.TransformPoint( ToParent( p ) ); }

		Vector3 InverseTransformPoint( Vector3 p )
		{
			Vector3 q = m_parent == null ? p : m_parent.InverseTransformPoint( p );
			return Vector3.Divide( Quaternion.Inverse( localRotation ) * ( q - localPosition ), localScale );
		}

		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.TransformPoint( localPosition ); }
			set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint( value ); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
			set { localRotation = m_parent == null ? value : Quaternion.Inverse( m_parent.rotation ) * value; }
		}

		internal Vector3 lossyScale
		{ get { return m_parent == null ? localScale : Vector3.Scale( m_parent.lossyScale, localScale ); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public int childCount { get { return m_children.Count; } }

		/// <summary>
		/// Here only direct children are matched, by their whole name. Unity's Find also accepts a
		/// slash-separated path such as "a/b".
		/// </summary>
		public Transform Find( string name )
		{
			foreach( Transform t in m_children )
				if( t.name == name )
					return t;
			return null;
		}

		public Transform GetChild( int index )
		{ return m_children[ index ]; }

		public IEnumerator GetEnumerator()
		{ return m_children.ToArray().GetEnumerator(); }
	}
}
