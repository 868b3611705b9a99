/*
 * Streams a list of stamp placements into the scene as the camera moves right, and removes them
 * once they fall far behind on the left. Init sorts stampMetadatas by local x, draws the first
 * batch and attaches a tutorial. Each FrameUpdate draws every entry whose x now lies within one
 * camera width past the right edge. It also deletes stamps from the front of m_stamps once they
 * are a camera width past the left edge. Both loops stop at the first entry out of range, which
 * works only because of the sort. Init must run before FrameUpdate or Exit, since it creates
 * m_stamps.
 */
using UnityEngine;
using System.Collections.Generic;

public class StampCollection : MonoBehaviour {

	public string filename;
	public Vector3 localPosition;
	public StampMetadata[] stampMetadatas;
	public TutorialCollection tutorialCollectionPrefab;
	public TutorialCollection m_winStoreTutorialPrefab;
	public TutorialCollection m_AndroidTVStoreTutorialPrefab;

	private List<Stamp> m_stamps;
	private TutorialCollection m_tutorialCollection;
	/// <summary>
	/// Next metadata entry to draw; it only grows, and every entry before it has been drawn or
	/// skipped.
	/// </summary>
	private int m_stampDrawingIndex = 0;

	public void Init() {
		m_stamps = new List<Stamp>();
	
		if ( stampMetadatas == null ) {
			Debug.LogWarning( 
				"[" + Time.time + "] StampCollection " 
				+ name + " is missing StampMetadatas.");

			// With an empty array the draw loop never runs; the early return also skips the
			// tutorial.
			stampMetadatas = new StampMetadata[0];
			return;
		}

		// Sorts ascending by localPosition.x through StampMetadata.CompareTo.
		System.Array.Sort( stampMetadatas );

		m_stampDrawingIndex = 0;
		 
		DrawIncomingStamps();
		DisplayTutorialIfAvailable();
	}
	
	/// <summary>
	/// Instantiates the tutorial only from m_AndroidTVStoreTutorialPrefab, parents it at this
	/// collection's origin and starts it; the other two tutorial prefab references are then
	/// cleared.
	/// </summary>
	void DisplayTutorialIfAvailable() {
		if(m_AndroidTVStoreTutorialPrefab != null){
			m_tutorialCollection = Instantiate(m_AndroidTVStoreTutorialPrefab);
		}

		if(m_tutorialCollection != null){
			m_tutorialCollection.transform.parent = transform;
			m_tutorialCollection.transform.localPosition = Vector3.zero;
			m_tutorialCollection.Init();
		}

		tutorialCollectionPrefab = null;
		m_winStoreTutorialPrefab = null;
	}

	public void FrameUpdate() {
		DrawIncomingStamps();
		DeleteOutgoingStamps();
	}

	public void Exit() {
		if( m_tutorialCollection != null ) {
			m_tutorialCollection.Exit();
		}
		
		foreach ( Stamp stamp in m_stamps ) {
			stamp.Delete();
		}
	}

	void DrawIncomingStamps() {

		// Draws up to one camera width past the right edge. A stamp the factory has none of, such
		// as one of an undefined type, is skipped.
		while ( m_stampDrawingIndex < stampMetadatas.Length
			    &&	transform.position.x + stampMetadatas[ m_stampDrawingIndex ].localPosition.x < PugCamera.rightEdge + PugCamera.width ) {
			
			Stamp newStamp = StampFactory.instance.GetStamp( stampMetadatas[ m_stampDrawingIndex ].type );
			if ( newStamp == null ) {
				m_stampDrawingIndex++;
				continue;
			}

			// The position is world space (collection position plus the offset), while rotation
			// and scale are set as local values.
			newStamp.transform.position = transform.position + stampMetadatas[ m_stampDrawingIndex ].localPosition;
			newStamp.transform.localRotation = stampMetadatas[ m_stampDrawingIndex ].localRotation;
			newStamp.transform.localScale = stampMetadatas[ m_stampDrawingIndex ].localScale;
			
			m_stamps.Add( newStamp );

			m_stampDrawingIndex++;
		}
	}

	void DeleteOutgoingStamps() {
		// Removes only from the front, relying on m_stamps being in ascending x order, as it was
		// filled from the sorted array. Example: leftEdge 1000 and width 800 delete stamps with x
		// below 200.
		while ( m_stamps.Count > 0 && m_stamps[ 0 ].transform.position.x < PugCamera.leftEdge - PugCamera.width ) {
			Stamp deletedStamp = m_stamps[ 0 ];
			m_stamps.RemoveAt( 0 );
			deletedStamp.Delete();
		}
	}
}
