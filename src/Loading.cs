/*
 * Spinner that turns its image at 50 degrees per second about the forward axis until Hide
 * deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Loading : MonoBehaviour {
	public Image img;
	private void Update () {
		img.transform.Rotate(Vector3.forward * 1.5f, -50 * Time.deltaTime);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
