/*
 * A scene-wide factory for stamps that also looks up stamp collection prefabs by filename. During
 * play, Init builds prefabsIndexedByFilename from stampCollectionPrefabs, and the lookups read
 * that dictionary; in the editor they can scan the array instead. GetStamp hands out a pooled
 * stamp with loaded materials when playing. Outside play it builds a new GameObject with a Stamp
 * component and a mesh child. The static instance is set by Init, searched for in the scene when
 * unset, and cleared by Exit and OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class StampFactory : MonoBehaviour {

	public Stamp blankStampPrefab;
	public PugObjectPools pugObjectPools;
	public MaterialAndTextures[] stampMaterials;

	private static StampFactory m_instance;
	public StampCollection[] stampCollectionPrefabs;

	/// <summary>
	/// If no StampFactory exists in the scene, FindObjectOfType gives null and so does this
	/// property.
	/// </summary>
	public static StampFactory instance {
		get {
			if ( m_instance == null ) {
				m_instance = FindObjectOfType( typeof( StampFactory ) ) as StampFactory;
			}

			return m_instance;
		}

	}

	/// <summary>
	/// Built by Init; play-mode lookups need Init to have run first. In a later duplicate filename,
	/// the later prefab replaces the earlier one.
	/// </summary>
	Dictionary< string, StampCollection > prefabsIndexedByFilename;
	public bool HasStampCollection( string filename ) {
		if( Application.isPlaying ) {
			// A null filename makes ContainsKey throw.
			return prefabsIndexedByFilename.ContainsKey (filename);
		} else if( Application.isEditor ) {
			Debug.Log( "[" + Time.time + this.GetType() + "] Looking for stamp collection for " + filename );
			
			// Scans from last to first, skipping null prefabs and null or empty filenames, so an
			// empty query never matches.
			for( int i = stampCollectionPrefabs.Length - 1; i >= 0; i-- ) {
				if( stampCollectionPrefabs[i] == null ) {
					continue;
				}
				
				if( stampCollectionPrefabs[i].filename == null ) {
					continue;
				}
				
				if( stampCollectionPrefabs[i].filename == string.Empty ) {
					continue;
				}

				if( stampCollectionPrefabs[i].filename == filename) {
					return true;
				}
			}
		}
		
		return false;
	}
	
	public StampCollection GetStampCollectionPrefab( string filename ) {
		// A filename missing from the dictionary falls through to the array scan when running in
		// the editor.
		if( Application.isPlaying && prefabsIndexedByFilename.ContainsKey (filename) ) {
			return prefabsIndexedByFilename[ filename ];
		}

		if( Application.isEditor ) {
			// Unlike HasStampCollection, this scan does not skip empty filenames; searching from
			// the end makes the later of two same-named prefabs win, as in Init.
			for( int i = stampCollectionPrefabs.Length - 1; i >= 0; i-- ) {
				if( stampCollectionPrefabs[i] != null && stampCollectionPrefabs[i].filename != null
					&& stampCollectionPrefabs[i].filename == filename ) {
					return stampCollectionPrefabs[i];
				}
			}
		}
		
		return null;
	}
	
	public Stamp GetStamp( StampType type ) {

		if ( Application.isPlaying ) {
			
			// The pool can give null, for example for a type it holds none of; StampCollection
			// then skips that entry.
			Stamp stamp = pugObjectPools.GetStamp( type );

			if ( stamp == null ) {
				return null;
			}
			
			// Materials are loaded for every child renderer before the stamp is handed out.
			TextureLoaderService.instance.LoadRendererMaterial( stamp.GetComponentsInChildren< Renderer >() );
			
			stamp.type = type; //just a formality
			stamp.SetPrivateType( type ); //so new stamps don't get deserialized again
			return stamp;

		} else {

			Stamp stamp;
			GameObject meshGameObject = Stamp.InstantiateMeshFromPrefabFactory( type );
			// A type with no mesh mapping yields null before any GameObject is created.
			if( meshGameObject == null ) {
				return null;
			}

			// needs a tStamp gameobject as parent, with mesh
			
			stamp = ( new GameObject() ).AddComponent< Stamp >();
			meshGameObject.transform.parent = stamp.transform;
			meshGameObject.transform.localPosition = Vector3.zero;
			meshGameObject.transform.localEulerAngles = Vector3.zero;
			
			stamp.type = type;
			stamp.SetPrivateType( type ); //so new stamps don't get deserialized again

			return stamp;
		}
	}
	
	public void Init() {
		m_instance = this;

		prefabsIndexedByFilename = new Dictionary< string, StampCollection >();
		foreach ( StampCollection prefab in stampCollectionPrefabs ) {
			if ( prefab == null ) {
				continue;
			}

			// A prefab with a null filename makes ContainsKey throw.
			if ( !prefabsIndexedByFilename.ContainsKey( prefab.filename ) ) {
				prefabsIndexedByFilename.Add( prefab.filename, prefab );
			} else {
				prefabsIndexedByFilename[prefab.filename] = prefab;
			}
		}
	}
	
	public void FrameUpdate() {
	}

	public void Exit() {
		// Clears the static reference so the next access searches the scene again.
		m_instance = null;
	}
	
	void OnDestroy() {
		m_instance = null;
	}
}
