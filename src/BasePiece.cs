/*
 * Builds a quad mesh for a board piece on wake-up and scales it to the board's tile width. It
 * keeps the piece across scene loads only while the "Sliders" scene is reloaded at the same game
 * level it was created in. The board sets its draw order from its grid position.
 */
using UnityEngine;

public class BasePiece : MonoBehaviour {
	
	public Material pieceMaterial;
	public float pieceHeight;
    public Vector3 positionOffset;

	private MeshRenderer _renderer;
    private int currentGamelevel;
	
	void Awake() 
	{
        currentGamelevel = GameVariables.level;
        DontDestroyOnLoad(gameObject);
        
		_renderer = gameObject.AddComponent<MeshRenderer>();	
		MeshFilter _filter = gameObject.AddComponent<MeshFilter>();
		Mesh _mesh = new Mesh();
		// The top edge is fixed at 0.5, so the quad's height equals pieceHeight: with pieceHeight
		// 1.5, yVert is -1 and the quad spans -1 to 0.5.
		float yVert = -(pieceHeight-0.5f);
		_mesh.vertices = new[] {
			new Vector3(-0.5f,yVert,0f),	//bottom left
			new Vector3(-0.5f,0.5f,0f),		//top left
			new Vector3(0.5f,0.5f,0f),		//top right
			new Vector3(0.5f, yVert,0f)};	//bottom right	
		_mesh.uv = new[] {
			new Vector2(0f,0f),				//bottom left
			new Vector2(0f,1f),				//top left
			new Vector2(1f,1f),				//top right
			new Vector2(1f,0f)};			//bottom right
		_mesh.triangles = new[] {0,1,2,2,3,0};
		
		_mesh.RecalculateBounds();
		_mesh.RecalculateNormals();
		_mesh.Optimize();
		
		_filter.mesh = _mesh;
		 _renderer.material = pieceMaterial;
		transform.localScale = new Vector3(GameBoard.Instance.tileWidth,GameBoard.Instance.tileWidth,GameBoard.Instance.tileWidth);
	}
	
    void OnLevelWasLoaded(int level)
    {
        Debug.Log("Dev : BasePiece OnLevelWasLoaded");
        // The level captured in Awake is compared here, so a reload of "Sliders" at a different
        // level, or any other scene, removes the piece.
        if(Application.loadedLevelName != "Sliders"
            || GameVariables.level != currentGamelevel)
        {
            DestroyImmediate(gameObject);
        }
    }
	
	public void SetRenderQueue(int columns, int rows, int X, int Y)
	{
		// Pieces further along X+Y draw earlier: on a 5x5 board, (0,0) gets 3007 and (4,4) gets
		// 2999.
		_renderer.material.renderQueue = 3000 + columns + rows - 2 - (X+Y) - 1;
	}
	
	
}
