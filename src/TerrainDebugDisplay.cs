/*
 * Shows the last three non-empty terrain names, newest on top, in a SpriteText. The list starts as
 * three empty strings, and each AddString appends and trims from the front back to three. Example:
 * after adding "A" then "B", the list is ["", "A", "B"] and the text reads "B", "A", blank.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class TerrainDebugDisplay : MonoBehaviour {
	
	public SpriteText m_debugText;

	List< string > m_terrainNames;

	// Use this for initialization
	void Start () {
		// AddString may have run first and seeded the list already.
		if ( m_terrainNames != null ) {
			return;
		}

		m_terrainNames = new List< string >( );
		m_terrainNames.Add( string.Empty );
		m_terrainNames.Add( string.Empty );
		m_terrainNames.Add( string.Empty );
	}

	public void AddString( string newTerrainName ) {
		if ( newTerrainName == null || newTerrainName == string.Empty) {
			return;
		}

		// AddString can be called before Start, so it seeds the three empty entries itself.
		if( m_terrainNames == null ) {
			m_terrainNames = new List< string >( );
			m_terrainNames.Add( string.Empty );
			m_terrainNames.Add( string.Empty );
			m_terrainNames.Add( string.Empty );
		}

		m_terrainNames.Add( newTerrainName );
		while( m_terrainNames.Count > 3 ) {
			m_terrainNames.RemoveAt( 0 );
		}
		m_debugText.Text = m_terrainNames[2] + "\n" + m_terrainNames[1] + "\n" + m_terrainNames[0];
	}
}
