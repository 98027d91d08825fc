using UnityEngine;
using System.Collections;

/// <summary>
/// Runs coroutines on a separate scene object named "CoroutineTask", so StopAllCoroutines on the
/// caller does not stop them. The object belongs to the current scene and goes with it on a level
/// load, ending its coroutines.
/// </summary>
public class CoroutineTask : MonoBehaviour
{
	private static CoroutineTask runner;
	
	public static Coroutine StartManagedCoroutine(IEnumerator routine)
	{
		// A destroyed runner (previous scene) tests false, so a new one is made for this scene.
		if(!runner)
		{
			GameObject runnerObject = new GameObject("CoroutineTask");
			runner = runnerObject.AddComponent<CoroutineTask>();
		}
		return runner.StartCoroutine(routine);
	}
}
