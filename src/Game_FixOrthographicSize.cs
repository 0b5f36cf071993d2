/*
 * Scales the attached orthographic camera once at Awake by how far the screen's aspect ratio
 * differs from a 720x1280 portrait layout.
 */
using UnityEngine;

public class Game_FixOrthographicSize : MonoBehaviour
{
	private float device_width;
	private float device_height;

	private float standard_width = 720f;
	private float standard_height = 1280f;

	void Awake ()
	{

		device_width = Screen.width;
		device_height = Screen.height;

		SetCameraSize ();

	}

	void SetCameraSize ()
	{
		float _ratio = 0;

		float standard_ratio = standard_width / standard_height;
		float device_ratio = device_width / device_height;

		// The larger ratio is always divided by the smaller, so _ratio is at least 1; for example,
		// 1080x2340 gives 0.5625/0.4615 ≈ 1.22.
		if (device_ratio < standard_ratio) {
			_ratio = standard_ratio / device_ratio;
		} else {
			_ratio = device_ratio / standard_ratio;
		}

		gameObject.GetComponent<Camera> ().orthographicSize *= _ratio;
	}
}
