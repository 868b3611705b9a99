/*
 * Shows one decorative mesh, chosen by its StampType, as a child of a pooled object. Init copies
 * the stored local position, rotation and scale onto the transform. Outside play mode,
 * OnDrawGizmos compares the public type with m_type, the type whose mesh was last built. When they
 * differ it destroys the old mesh child and builds the matching prefab through
 * InstantiateMeshFromPrefabFactory. SetPrivateType lets a creator mark the mesh as already
 * matching, so the editor does not rebuild it.
 */
using UnityEngine;

public class Stamp : TTPoolableBase {

	public StampType type;
	
	public GameObject meshGameObject;

	public Vector3 localPosition;
	public Quaternion localRotation;
	public Vector3 localScale;
	
	/// <summary>
	/// Type whose mesh was last built; OnDrawGizmos rebuilds only when this differs from type.
	/// </summary>
	private StampType m_type;

	public void Init() {
		transform.localPosition = localPosition;
		transform.localRotation = localRotation;
		transform.localScale = localScale;
	}
	
	private void OnDrawGizmos() { //want to change the Stamp's mesh in editor

		// Gizmo drawing runs in the editor without play mode, so editing type in the inspector
		// swaps the mesh at once.
		if ( m_type != type && !Application.isPlaying ) {
			
			// delete old meshGameObject
			if ( meshGameObject != null && meshGameObject.gameObject != null ) {
				DestroyImmediate( meshGameObject.gameObject );
			}

			transform.localScale = Vector3.one;
			
			// set appropriate meshGameObject prefab
			meshGameObject = InstantiateMeshFromPrefabFactory( type );

			if ( meshGameObject != null ) {
				meshGameObject.transform.parent = transform;
				meshGameObject.transform.localPosition = Vector3.zero;
				meshGameObject.transform.localEulerAngles = Vector3.zero;
				
				// Only applied once a mesh exists; if the factory returns null, the scale stays at
				// one and the object name is left as it was.
				transform.localScale = new Vector3( 1.7f, 1.7f, 1.0f );
				gameObject.name = type.ToString();
			}
			// Set even when no mesh was built, so a type with no prefab is not retried on every
			// gizmo draw.
			m_type = type;
		}
	}

	/// <summary>
	/// Maps each mesh type to one prefab and returns a new instance of it; any other type returns
	/// null, which callers treat as having no mesh.
	/// </summary>
	public static GameObject InstantiateMeshFromPrefabFactory(StampType incomingType) {
		switch ( incomingType ) {
			case StampType.MeshTree1:		return PrefabFactory.instance.GetInstantiated( Prefabs.FGTree1 );
			case StampType.MeshTree2:		return PrefabFactory.instance.GetInstantiated( Prefabs.FGTree2 );
			case StampType.MeshTree3:		return PrefabFactory.instance.GetInstantiated( Prefabs.FGTree3 );
			case StampType.MeshTree4:		return PrefabFactory.instance.GetInstantiated( Prefabs.FGTree4 );
			case StampType.MeshMushroom:	return PrefabFactory.instance.GetInstantiated( Prefabs.MeshFGMush );
			case StampType.MeshFoliage:		return PrefabFactory.instance.GetInstantiated( Prefabs.MeshFGFoliage );
			case StampType.MeshLampPost:	return PrefabFactory.instance.GetInstantiated( Prefabs.MeshFGLampPost );
			case StampType.MeshBone1:		return PrefabFactory.instance.GetInstantiated( Prefabs.MeshFGBone );
			case StampType.MeshBone2:		return PrefabFactory.instance.GetInstantiated( Prefabs.MeshFGBoneGrass );
			case StampType.MeshMush2:		return PrefabFactory.instance.GetInstantiated( Prefabs.MeshFGMush2 );
			case StampType.MeshFoliage2:	return PrefabFactory.instance.GetInstantiated( Prefabs.MeshFGFoliage2 );
			case StampType.MeshFoliage3:	return PrefabFactory.instance.GetInstantiated( Prefabs.MeshFGFoliage3 );
			case StampType.MeshBricks1:		return PrefabFactory.instance.GetInstantiated( Prefabs.MeshBricks1 );
			case StampType.MeshBricks2:		return PrefabFactory.instance.GetInstantiated( Prefabs.MeshBricks2 );
			case StampType.MeshFence:		return PrefabFactory.instance.GetInstantiated( Prefabs.MeshFence );
			default:						return null;
		}
	}

	/// <summary>
	/// Records the type as already built without touching the mesh child.
	/// </summary>
	public void SetPrivateType( StampType incomingType ) {
		m_type = incomingType;
	}

}
