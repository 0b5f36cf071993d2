/*
 * Show flies trans_Baoxiang along an arc from a world point to its authored local position while
 * it grows. It then sets the Animator's isPlay flag, waits one second, and calls ShowReward.
 * ShowReward lays out the slot's items, and if this slot is the claimable one, it grants the items
 * through SaveData, fires onClaimPrize, and saves the claim to PlayerPrefs. rewardIndex is
 * 0-based, so it is compared against availableReward as rewardIndex+1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class DailyTreasureRewardsImpl : MonoBehaviour {

	public Transform trans_Bg;
	public Transform trans_Baoxiang;
	public Transform trans_ClaimButton;

	[HideInInspector]
	public Vector3 startPos;
	[HideInInspector]
	public Vector3 endPos;
	[HideInInspector]
	public int rewardIndex;

	public System.Collections.Generic.List<Transform> rewardNodeList;
	public System.Collections.Generic.List<Image> rewardImageList;
	public System.Collections.Generic.List<Text> rewardTextList;
	public System.Collections.Generic.List<Sprite> rewardImageSpriteList;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}

	public void Show(Vector3 in_startPos, int index){
		rewardIndex = index;
		endPos = trans_Baoxiang.localPosition;
		startPos = transform.InverseTransformPoint( in_startPos );
		trans_Baoxiang.transform.localPosition = startPos;
		// The size is reset to 100x100 here because the coroutine adds 5 on each axis every frame.
		this.trans_Baoxiang.gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (100, 100);

		StartCoroutine (show ());
	}

	IEnumerator show(){
		Vector3 bending = new Vector3( 1, 1, 0 );
		float timeToTravel = 0.8f;
		float timeStamp = Time.time;

		while (Time.time < timeStamp + timeToTravel) {
			// The fraction goes from 0 toward 1 over 0.8 seconds. At 0.4 seconds it is 0.5, so the
			// point is halfway and sin(0.5π)=1 adds the arc's peak offset of 1 unit on both x and
			// y.
			Vector3 currentPos = Vector3.Lerp (startPos, endPos, (Time.time - timeStamp) / timeToTravel);
			
			// 当 Time.time - timeStamp / timeToTravel = 1 时，sin值 = 0、即当运动结束时，bend会恢复0
			currentPos.x += bending.x * Mathf.Sin (Mathf.Clamp01 ((Time.time - timeStamp) / timeToTravel) * Mathf.PI);
			currentPos.y += bending.y * Mathf.Sin (Mathf.Clamp01 ((Time.time - timeStamp) / timeToTravel) * Mathf.PI);
			currentPos.z += bending.z * Mathf.Sin (Mathf.Clamp01 ((Time.time - timeStamp) / timeToTravel) * Mathf.PI);

			trans_Baoxiang.transform.localPosition = currentPos;
			this.trans_Baoxiang.gameObject.GetComponent<RectTransform> ().sizeDelta += new Vector2 (5, 5);
			yield return null;
		}

		this.trans_Baoxiang.gameObject.GetComponent<Animator>().SetBool("isPlay",true);

		yield return new WaitForSeconds(1);

		ShowReward();
	}

	public void ShowReward(){
		this.trans_Bg.gameObject.SetActive (true);
		this.trans_ClaimButton.gameObject.SetActive (true);

		// Each reward entry is a '|'-separated list of items, each written as name:count.
		string[] itemArr = DailyRewards.instance.rewards[rewardIndex].Split('|');

		// This is half the row width plus 40, for items 80 wide with 40 between them. For 3 items
		// it is (240+80)/2+40 = 200, so the positions below come out at -120, 0 and 120.
		float posStart = (80*itemArr.Length+40*(itemArr.Length-1))/2 + 40;

		for(int i=0; i<itemArr.Length; ++i){
			this.rewardNodeList [i].gameObject.SetActive (true);
			Vector3 tmpPos = rewardNodeList[i].localPosition;
			float posx =  (80*(i+1)+40*i)  - posStart ;
			rewardNodeList[i].localPosition = new Vector3(posx, tmpPos.y, tmpPos.z);
			string[] arr = itemArr[i].Split(':');
			// An item is granted only when this slot is the claimable one. An item without exactly
			// one ':' is shown but not granted, and a non-integer count makes int.Parse throw.
			if(arr.Length == 2 && (DailyRewards.instance.availableReward == rewardIndex+1) ) {
				SaveData(arr[0],int.Parse(arr[1]), i);
			}
		}

		if(DailyRewards.instance.availableReward == rewardIndex+1){
			if( DailyRewards.instance.onClaimPrize != null){
				DailyRewards.instance.onClaimPrize(rewardIndex+1);
			}
		}

		if(DailyRewards.instance.availableReward == rewardIndex+1){
			// Date drops the time of day, so the stored value is midnight of that day, in the
			// round-trip "O" format. It is written before Init is called.
			PlayerPrefs.SetInt("LastReward", rewardIndex+1);
			string s = DailyRewards.instance.timer.Date.ToString("O");
			PlayerPrefs.SetString("LastRewardTime", s);
			
			DailyRewards.instance.Init();

			AudioManager.instance.CoinAddAudio ();
		}

		// This runs even when nothing was claimed, such as when a past slot is being viewed.
		DailyRewards.instance.CheckRewards();
	}

	/// <summary>
	/// Sets the label to "+num". For a known spName, it uses the sprite at the matching index (0
	/// for goldsp, 1–5 for props_1–5, 6–8 for beginprops_1–3) and adds num to that GameData total.
	/// Any other name changes only the label.
	/// </summary>
	public void SaveData(string spName, int num , int index){
		rewardTextList [index].text = "+" + num.ToString ();
		if (spName == "goldsp") {
			rewardImageList [index].overrideSprite = rewardImageSpriteList [0];
			GameData.instance.SavePlayerCoin (GameData.instance.GetPlayerCoin () + num);

			// The coin label is refreshed only when an object named MapScene exists.
			if(GameObject.Find("MapScene")){
				GameObject.Find("MapScene").GetComponent<MapScene>().UpdateCoinAmountLabel();
			}
		}
		if (spName == "props_1") {
			rewardImageList [index].overrideSprite = rewardImageSpriteList [1];
			GameData.instance.SaveSingleBreaker (GameData.instance.GetSingleBreaker () + num);
		}
		if (spName == "props_2") {
			rewardImageList [index].overrideSprite = rewardImageSpriteList [2];
			GameData.instance.SaveColumnBreaker (GameData.instance.GetColumnBreaker () + num);
		}
		if (spName == "props_3") {
			rewardImageList [index].overrideSprite = rewardImageSpriteList [3];
			GameData.instance.SaveRowBreaker (GameData.instance.GetRowBreaker () + num);
		}
		if (spName == "props_4") {
			rewardImageList [index].overrideSprite = rewardImageSpriteList [4];
			GameData.instance.SaveRainbowBreaker (GameData.instance.GetRainbowBreaker () + num);
		}
		if (spName == "props_5") {
			rewardImageList [index].overrideSprite = rewardImageSpriteList [5];
			GameData.instance.SaveOvenBreaker (GameData.instance.GetOvenBreaker () + num);
		}
		if (spName == "beginprops_1") {
			rewardImageList [index].overrideSprite = rewardImageSpriteList [6];
			GameData.instance.SaveBeginFiveMoves (GameData.instance.GetBeginFiveMoves () + num);
		}
		if (spName == "beginprops_2") {
			rewardImageList [index].overrideSprite = rewardImageSpriteList [7];
			GameData.instance.SaveBeginRainbow (GameData.instance.GetBeginRainbow () + num);
		}
		if (spName == "beginprops_3") {
			rewardImageList [index].overrideSprite = rewardImageSpriteList [8];
			GameData.instance.SaveBeginBombBreaker (GameData.instance.GetBeginBombBreaker () + num);
		}
	}

	public void ButtonClickAudio(){
		AudioManager.instance.ButtonClickAudio ();
	}
}
