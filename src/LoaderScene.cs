/*
 * Loads the scene named "main" asynchronously when this component starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoaderScene : MonoBehaviour {

	// Use this for initialization
	IEnumerator Start () {
		yield return SceneManager.LoadSceneAsync("main");
	}
}
