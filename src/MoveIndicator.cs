using UnityEngine;
using System.Collections;

/// <summary>
/// A hint arrow placed on one board tile.
/// </summary>
public class MoveIndicator : MonoBehaviour
{
	public int row, column;
	public Vector3 positionOffset;
	
	public void SetPosition(int row, int column)
	{
		this.row = row;
		this.column = column;
		
		// Sits on the tile, sized like it.
		GameTile tile = GameBoard.Instance.GetGameTileAt(row, column);
		transform.position = tile.transform.position + positionOffset;
		transform.localScale = tile.transform.localScale;
		
		// One queue above the tile, so the arrow draws over it.
		if(renderer != null && tile._renderer != null)
		{
			renderer.material.renderQueue = tile._renderer.material.renderQueue + 1;
		}
	}
}
