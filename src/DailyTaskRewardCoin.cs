/*
 * Flies a UI coin from a world-space point to the coin's authored local position over 0.44
 * seconds, along an arc, and enlarges it each frame. When the flight ends, it destroys this whole
 * object. Show must be called after the coin is in place, because it reads the coin's current
 * local position as the destination before moving the coin to the start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class DailyTaskRewardCoin : MonoBehaviour {

	public Transform trans_Coin;

	private Vector3 startPos;
	private Vector3 endPos;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void Show(Vector3 in_startPos){
		endPos = trans_Coin.localPosition;
		// The caller passes a world position, which is converted into this object's local space so
		// it can be interpolated against endPos.
		startPos = transform.InverseTransformPoint( in_startPos );
		trans_Coin.transform.localPosition = startPos;

		StartCoroutine (show ());
	}

	IEnumerator show(){
		Vector3 bending = new Vector3( 1, 1, 0 );
		float timeToTravel = 0.44f;
		float timeStamp = Time.time;

		while (Time.time < timeStamp + timeToTravel) {
			Vector3 currentPos = Vector3.Lerp (startPos, endPos, (Time.time - timeStamp) / timeToTravel);
			
			// 当 Time.time - timeStamp / timeToTravel = 1 时，sin值 = 0、即当运动结束时，bend会恢复0
			currentPos.x += bending.x * Mathf.Sin (Mathf.Clamp01 ((Time.time - timeStamp) / timeToTravel) * Mathf.PI);
			currentPos.y += bending.y * Mathf.Sin (Mathf.Clamp01 ((Time.time - timeStamp) / timeToTravel) * Mathf.PI);
			currentPos.z += bending.z * Mathf.Sin (Mathf.Clamp01 ((Time.time - timeStamp) / timeToTravel) * Mathf.PI);

			trans_Coin.transform.localPosition = currentPos;
			this.trans_Coin.gameObject.GetComponent<RectTransform> ().sizeDelta += new Vector2 (1.4f, 1.4f);
			yield return null;
		}

		Destroy (this.gameObject);
	}
}
