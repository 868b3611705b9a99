/*
 * Holds terrain as grids of typed cells and turns the part near the camera into scene objects. A
 * GroundPanel is a row of GroundStack columns; each column stores cells either as a dense
 * GroundTile array or as GroundTileStrip runs, each ending at an inclusive endY. GetTiles yields
 * the non-Nothing cells of a rectangle, column by column and bottom to top. Each frame
 * TerrainBlock converts the camera edges into visible column and row ranges, then queues cells for
 * newly visible rows and columns. FillTiles turns queued cells into pooled tiles, baddie events or
 * prefab instances, then culls tiles far to the left. Init must run before FrameUpdate; Exit
 * returns everything and nulls the queues.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GroundPanel {
	public string layerName;
	public Difficulties difficulty;
	public intVector2 startAnchor;
	public intVector2[] endAnchors;

	private GroundStack[] m_cols;

	/// <summary>
	/// Height is taken as given, not derived from the columns.
	/// </summary>
	public GroundPanel(int h, GroundStack[] cols) {
		m_cols = cols;
		height = h;
	}

	[System.Obsolete("delete as soon as works w new stacks")]
	public GroundPanel(int w, int h) {
		m_cols = new GroundStack[w];
		for (int x = 0; x < m_cols.Length; x++) {
			m_cols[x] = new GroundStack(x, h);
		}
		height = h;
	}
	
	public int width {
		get { return m_cols.Length; }
	}

	public int height {
		get;
		private set;
	}
	
	public string filename {
		get;
		set;
	}
	
	/// <summary>
	/// For strip columns this is the last strip's endY; for tile columns it is the number of tiles.
	/// </summary>
	public int GetHeightAt(int x) {
		return m_cols[x].height;
	}
	
	[System.Obsolete("delete as soon as works w new stacks")]
	public void SetTile(int x, int y, GroundTile tile) {
		m_cols[x].SetTile(y, tile);
	}
	
	/// <summary>
	/// Both bounds are inclusive, and left to right must be valid column indices.
	/// </summary>
	public IEnumerable<GroundTileData> GetTiles(int left, int bottom, int right, int top) {
		for	(int x = left; x <= right; x++) {
			foreach (GroundTileData tile in m_cols[x].GetTiles(bottom, top)) {
				yield return tile;
			}
		}
	}
}

public class GroundStack {

	/// <summary>
	/// The constructor sets exactly one of these; a non-null m_strips selects the strip path in
	/// GetTiles and height.
	/// </summary>
	private GroundTile[] m_tiles;
	private GroundTileStrip[] m_strips;

	/// <summary>
	/// Strips must be in ascending endY order; strip i covers the rows after strip i-1's endY up to
	/// its own endY.
	/// </summary>
	public GroundStack(int x, GroundTileStrip[] strip) {
		m_strips = strip;
		this.x = x;
	}
	
	[System.Obsolete("delete as soon as works w new stacks")]
	public GroundStack(int x, int height) {
		this.x = x;
		m_tiles = new GroundTile[height];
	}

	[System.Obsolete("delete as soon as works w new stacks")]
	public void SetTile(int y, GroundTile t) {
		m_tiles[y] = t;
	}
	
	/// <summary>
	/// Example with strips ending at 2 (Dirt), 5 (Nothing) and 9 (Grass), called with (4, 7): the
	/// search gives strip 1; rows 4 and 5 are Nothing and yield nothing; strip 2 yields rows 6 and
	/// 7, and row 8 is past top, so the iterator stops. A bottom above every strip gives -1 and
	/// yields nothing.
	/// </summary>
	public IEnumerable<GroundTileData> GetTiles(int bottom, int top) {
		if (m_strips != null) {
			
			int i = IndexOfStripContaining(bottom, 0, m_strips.Length - 1); //starting at the bottom,  which strip contains the current height?
			if (i >= 0) {
				int y = bottom; //this is why you _have_ to start at a computed index from the bottom, and then goes up
				while (i < m_strips.Length) { //from these added strips, as long as they are below the top
					while (y <= m_strips[i].endY) { //as long as there are still blocks to render in the strip before going to the next strip
						if (y <= top) {

							if (m_strips[i].type != Prefabs.Nothing) {
                                yield return new GroundTileData(m_strips[i].type, x, y);
							}

						} else {
							yield break;
						}
						y++;
					}
					i++; //move to the next column on the way out
				}
			}
			
		} else {

			// Every index from bottom to top must hold a GroundTile, since its type is read
			// directly.
			for (int y = bottom; y <= top; y++) {
				if (m_tiles[y].type != Prefabs.Nothing) {
					yield return new GroundTileData(m_tiles[y].type, x, y); //if there's something to actually draw, return it
				}
			}
		}
	}
	
	public int height {
		get {
            if (m_strips != null) {
				if (m_strips.Length == 0) {
					return 0;
				}
				return m_strips[m_strips.Length - 1].endY;
			}
			else {
				return m_tiles.Length;
			}
		}
	}
	
	private int x {
		get;
		set;
	}
	
	// ASSUMES COLUMN DOES NOT HAVE GAPS
	private int IndexOfStripContaining(int y, int min, int max) {

		if (m_strips.Length == 0) {
			return -1;
		} else if (m_strips.Length == 1) {
			// With a single strip, y must be at most its endY, as in the search below.
			return (m_strips[0].endY >= y) ? 0 : -1;
		}
		
		while (min < max) {
			
			// Floor of the midpoint keeps mid below max, so every pass narrows the range.
			int mid = Mathf.FloorToInt(min + (max - min) * 0.5f);

			if (m_strips[mid].endY < y) { //element is above where it should be
				min = mid + 1;
			} else { //element is below where it should be
				max = mid;
			}
		}
		
		//conditions for returning this strip...
		// two stips
		// 1)  max = min && min >= y
		// 2)  min == 0 or strip[min-1].endY < y ... this is the last condition to properly capture the min index!!!
		
		if ((max == min) && m_strips[min].endY >= y) {
			
			if (min == 0) {
				return min;
			} else if (m_strips[min - 1].endY < y) {
				return min;
			}
			
		}
	
		//not found return -1
		return -1;
	}
}

/// <summary>
/// type and prefabType read the same field; only type can be set.
/// </summary>
public class GroundTile {
	private Prefabs m_prefabType;
	public GroundTile(Prefabs typeOfTile) {
		m_prefabType = typeOfTile;
	}

	public Prefabs type {
		get { return m_prefabType; }
		set {m_prefabType = value;}
	}
	
	public Prefabs prefabType {
		get { return m_prefabType; }
	}
}

/// <summary>
/// One cell to build, with x and y as column and row indices in the panel, not world coordinates.
/// </summary>
public struct GroundTileData {
	public GroundTileData(Prefabs type, int x, int y) : this()
{
	this.x = x;
	this.y = y;
	this.type = type;
}
	
	public int x {
		get;
		private set;
	}
	
	public int y {
		get;
		private set;
	}
	
	public Prefabs type {
		get;
		private set;
	}
	
	public override string ToString() {
		return "[GroundTile type=" + type + ", x=" + x + ", y=" + y + "]";
	}
}

/// <summary>
/// One run of identical cells ending at row endY inclusive; the start is implied by the strip below
/// it.
/// </summary>
public struct GroundTileStrip {
	public GroundTileStrip(Prefabs type, int endY) : this() {
		this.type = type;
		this.endY = endY;
	}

	public Prefabs type {
		get;
		private set;
	}
	
	public int endY {
		get;
		private set;
	}

	public override string ToString() {
		return "[GroundTileStrip type=" + type + ", endY=" + endY + "]";
	}
}

public class TerrainBlock : MonoBehaviour, HierarchyFrameUpdate, FrameUpdate {

	public Transform          startAnchor;
	public Transform          endAnchor;

	public event System.Action< Baddie, Vector3 > BaddieLoadedEvent;

	/// <summary>
	/// Panel 0 supplies the filename, as it does the difficulty and the anchors in Init; the value
	/// is empty when no panels are assigned.
	/// </summary>
	public string filename {
		get {
			if (m_groundPanel != null) {
				return m_groundPanel[0].filename;
			} else {
				return string.Empty;
			}
		}
	}

	public GroundPanel[] groundPanel {
		get { return m_groundPanel; }
		set { m_groundPanel = value; }
	}

	public Difficulties difficulty;
	public bool dummyBlock = false; //frame (creates the transports) for a normal terrain block, but will not have graphics

    private GroundPanel[] m_groundPanel;

	/// <summary>
	/// Rightmost column queued so far; the first FindScreenEdgeIndexes sets it to 0.
	/// </summary>
	private int m_columnIndexInstantiated;
	/// <summary>
	/// Inclusive range of rows queued so far; FillInBottom lowers the bottom row and FillInTop
	/// raises the top row.
	/// </summary>
	private int m_mostBottomRowDrawn;
	private int m_mostTopRowDrawn;
	/// <summary>
	/// The visible window, recomputed every frame with margins, in column and row indices clamped
	/// to panel 0.
	/// </summary>
	private int m_leftVisibleColumn;
	private int m_rightVisibleColumn;
	private int m_topVisibleRow;
	private int m_bottomVisibleRow;

	private TerrainManager m_parent;
	private bool m_initialized;
	private Transform m_blockTrans;
	private StampCollection m_currentStampCollection;

	/// <summary>
	/// Created objects in creation order; culling pops from the front and stops at the first one
	/// still in range.
	/// </summary>
	private Queue< TerrainTile > m_tileQueue;
	private Queue< TileArt > m_tileArtQueue;
	private Queue< GroundTileData > m_groundTilesToCreate;
	private bool m_foundScreenEdgesOnce;

	void FindScreenEdgeIndexes() {

		if ( dummyBlock ) {
			return;
		}

		// do this lazily
		if( !m_foundScreenEdgesOnce ) {
			m_columnIndexInstantiated = 0;
			// The first call seeds the drawn range with the single row at the camera's height and
			// loads only column 0 there. Example: camera y 640 and block y 0 give row 5.
			m_mostBottomRowDrawn = m_mostTopRowDrawn = ( int )( ( PugCamera.instance.transform.position.y - transform.position.y ) / TILE_SIZE );
			foreach (GroundPanel panel in m_groundPanel) {
				LoadGroundTiles( panel, 0, m_mostBottomRowDrawn, 0, m_mostTopRowDrawn );
			}
			m_foundScreenEdgesOnce = true;
		}

		// when the camera is drawing more to the right, it means columns must be added to the block
		m_rightVisibleColumn = ( int )( ( PugCamera.rightEdge - transform.position.x ) / TILE_SIZE ) + 4;//UNSAFE_HARDCODETilesDrawneAheadInColumnsToMask;
		// Example: block x 0 and rightEdge 1000 give (int)(1000/128) + 4 = 11, which is then
		// clamped to the last column.
		m_rightVisibleColumn = Mathf.Clamp( m_rightVisibleColumn, -1, m_groundPanel[0].width - 1 );

		// when the camera is is drawing much more to the left than m_leftVisibleColumn, the FrameUpdate() should remove tiles
		m_leftVisibleColumn = ( int )( ( PugCamera.leftEdge - transform.position.x ) / TILE_SIZE ) - 3;//UNSAFE_HARDCODEAdditionalDeletedTileColumns;
		// Example: leftEdge 200 gives 1 - 3 = -2, which clamps to 0.
		m_leftVisibleColumn = Mathf.Clamp( m_leftVisibleColumn, 0, m_groundPanel[0].width - 1 );

		// when the camera is drawing more above the top edge, it means rows must be added to the block
		m_topVisibleRow = ( int )( ( PugCamera.topEdge - transform.position.y ) / TILE_SIZE ) + 2;//UNSAFE_HARDCODETilesDrawneAboveInRowsToMask;
		m_topVisibleRow = Mathf.Clamp( m_topVisibleRow, -1, m_groundPanel[0].height - 1 );

		// when the camera is is drawing much more below than m_bottomVisibleRow, the FrameUpdate() should remove tiles
		m_bottomVisibleRow = -2 + ( int )( ( PugCamera.bottomEdge - transform.position.y ) / TILE_SIZE ); //UNSAFE_HARDCODETilesDrawnBelowInRowsToMask
		m_bottomVisibleRow = Mathf.Clamp( m_bottomVisibleRow, 0, 
 											m_groundPanel[0].height - 1 );
	}

	void FillInTop() {

		if ( dummyBlock ) {
			return;
		}

		// Queues the rows above the drawn range over columns already loaded. Example: drawn top 5
		// and visible top 8 queue rows 6 to 8.
		if ( m_columnIndexInstantiated >= 0 && m_mostTopRowDrawn < m_topVisibleRow ) {
			for (int i = 0; i < m_groundPanel.Length; i++) {
				LoadGroundTiles(m_groundPanel[i], m_leftVisibleColumn, m_mostTopRowDrawn + 1, m_columnIndexInstantiated, m_topVisibleRow);
			}
			m_mostTopRowDrawn = m_topVisibleRow;
		}
	}

	void FillInBottom() {

		if ( dummyBlock ) {
			return;
		}

		// Queues the rows from the visible bottom up to just below the drawn bottom, over columns
		// already loaded.
		if ( m_columnIndexInstantiated >= 0 && m_mostBottomRowDrawn > m_bottomVisibleRow ) {
			for (int i = 0; i < m_groundPanel.Length; i++) {
				LoadGroundTiles(m_groundPanel[i], m_leftVisibleColumn, m_bottomVisibleRow, m_columnIndexInstantiated, m_mostBottomRowDrawn - 1);
			}
			m_mostBottomRowDrawn = m_bottomVisibleRow;
		}
	}

	void FillInRight() {

		if ( dummyBlock ) {
			return;
		}

		// Queues the new columns over the full drawn row range. FillTiles runs this after top and
		// bottom, so the new columns get the updated height and no cell is queued twice.
		if ( m_rightVisibleColumn > m_columnIndexInstantiated ) {
			for (int i = 0; i < m_groundPanel.Length; i++) {
				LoadGroundTiles(m_groundPanel[i], m_columnIndexInstantiated + 1, m_mostBottomRowDrawn, m_rightVisibleColumn, m_mostTopRowDrawn);
			}
			m_columnIndexInstantiated = m_rightVisibleColumn;
		}
	}

	void ReturnLeftTilesToTileFactory() {

		if ( dummyBlock ) {
			return;
		}

		// Objects are returned once they lie more than one camera width left of the left edge.
		float worldLeftEdge = PugCamera.leftEdge - PugCamera.width;
		while ( m_tileQueue.Count > 0 && m_tileQueue.Peek().transform.position.x < worldLeftEdge ) { //PeriodClean
			TileFactory.instance.ReturnTileToPool( m_tileQueue.Dequeue() );
		}

		while ( m_tileArtQueue.Count > 0 && m_tileArtQueue.Peek().transform.position.x < worldLeftEdge ) { //PeriodClean
			TileArtFactory.instance.ReturnTileToPool( m_tileArtQueue.Dequeue() );
		}
	}

	/// <summary>
	/// Needs at least one panel, with panel 0 holding at least one end anchor; parent is expected
	/// to be a TerrainManager.
	/// </summary>
	public void Init( HierarchyFrameUpdate parent ) {

		if ( dummyBlock ) {
			return;
		}

		m_blockTrans = transform;
		difficulty = m_groundPanel[0].difficulty;

		startAnchor = (new GameObject("startAnchor")).transform;
		startAnchor.parent = transform;
		// Anchors are stored in cell units; for example a start anchor of (3, 2) becomes local
		// (384, 256, 0).
		startAnchor.localPosition = TILE_SIZE * new Vector3((float)m_groundPanel[0].startAnchor.x, (float)m_groundPanel[0].startAnchor.y, 0.0f);
		
		endAnchor = (new GameObject("endAnchor")).transform;
		endAnchor.parent = transform;
		endAnchor.localPosition = TILE_SIZE * new Vector3((float)m_groundPanel[0].endAnchors[0].x, (float)m_groundPanel[0].endAnchors[0].y, 0.0f);
		
		// Queues are created only when null, since Exit nulls them and a later Init makes new
		// ones.
		if ( m_tileQueue == null ) {
            m_tileQueue = new Queue<TerrainTile>();
        }
		
		if ( m_tileArtQueue == null ) {
			m_tileArtQueue = new Queue< TileArt >();
		}
		
		if ( m_groundTilesToCreate == null ) {
            m_groundTilesToCreate = new Queue<GroundTileData>();
        }

		m_parent = parent as TerrainManager;
		transform.parent = m_parent.transform;

		string filename = groundPanel[0].filename;

		// Builds a stamp collection only when the factory has one for panel 0's filename, and
		// places it at that prefab's stored local position.
		if ( StampFactory.instance.HasStampCollection( filename ) ) {
			m_currentStampCollection = Instantiate( StampFactory.instance.GetStampCollectionPrefab( filename ) ) as StampCollection;
			m_currentStampCollection.transform.parent = transform;
			m_currentStampCollection.transform.localPosition = m_currentStampCollection.localPosition;
			m_currentStampCollection.Init();
		}

		m_initialized = true;		
	}

	// this is to ensure that the edge indexes are known so this object can be compared against other terrain blocks
	public void ForceFullInstantiation() {
		
		if ( dummyBlock ) {
			return;
		}

		if ( !m_initialized ) {
			return;
		}
		// Only queues cells; they become objects on the next FillTiles.
		FindScreenEdgeIndexes();
		
		FillInTop();
		FillInBottom();
		FillInRight();
	}
	
	void CullTiles() {
		ReturnLeftTilesToTileFactory();
	}
	
	void FillTiles() {
		FillInTop();
		FillInBottom();
		FillInRight();

        // Drains the whole queue in one frame.
        while (m_groundTilesToCreate.Count > 0) {
            ProcessGroundTile( m_groundTilesToCreate.Dequeue() );
        }
	}

	public void FrameUpdate() {

		if ( dummyBlock ) {
			return;
		}

		FindScreenEdgeIndexes();

		// Filling runs before culling, and culling waits until no queued cells remain.
		FillTiles();	
		if (m_groundTilesToCreate.Count <= 0) {
			CullTiles();
		}

		if ( m_currentStampCollection != null ) {
			m_currentStampCollection.FrameUpdate();
		}
	}

	/// <summary>
	/// Example: base (1000, 0) with x 3 and y 2 gives (1384, 256, 0); z is always 0.
	/// </summary>
	static Vector3 TilePos(Vector3 basePos, int x, int y) { //PugUtility
		return new Vector3( basePos.x + x * TILE_SIZE, basePos.y + y * TILE_SIZE, 0.0f);
	}

	public void EditorLoadGround() {
		// Builds every cell of every panel at once, without the camera or Init, and creates the
		// objects immediately.
		m_groundTilesToCreate = new Queue<GroundTileData>();
		m_tileQueue = new Queue<TerrainTile>();
		m_tileArtQueue = new Queue< TileArt>();

		m_blockTrans = transform;

		for (int i = 0; i < m_groundPanel.Length; i++) {
			LoadGroundTiles(m_groundPanel[i], 0, 0, m_groundPanel[i].width - 1, m_groundPanel[i].height - 1);
		}
		
		while (m_groundTilesToCreate.Count > 0) {
			
			ProcessGroundTile(m_groundTilesToCreate.Dequeue());
		}
	}

	void LoadGroundTiles(GroundPanel gpanel, int left, int bottom, int right, int top) {

		if ( dummyBlock ) {
			return;
		}

		// Only enqueues; the objects are built later by ProcessGroundTile.
		foreach (GroundTileData tileData in gpanel.GetTiles(left, bottom, right, top)) {
			m_groundTilesToCreate.Enqueue(tileData);
		}
	}
	
	void ProcessGroundTile(GroundTileData tileData) {
		Vector3 panelPos = m_blockTrans.position;
		// Cells are handled in this order: TileArt (by type or by a TileArt component on its
		// prefab), pooled terrain tile, baddie, then any other prefab.
		if (TileArt.isTileArt(tileData.type) || (PrefabFactory.instance.GetPrefab(tileData.type).GetComponent<TileArt>() != null)) {
		
			TileArt tileGround = TileArtFactory.instance.GetTile(tileData.type);
			tileGround.transform.position = TilePos(panelPos, tileData.x, tileData.y);
			
			// In play, pooled tiles are not parented under the block.
			if ( !Application.isPlaying ) {
				tileGround.transform.parent = m_blockTrans;
			}
			
			m_tileArtQueue.Enqueue(tileGround);
		}
		else if ( TerrainTile.isTile( tileData.type) )  {

			TerrainTile tileGround = TileFactory.instance.GetTile(tileData.type);
			tileGround.transform.position = TilePos(panelPos, tileData.x, tileData.y);
			
			if ( !Application.isPlaying ) {
				tileGround.transform.parent = m_blockTrans;
			}
			
			m_tileQueue.Enqueue(tileGround);
		} else if (BaddieManager.IsBaddie(tileData.type)) {

			// Baddies are not instantiated here; the prefab's Baddie, from the root or a child, is
			// passed with the cell's world position to BaddieLoadedEvent listeners.
			Baddie newBaddie = PrefabFactory.instance.GetPrefab( tileData.type ).GetComponent< Baddie >();

			if ( newBaddie == null ) {
	
				newBaddie = PrefabFactory.instance.GetPrefab( tileData.type ).GetComponentInChildren< Baddie >();

				DispatchBaddieLoadedEvent( newBaddie, TilePos(panelPos, tileData.x, tileData.y) );

			} else {

				DispatchBaddieLoadedEvent( PrefabFactory.instance.GetPrefab( tileData.type ).GetComponent< Baddie >(), TilePos( panelPos, tileData.x, tileData.y ) );
			}

		} else {

			Component newGround = PrefabFactory.instance.GetInstantiatedComponent( tileData.type );

			if ( newGround != null ) {

				newGround.transform.position = TilePos( panelPos, tileData.x, tileData.y );

				if ( newGround is QuameVio.ObjectLifecycle.Poolable ) {

					QuameVio.ObjectLifecycle.Poolable newPoolableGround = newGround as QuameVio.ObjectLifecycle.Poolable;
					
					// The new delegate removes the object from m_activeObjects and then runs any
					// delegate it already had.
					System.Action existingDel = newPoolableGround.deletionDelegate;
					newPoolableGround.deletionDelegate = () =>
					{
						m_activeObjects.Remove( (newPoolableGround as Component).gameObject.GetInstanceID( ) );

						if (existingDel != null) {
							existingDel();
						}
					};
					
					// Keyed by instance ID; Dictionary.Add throws if the same ID is added twice.
					m_activeObjects.Add( newGround.gameObject.GetInstanceID(), newPoolableGround );

					if ( !Application.isPlaying ) {
						newGround.transform.parent = m_blockTrans;
					}

				} else {
					newGround.transform.parent = m_blockTrans;
				}

			} else {

				// A prefab with no component to return is always parented under the block and is
				// not tracked in m_activeObjects.
				GameObject newGameObject = PrefabFactory.instance.GetInstantiated( tileData.type );
				Debug.Log( "[" + Time.time + this.GetType() + "] Adding " + tileData.type );
				newGameObject.transform.parent = m_blockTrans;
				newGameObject.transform.position = TilePos( panelPos, tileData.x, tileData.y );
			}
		}
	}

	public void Exit() {

		if ( dummyBlock ) {
			return;
		}

		// Everything built from the queues goes back to its pool, whatever its position.
		while ( m_tileQueue.Count > 0 ) {
			TileFactory.instance.ReturnTileToPool( m_tileQueue.Dequeue() );
		}

		while ( m_tileArtQueue.Count > 0 ) {
			TileArtFactory.instance.ReturnTileToPool( m_tileArtQueue.Dequeue() );
		}

		m_groundTilesToCreate.Clear();
		m_tileQueue = null;
		m_tileArtQueue = null;
		m_groundTilesToCreate = null;
		m_initialized = false;

		if ( m_currentStampCollection != null ) {
			m_currentStampCollection.Exit();
		}

		// Removing from a Dictionary while enumerating it throws, so the loop runs over the old
		// one while each deletion delegate removes from the fresh, empty one.
		var objectsToDelete = m_activeObjects;
		m_activeObjects = new Dictionary< int, QuameVio.ObjectLifecycle.Poolable >();

		// because they each have a delegate that will try to remove themselves from the activeObjects dictionary-- maybe there should be a list to do so in the future?
		foreach(QuameVio.ObjectLifecycle.Poolable obj in objectsToDelete.Values) {
			if ( obj != null ) {
				obj.Delete();
			}
		}
	}

	/// <summary>
	/// World units per grid cell in both x and y.
	/// </summary>
	static readonly float TILE_SIZE = 128.0f;

	/// <summary>
	/// Poolable objects built by ProcessGroundTile, keyed by instance ID, so Exit can delete them.
	/// </summary>
	Dictionary< int, QuameVio.ObjectLifecycle.Poolable > m_activeObjects = new Dictionary< int, QuameVio.ObjectLifecycle.Poolable >( );

	void DispatchBaddieLoadedEvent( Baddie newBaddie, Vector3 offset ) {

		if ( dummyBlock ) {
			return;
		}

		// Does nothing when no listener is attached.
		if ( BaddieLoadedEvent != null ) {
			BaddieLoadedEvent( newBaddie, offset );
		}
	}
}
