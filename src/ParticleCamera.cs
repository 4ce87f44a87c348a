/*
 * Turns this orthographic camera into a manual renderer that draws into its own half-resolution
 * render texture. A coroutine renders it once per frame and restores whichever render texture was
 * active before. The texture is destroyed with the component.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (Camera))]
public class ParticleCamera : MonoBehaviour {

	RenderTexture _renderTexture;

	void Awake () {
		if (!GetComponent<Camera>().orthographic) {
			Debug.LogError("The particle camera must be orthographic in order to work.");
		}
		
		// Orthographic size is half the view height in world units, so Screen.height / 2 makes one
		// unit match one screen pixel; for example, 1080 gives 540.
		GetComponent<Camera>().orthographicSize = Screen.height / 2;
		_renderTexture = new RenderTexture(Screen.width / 2, Screen.height / 2, 16);
		GetComponent<Camera>().targetTexture = _renderTexture;

		StartCoroutine(RenderParticles());

		// disable the camera once its set up; the coroutine renders it by hand
		GetComponent<Camera>().enabled = false;
	}

	void OnDestroy () {
		Destroy(_renderTexture);
	}
	
	IEnumerator RenderParticles () {
		while (true) {
			// render the particle camera
			RenderTexture currentRT = RenderTexture.active;
			RenderTexture.active = GetComponent<Camera>().targetTexture;
			GetComponent<Camera>().Render();
			RenderTexture.active = currentRT;
			
			yield return new WaitForEndOfFrame();
		}
	}
}
