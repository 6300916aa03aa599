// A stand-in for the Unity engine: the host's part. It holds the scene, the prefabs and the
// levels, and runs the frame loop and the editor's gizmo pass the way the engine calls scripts.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public struct GizmoCall
		{
			public string kind;
			public Color color;
			public Vector3 a, b;
		}

		/// <summary>The gizmo calls of the last DrawGizmos pass: a line's ends, a cube's centre and size, a sphere's centre and radius.</summary>
		public static List< GizmoCall > Drawn = new List< GizmoCall >();

		internal static List< GameObject > s_objects = new List< GameObject >();
		static List< KeyValuePair< Object, float > > s_destroys = new List< KeyValuePair< Object, float > >();
		static List< KeyValuePair< string, Action > > s_levels = new List< KeyValuePair< string, Action > >();
		static Dictionary< string, MethodInfo > s_messages = new Dictionary< string, MethodInfo >();

		/// <summary>Names a level with the code that builds it; levels are indexed in the order they are added.</summary>
		public static void AddLevel( string name, Action build )
		{ s_levels.Add( new KeyValuePair< string, Action >( name, build ) ); }

		/// <summary>Destroys every object that DontDestroyOnLoad does not keep, then builds the named level.</summary>
		public static void LoadLevel( string name )
		{
			int index = s_levels.FindIndex( l => l.Key == name );
			foreach( GameObject go in s_objects.ToArray() )
				if( go.transform.parent == null && !go.m_kept )
					DestroyNow( go );
			Application.loadedLevel = index;
			s_levels[ index ].Value();
		}

		/// <summary>A new prefab: kept out of the scene, it gets no messages, and what is parented under it becomes part of it.</summary>
		public static GameObject Prefab()
		{
			GameObject go = new GameObject();
			MakePrefab( go );
			return go;
		}

		public static void SetAxis( string name, float value )
		{ Input.s_axes[ name ] = value; }

		/// <summary>One frame: Start, Update, LateUpdate, due destroys, then a level load that was asked for.</summary>
		public static void Step( float deltaTime )
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			for( bool started = true; started; )
			{
				started = false;
				foreach( MonoBehaviour b in Behaviours() )
					if( !b.m_started && Alive( b ) )
					{
						b.m_started = started = true;
						Send( b, "Start" );
					}
			}
			foreach( string message in new[] { "Update", "LateUpdate" } )
				foreach( MonoBehaviour b in Behaviours() )
					if( b.m_started && Alive( b ) )
						Send( b, message );
			foreach( KeyValuePair< Object, float > d in s_destroys.ToArray() )
				if( d.Value <= Time.time )
				{
					s_destroys.Remove( d );
					DestroyNow( d.Key );
				}
			string level = Application.s_levelToLoad;
			Application.s_levelToLoad = null;
			if( level != null )
				LoadLevel( level );
		}

		/// <summary>The editor's gizmo pass: OnDrawGizmos on every behaviour, OnDrawGizmosSelected on the selected object's.</summary>
		public static List< GizmoCall > DrawGizmos( GameObject selected )
		{
			Drawn.Clear();
			foreach( MonoBehaviour b in Behaviours() )
				Send( b, "OnDrawGizmos" );
			if( selected != null )
				foreach( Component c in selected.m_components.ToArray() )
					Send( c, "OnDrawGizmosSelected" );
			return Drawn;
		}

		/// <summary>Empties the scene, prefabs, levels, time, input and the gizmo list.</summary>
		public static void Reset()
		{
			s_objects.Clear();
			s_destroys.Clear();
			s_levels.Clear();
			Drawn.Clear();
			Input.s_axes.Clear();
			Time.time = Time.deltaTime = 0.0f;
			Application.loadedLevel = 0;
			Application.s_levelToLoad = null;
		}

		static bool Alive( Component c )
		{ return !c.m_destroyed && c.gameObject.activeInHierarchy; }

		static List< MonoBehaviour > Behaviours()
		{
			List< MonoBehaviour > list = new List< MonoBehaviour >();
			foreach( GameObject go in s_objects )
				if( go.activeInHierarchy )
					foreach( Component c in go.m_components )
						if( c is MonoBehaviour && !c.m_destroyed )
							list.Add( (MonoBehaviour) c );
			return list;
		}

		internal static void Send( Component c, string message )
		{
			if( !( c is MonoBehaviour ) )
				return;
			Type type = c.GetType();
			string key = type.FullName + "." + message;
			MethodInfo m;
			if( !s_messages.TryGetValue( key, out m ) )
			{
				for( Type t = type; m == null && t != typeof( MonoBehaviour ); t = t.BaseType )
					m = t.GetMethod( message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null );
				s_messages[ key ] = m;
			}
			try
			{
				if( m != null )
					m.Invoke( c, null );
			}
			catch( TargetInvocationException e )
			{
				Console.Error.WriteLine( e.InnerException );
			}
		}

		internal static void MakePrefab( GameObject go )
		{
			go.m_prefab = true;
			s_objects.Remove( go );
			foreach( Transform t in go.transform.m_children )
				MakePrefab( t.gameObject );
		}

		internal static void DestroyLater( Object obj, float due )
		{ s_destroys.Add( new KeyValuePair< Object, float >( obj, due ) ); }

		internal static void DestroyNow( Object obj )
		{
			if( obj == null )
				return;
			if( obj is Transform )
			{
				Debug.LogError( "A Transform cannot be destroyed; destroy its GameObject instead." );
				return;
			}
			GameObject go = obj as GameObject;
			if( go == null )
			{
				Send( (Component) obj, "OnDestroy" );
				obj.m_destroyed = true;
				( (Component) obj ).gameObject.m_components.Remove( (Component) obj );
				return;
			}
			foreach( Transform child in go.transform.m_children.ToArray() )
				DestroyNow( child.gameObject );
			foreach( Component c in go.m_components )
				Send( c, "OnDestroy" );
			foreach( Component c in go.m_components )
				c.m_destroyed = true;
			go.m_destroyed = true;
			if( go.transform.m_parent != null )
				go.transform.m_parent.m_children.Remove( go.transform );
			s_objects.Remove( go );
		}

		internal static GameObject Copy( GameObject original )
		{
			Dictionary< Object, Object > map = new Dictionary< Object, Object >( ReferenceEqualityComparer.Instance );
			GameObject root = CopyTree( original, null, map );
			root.name = original.name + "(Clone)";
			root.transform.localPosition = original.transform.position;
			root.transform.localRotation = original.transform.rotation;
			root.transform.localScale = original.transform.lossyScale;
			// References inside the copied hierarchy point to the copies, as in the engine.
			foreach( Object copy in map.Values )
				for( Type t = copy.GetType(); copy is MonoBehaviour && t != typeof( MonoBehaviour ); t = t.BaseType )
					foreach( FieldInfo f in t.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
					{
						Object v = f.GetValue( copy ) as Object, mapped;
						if( !ReferenceEquals( v, null ) && map.TryGetValue( v, out mapped ) )
							f.SetValue( copy, mapped );
					}
			foreach( Object copy in map.Values )
				if( copy is MonoBehaviour )
					Send( (Component) copy, "Awake" );
			return root;
		}

		static GameObject CopyTree( GameObject src, Transform parent, Dictionary< Object, Object > map )
		{
			GameObject go = new GameObject();
			go.name = src.name;
			go.tag = src.tag;
			go.layer = src.layer;
			go.m_active = src.m_active;
			if( parent != null )
			{
				go.transform.m_parent = parent;
				parent.m_children.Add( go.transform );
			}
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			map[ src ] = go;
			map[ src.transform ] = go.transform;
			foreach( Component c in src.m_components )
			{
				if( c is Transform || c.m_destroyed )
					continue;
				Component k = (Component) c.Clone();
				k.m_gameObject = go;
				if( k is MonoBehaviour )
					( (MonoBehaviour) k ).m_started = false;
				k.Copied();
				go.m_components.Add( k );
				map[ c ] = k;
			}
			foreach( Transform child in src.transform.m_children )
				CopyTree( child.gameObject, go.transform, map );
			return go;
		}
	}
}
