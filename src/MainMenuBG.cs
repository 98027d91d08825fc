/*
 * Scrolls the background texture sideways by 0.01 of its width per second, one step per frame, to
 * drift the clouds.
 */
using UnityEngine;
using System.Collections;

public class MainMenuBG : BackGround 
{
	protected override void Initialize()
	{
		Camera.main.orthographicSize = Screen.height * 0.5f;
		base.Initialize();
		background.renderer.material.mainTextureOffset = Vector2.zero;
		StartCoroutine(UpdateClouds());
	}
	IEnumerator UpdateClouds()
	{
		yield return null;
		Vector2 offset = background.renderer.material.mainTextureOffset;
		offset.x += Time.deltaTime * 0.01f;
		// Keeps the offset within 0 to 1.
		if (offset.x > 1f)
		{
			offset.x-=1;
		}
		background.renderer.material.mainTextureOffset = offset;
		StartCoroutine(UpdateClouds());
	}
}
