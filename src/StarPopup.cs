/*
 * Drives the star-reward chest popup. On Start it finds the first unclaimed tier from Star's
 * lists, shows its star requirement, and offers a claim button once the player's total level stars
 * reach it. Claiming plays the chest animation and, after one second, lays out that tier's items
 * from Star.rewardInfo. The player then takes the rewards as listed or, through a rewarded video,
 * doubled. Either path credits GameData, advances Star's claimed counter, refreshes its light and
 * closes the popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StarPopup : MonoBehaviour {

    public Animator animator_Baoxiang;
    public Text text_RewardRequireInfo;
    public Transform trans_RequireInfo1;
    public Transform trans_RequireIndo2;
    public Transform trans_ClaimButton;
    public Transform trans_DoubleRewardButton;
    public Transform trans_ReceiveButton;
    public Transform trans_RewardNode;
    public List<Transform> transList_Reward;
    public List<Image> imageList_RewardImg;
    public List<Text> textList_RewardTxt;
    public List<Sprite> spriteList_RewardSprite;

    /// <summary>
    /// Index of the tier whose requirement was met in Init. It is set only there, and ShowReward,
    /// GetDoubleReward and ButtonClick_Receive read it to pick the same '|' entry of rewardInfo.
    /// </summary>
    int meetRequireIndex;

    // Use this for initialization
    void Start () {
        Init();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Init()
    {
        string[] allRewardRank = Star.instance.rewardRank.Split('|');
        for (int i = 0; i < allRewardRank.Length; i++)
        {
            int star = int.Parse(allRewardRank[i]);
            // Same tier search as Star.SetStarLight: it stops at the first tier whose rank exceeds
            // the claimed count, whether or not that tier's requirement is met.
            if (Star.instance.CurStarRewarded < star)
            {
                string[] allRewardRequireInfo = Star.instance.rewardRequireInfo.Split('|');
                if (allRewardRequireInfo.Length >= i + 1)
                {
                    int eachRewardRequireInfo = int.Parse(allRewardRequireInfo[i]);
                    text_RewardRequireInfo.text = eachRewardRequireInfo.ToString();
                    int curInfo = 0;
                    for (int j = 1; j <= GameData.instance.GetOpendedLevel(); j++)
                    {
                        curInfo += GameData.instance.GetLevelStar(j);
                    }
                    if (curInfo >= eachRewardRequireInfo)
                    {
                        MeetRewardRequire();
                        meetRequireIndex = i;
                    }
                }

                break;
            }

            // Reached on the last index only when no tier broke out of the loop, that is, when
            // every tier is already claimed, so the requirement view is swapped for the second
            // info node.
            if(i == allRewardRank.Length - 1)
            {
                trans_RequireInfo1.gameObject.SetActive(false);
                trans_RequireIndo2.gameObject.SetActive(true);
            }
        }
    }

    public void MeetRewardRequire()
    {
        trans_ClaimButton.gameObject.SetActive(true);
    }

    public void ButtonClick_Claim()
    {
        trans_ClaimButton.gameObject.SetActive(false);
        animator_Baoxiang.SetBool("isPlay", true);
        StartCoroutine(ShowReward());
    }

    IEnumerator ShowReward()
    {
        // Waits one second of scaled game time before the rewards appear, while the chest
        // animation started by ButtonClick_Claim plays.
        yield return new WaitForSeconds(1);
        trans_RewardNode.gameObject.SetActive(true);
        string[] allRewardInfo = Star.instance.rewardInfo.Split('|');
        // A tier's reward is a '+'-separated list of "name:count" items. transList_Reward and the
        // text and image lists need at least as many entries as the tier has items.
        string[] rewardItems = allRewardInfo[meetRequireIndex].Split('+');

        // Centres n slots 80 wide with 40 gaps around x = 0. For n = 3 the row is 320 wide,
        // halfTotalWidth is 200, and the slots land at -120, 0 and 120; the extra 40 turns each
        // slot's right edge into its centre.
        float halfTotalWidth = (80 * rewardItems.Length + 40 * (rewardItems.Length - 1)) / 2f + 40;

        for (int i = 0; i < rewardItems.Length; i++)
        {
            transList_Reward[i].gameObject.SetActive(true);
            Vector3 localPos = transList_Reward[i].localPosition;
            float posX = 80 * (i + 1) + 40 * i - halfTotalWidth;
            transList_Reward[i].localPosition = new Vector3(posX, localPos.y, localPos.z);

            // Items without exactly one ':' keep their activated, positioned slot but get no text
            // or sprite. Names matching no branch keep the image's current sprite.
            string[] eachReward = rewardItems[i].Split(':');
            if (eachReward.Length == 2)
            {
                string spName = eachReward[0];
                int num = int.Parse(eachReward[1]);
                textList_RewardTxt[i].text = "+" + num.ToString();
                if (spName == "goldsp")
                {
                    imageList_RewardImg[i].overrideSprite = spriteList_RewardSprite[0];
                }
                if (spName == "props_1")
                {
                    imageList_RewardImg[i].overrideSprite = spriteList_RewardSprite[1];
                }
                if (spName == "props_2")
                {
                    imageList_RewardImg[i].overrideSprite = spriteList_RewardSprite[2];
                }
                if (spName == "props_3")
                {
                    imageList_RewardImg[i].overrideSprite = spriteList_RewardSprite[3];
                }
                if (spName == "props_4")
                {
                    imageList_RewardImg[i].overrideSprite = spriteList_RewardSprite[4];
                }
                if (spName == "props_5")
                {
                    imageList_RewardImg[i].overrideSprite = spriteList_RewardSprite[5];
                }
                if (spName == "beginprops_1")
                {
                    imageList_RewardImg[i].overrideSprite = spriteList_RewardSprite[6];
                }
                if (spName == "beginprops_2")
                {
                    imageList_RewardImg[i].overrideSprite = spriteList_RewardSprite[7];
                }
                if (spName == "beginprops_3")
                {
                    imageList_RewardImg[i].overrideSprite = spriteList_RewardSprite[8];
                }
            }
        }
        trans_DoubleRewardButton.gameObject.SetActive(true);
        trans_ReceiveButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Adds num to the stored amount for spName. Unknown names add nothing.
    /// </summary>
    public void SaveData(string spName, int num, int index, bool isDoubleReward = false)
    {
        // Only the doubled path rewrites the slot label, so the label shows the doubled count;
        // index must be a valid slot.
        if (isDoubleReward)
        {
            textList_RewardTxt[index].text = "+" + num.ToString();
        }
        if (spName == "goldsp")
        {
            GameData.instance.SavePlayerCoin(GameData.instance.GetPlayerCoin() + num);
            // The coin label is refreshed only when an active object named MapScene is found; the
            // saved amount changes either way.
            if(GameObject.Find("MapScene"))
            {
                GameObject.Find("MapScene").GetComponent<MapScene>().UpdateCoinAmountLabel();
            }
            
        }
        if (spName == "props_1")
        {
            GameData.instance.SaveSingleBreaker(GameData.instance.GetSingleBreaker() + num);
        }
        if (spName == "props_2")
        {
            GameData.instance.SaveColumnBreaker(GameData.instance.GetColumnBreaker() + num);
        }
        if (spName == "props_3")
        {
            GameData.instance.SaveRowBreaker(GameData.instance.GetRowBreaker() + num);
        }
        if (spName == "props_4")
        {
            GameData.instance.SaveRainbowBreaker(GameData.instance.GetRainbowBreaker() + num);
        }
        if (spName == "props_5")
        {
            GameData.instance.SaveOvenBreaker(GameData.instance.GetOvenBreaker() + num);
        }
        if (spName == "beginprops_1")
        {
            GameData.instance.SaveBeginFiveMoves(GameData.instance.GetBeginFiveMoves() + num);
        }
        if (spName == "beginprops_2")
        {
            GameData.instance.SaveBeginRainbow(GameData.instance.GetBeginRainbow() + num);
        }
        if (spName == "beginprops_3")
        {
            GameData.instance.SaveBeginBombBreaker(GameData.instance.GetBeginBombBreaker() + num);
        }
    }

    public void ButtonClickAudio()
    {
        AudioManager.instance.ButtonClickAudio();
    }

    public void ButtonClick_DoubleReward()
    {
        // Nothing is credited here. The manager gets the DoubleReward type and this popup before
        // the ad is requested, and the doubled payout is done in GetDoubleReward.
        AdmobManager.Instance.rewardType = WatchVideoRewardType.DoubleReward;
        AdmobManager.Instance.starPopup = this;
        AdmobManager.Instance.ShowRewardvideoAds();
    }

    public void GetDoubleReward()
    {
        // Both payout buttons have interactable turned off before crediting, and stay so through
        // the 0.3 s wait in Close.
        trans_DoubleRewardButton.gameObject.GetComponent<AnimatedButton>().interactable = false;
        trans_ReceiveButton.gameObject.GetComponent<AnimatedButton>().interactable = false;

        string[] allRewardInfo = Star.instance.rewardInfo.Split('|');
        string[] rewardItems = allRewardInfo[meetRequireIndex].Split('+');
        for (int i = 0; i < rewardItems.Length; i++)
        {
            string[] eachReward = rewardItems[i].Split(':');
            if (eachReward.Length == 2)
            {
                // Each item's count is doubled before saving; for example, "goldsp:50" adds 100
                // coins and the label reads +100.
                int num = int.Parse(eachReward[1]) * 2;
                SaveData(eachReward[0], num, i, true);
                AudioManager.instance.CoinAddAudio();
            }
        }
        // One claim advances the claimed counter once, whatever the tier's item count.
        Star.instance.CurStarRewarded++;
        // The counter is bumped before SetStarLight so the light is judged against the next tier.
        Star.instance.SetStarLight();

        StartCoroutine(Close());
    }

    public void ButtonClick_Receive()
    {
        // Same crediting as GetDoubleReward, but with the listed counts, and the labels are left
        // as ShowReward wrote them.
        trans_DoubleRewardButton.gameObject.GetComponent<AnimatedButton>().interactable = false;
        trans_ReceiveButton.gameObject.GetComponent<AnimatedButton>().interactable = false;

        string[] allRewardInfo = Star.instance.rewardInfo.Split('|');
        string[] rewardItems = allRewardInfo[meetRequireIndex].Split('+');
        for (int i = 0; i < rewardItems.Length; i++)
        {
            string[] eachReward = rewardItems[i].Split(':');
            if (eachReward.Length == 2)
            {
                SaveData(eachReward[0], int.Parse(eachReward[1]), i);
                AudioManager.instance.CoinAddAudio();
            }
        }
        // One claim advances the claimed counter once, whatever the tier's item count.
        Star.instance.CurStarRewarded++;
        Star.instance.SetStarLight();

        StartCoroutine(Close());
    }

    IEnumerator Close()
    {
        yield return new WaitForSeconds(0.3f);
        // Waits 0.3 s after crediting, then closes through a Popup component on this object if
        // there is one; otherwise the popup stays open.
        Popup popup = this.gameObject.GetComponent<Popup>();

        if (popup != null)
        {
            popup.Close();
        }
    }
}
