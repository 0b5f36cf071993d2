using UnityEngine;
using UnityEngine.UI;

public class Game_FixResolution : MonoBehaviour {

	// Use this for initialization
	void Start () {

		float standard_width = 720; //기준 해상도의 너비
		float standard_height = 1280; // 기준 해상도의 높이

		float current_width = Screen.width; // 현재 해상도의 너비
		float current_height = Screen.height; // 현재 해상도의 높이

		//기준 해상도의 세로대비 가로 비율과 현재 해상도의 세로대비 가로 비율
		float standard_ratio = standard_width / standard_height;
		float current_ratio = current_width / current_height;

		// Above 1 means the screen is wider than 720x1280, e.g. 1080x1920 gives exactly 1 and
		// leaves the scaler untouched.
		float current_ratio_standard = current_ratio / standard_ratio;
		if (current_ratio_standard > 1) // 기준 해상도 너비보다 화면의 너비가 더 넓은 경우
		{
			// Example: 1440x1920 is 0.75 wide, 0.75/0.5625 ≈ 1.333, so reference becomes about
			// 960x1280 and height stays fixed.
			float new_width = standard_width * current_ratio_standard;
			gameObject.GetComponent<CanvasScaler>().referenceResolution =
				new Vector2(new_width, standard_height);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
