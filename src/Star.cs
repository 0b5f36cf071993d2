/*
 * Tracks, in PlayerPrefs, how many star-reward tiers have been claimed, and lights trans_StarLight
 * when the next unclaimed tier's star requirement is met. rewardRank and rewardRequireInfo are
 * parallel '|'-separated integer lists. A tier is unclaimed while the stored count is below its
 * rewardRank entry. Its rewardRequireInfo entry is the star total, summed over levels 1 to
 * GetOpendedLevel, that lights the indicator. StarPopup reads the same lists through the static
 * instance and calls SetStarLight after each claim.
 */
using UnityEngine;
using UnityEngine.UI;

public class Star : MonoBehaviour {

    public Transform trans_StarLight;

    public string rewardRank;
    public string rewardRequireInfo;   
    public string rewardInfo;

    //单例类
    private static Star _instance;

    /// <summary>
    /// Persisted under the key "StarRwarded"; the first read creates it at 0, and every write is
    /// saved at once.
    /// </summary>
    public int CurStarRewarded
    {
        get
        {
            if (!PlayerPrefs.HasKey("StarRwarded"))
            {
                PlayerPrefs.SetInt("StarRwarded", 0);
                PlayerPrefs.Save();
            }
            return PlayerPrefs.GetInt("StarRwarded");
        }
        set
        {
            if (!PlayerPrefs.HasKey("StarRwarded"))
            {
                PlayerPrefs.SetInt("StarRwarded", 0);
                PlayerPrefs.Save();
            }
            PlayerPrefs.SetInt("StarRwarded", value);
            PlayerPrefs.Save();
        }
    }

     /// <summary>
     /// Lazily resolves the first Star in the scene; a hidden, unsaved GameObject is made to carry
     /// a new one only if none exists.
     /// </summary>
     public static Star instance
     {
         get
         {
             if (_instance == null)
             {
                 _instance = FindObjectOfType<Star>();
                 if (_instance == null)
                 {
                     GameObject go = new GameObject();
                     go.hideFlags = HideFlags.HideAndDontSave;
                     _instance = go.AddComponent<Star>();
                 }
             }
             return _instance;
         }
     }

    // Use this for initialization
    void Start () {
		SetStarLight();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    //设置StarLight显示
    public void SetStarLight()
    {
        trans_StarLight.gameObject.SetActive(false);
        string[] rewardRanks = rewardRank.Split('|');
        for (int i = 0; i < rewardRanks.Length; i++)
        {
            int star = int.Parse(rewardRanks[i]);
            // Only the first tier whose rank exceeds the claimed count is checked. For example,
            // rewardRank "1|2|3" with 1 claimed stops at index 1, and the light stays hidden if
            // every tier is passed.
            if (CurStarRewarded < star)
            {
                string[] allRewardRequireInfo = rewardRequireInfo.Split('|');
                if(allRewardRequireInfo.Length >= i + 1)
                {
                    int eachRewardRequireInfo = int.Parse(allRewardRequireInfo[i]);
                    int curInfo = 0;
                    for (int j = 1; j <= GameData.instance.GetOpendedLevel(); j++)
                    {
                        curInfo += GameData.instance.GetLevelStar(j);
                    }
                    if(curInfo >= eachRewardRequireInfo)
                    {
                        trans_StarLight.gameObject.SetActive(true);
                    }
                }
                
                break;
            }
        }
    }
}
