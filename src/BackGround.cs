using UnityEngine;
using System.Collections;

/// <summary>
/// Stretches the background object over the whole screen, just behind the camera's view.
/// </summary>
public class BackGround : MonoBehaviour
{
	public GameObject background;
	
	// Protected so the engine also finds it on subclasses such as MainMenuBG.
	protected void Start()
	{
		Initialize();
	}
	
	protected virtual void Initialize()
	{
		// Centred on the camera, pushed back to z 10, one unit per screen pixel.
		Vector3 cameraPosition = Camera.main.transform.position;
		background.transform.position = new Vector3(cameraPosition.x, cameraPosition.y, 10);
		background.transform.localScale = new Vector3(Screen.width, Screen.height, 1);
	}
}
