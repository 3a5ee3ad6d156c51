/*
 * Coroutine that survives scene changes, shows the Loading scene for a frame, loads the named
 * scene asynchronously and then destroys itself.
 */
using UnityEngine;
using System.Collections;

public class EDSceneLoader : MonoBehaviour {

	public IEnumerator InnerLoad(string name)
	{
		DontDestroyOnLoad(this.gameObject);
		
		Application.LoadLevel("Loading");

		yield return null;

		AsyncOperation async = Application.LoadLevelAsync(name);
		yield return async;

		Destroy(this.gameObject);
	}

}
