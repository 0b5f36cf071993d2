/*
 * Runs the six-row daily task reward panel. On Start, Init reads each task's saved record from
 * DailyTaskData, with the count at [1] and the state at [2]. It moves any OnGoing task whose count
 * has reached the goal in dailyTaskDataList to Finish, then redraws each row's progress text,
 * reward text and button. Each click handler parses that row's coin reward, credits it, marks the
 * row GetReward on screen and in DailyTaskData, plays the coin effect and calls
 * DailyTask.Instance.Init. Rows are matched by index 0–5 across the inspector lists and both
 * switch statements, so all of them must use the same order.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// 日常任务面板控制脚本
/// </summary>
public class DailyTaskPopup : MonoBehaviour
{

    /// <summary>
    /// 按钮对应节点图片集合
    /// </summary>
    public List<Image> imageList_InfoNode;

    /// <summary>
    /// 对应数据对应文本输出集合
    /// </summary>
    public List<Text> textList_InfoData;

    /// <summary>
    /// 对应奖励信息文本输出集合
    /// </summary>
    public List<Text> textList_InfoRewardData;

    /// <summary>
    /// 已领取奖励时显示的遮罩集合
    /// </summary>
    public List<Transform> transList_InfoMask;

    /// <summary>
    /// 对应的三个按钮状态图片集合（无法点击，可以点击，已经领取）
    /// </summary>
    public List<Sprite> spriteList_ButtonSp;

    /// <summary>
    /// 图片上的金币图片（用于执行特效）
    /// </summary>
    public List<Transform> transList_CoinImg;

    /// <summary>
    /// 领取金币特效
    /// </summary>
    public GameObject coinFxPrefab;

    /// <summary>
    /// 传入的日常任务数据，格式为“xx|0|OnGoing”，
    /// xx为完成任务所需数量，0为进度，OnGoing为进行中(Finish已经完成，GetReward已经领取)
    /// </summary>
    public List<string> dailyTaskDataList;



    // Use this for initialization
    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {

    }

    //点击音效
    public void ButtonClickAudio()
    {
        AudioManager.instance.ButtonClickAudio();
    }

    /// <summary>
    /// 更新UI
    /// </summary>
    void Init()
    {
        // The order here must match the cases in UpdateUI and UpdateDailyTaskState. The loop below
        // takes its count from dailyTaskDataList but indexes into these six entries.
        List<string[]> needDataList = new List<string[]>();

        needDataList.Add(DailyTaskData.GetDailyTaskOpeningProp());
        needDataList.Add(DailyTaskData.GetDailyTaskGameProps());
        needDataList.Add(DailyTaskData.GetDailyTaskPassLevels());
        needDataList.Add(DailyTaskData.GetDailyTaskEliminations());
        needDataList.Add(DailyTaskData.GetDailyTaskTurnWheels());
        needDataList.Add(DailyTaskData.GetDailyTaskAllTasks());

        for (int i = 0; i < dailyTaskDataList.Count; i++)
        {

            // Example: a saved record with count "12" and state "OnGoing", checked against config
            // "10|50", has 12 >= 10, so the task is stored as Finish. Tasks in Finish or GetReward
            // are never moved back by this check.
            int needNum = int.Parse(needDataList[i][1]);
            string needState = needDataList[i][2];
            string[] needArray = dailyTaskDataList[i].Split('|');

            int goalNum = int.Parse(needArray[0]);
            //更新按钮状态
            if (needState == DailyTaskState.OnGoing.ToString() && needNum >= goalNum)
            {
                UpdateDailyTaskState(i, DailyTaskState.Finish.ToString());
            }

            // UpdateUI fetches the record again through DailyTaskData instead of using the array
            // read above.
            UpdateUI(i, needArray);

        }
    }

    /// <summary>
    /// 更新具体UI
    /// </summary>
    /// <param name="index"></param>
    /// <param name="needArray"></param>
    public void UpdateUI(int index, string[] needArray)
    {
        // In dailyTaskDataList entries, field 0 is used as the goal and field 1 as the coin
        // reward. The click handlers parse that same field 1.
        string goalNum = needArray[0];
        string rewardNum = needArray[1];
        // This is a one-element placeholder. For an index outside 0–5 it is kept, and the Length
        // == 3 check below skips the row.
        string[] needTaskData = new string[1];

        switch (index)
        {
            case 0:
                needTaskData = DailyTaskData.GetDailyTaskOpeningProp();
                break;
            case 1:
                needTaskData = DailyTaskData.GetDailyTaskGameProps();
                break;
            case 2:
                needTaskData = DailyTaskData.GetDailyTaskPassLevels();
                break;
            case 3:
                needTaskData = DailyTaskData.GetDailyTaskEliminations();
                break;
            case 4:
                needTaskData = DailyTaskData.GetDailyTaskTurnWheels();
                break;
            case 5:
                needTaskData = DailyTaskData.GetDailyTaskAllTasks();
                break;

            default:
                break;
                    
        }

        
        if (needTaskData.Length == 3)
        {
            string data;
            // Any state other than OnGoing shows the goal as the progress, e.g. goal 10 gives
            // "[10/10]" even if the saved count is higher. OnGoing with count 7 shows "[7/10]".
            if (needTaskData[2] != DailyTaskState.OnGoing.ToString())
            {
                data = "[" + goalNum + "/" + goalNum + "]";
            }
            else
            {
                data = "[" + needTaskData[1] + "/" + goalNum + "]";
            }
            
            textList_InfoData[index].text = data;
            textList_InfoRewardData[index].text = rewardNum;
            UpdateButton(index, needTaskData[2]);
        }

    }

    //更新按钮状态
    void UpdateButton(int index, string in_dailyTaskState)
    {
        // OnGoing and GetReward use the same sprite and non-interactable button and differ only in
        // the mask. A state string matching none of the three leaves the row unchanged.
        if (in_dailyTaskState == DailyTaskState.OnGoing.ToString())
        {
            imageList_InfoNode[index].sprite = spriteList_ButtonSp[0];
            imageList_InfoNode[index].gameObject.GetComponent<AnimatedButton>().interactable = false;
            transList_InfoMask[index].gameObject.SetActive(false);
            
        }

        if (in_dailyTaskState == DailyTaskState.Finish.ToString())
        {
            imageList_InfoNode[index].sprite = spriteList_ButtonSp[1];
            imageList_InfoNode[index].gameObject.GetComponent<AnimatedButton>().interactable = true;
            transList_InfoMask[index].gameObject.SetActive(false);
        }

        if (in_dailyTaskState == DailyTaskState.GetReward.ToString())
        {
            imageList_InfoNode[index].sprite = spriteList_ButtonSp[0];
            imageList_InfoNode[index].gameObject.GetComponent<AnimatedButton>().interactable = false;
            transList_InfoMask[index].gameObject.SetActive(true);
        }
    }

    //领取金币奖励，
    void GetReward(int coinNum)
    {
        // Coins are saved before the UI is touched. The top label refreshes only if an object
        // named "MapScene" exists.
        GameData.instance.SavePlayerCoin(GameData.instance.GetPlayerCoin() + coinNum);
        //更新顶部金币额度显示
        if (GameObject.Find("MapScene") != null)
        {
            GameObject.Find("MapScene").GetComponent<MapScene>().UpdateCoinAmountLabel();
        }
        AudioManager.instance.CoinAddAudio();
    }

    //更改具体任务状态
    void UpdateDailyTaskState(int index, string in_dailyTaskState)
    {
        switch (index)
        {
            case 0:
                // Tasks 0–4 pass 0 as the first argument to their setter, while the all-tasks
                // setter takes only the state.
                DailyTaskData.SetDailyTaskOpeningProp(0, in_dailyTaskState);
                break;
            case 1:
                DailyTaskData.SetDailyTaskGameProps(0, in_dailyTaskState);
                break;
            case 2:
                DailyTaskData.SetDailyTaskPassLevels(0, in_dailyTaskState);
                break;
            case 3:
                DailyTaskData.SetDailyTaskEliminations(0, in_dailyTaskState);
                break;
            case 4:
                DailyTaskData.SetDailyTaskTurnWheels(0, in_dailyTaskState);
                break;
            case 5:
                DailyTaskData.SetDailyTaskAllTasks(in_dailyTaskState);
                break;

            default:
                break;

        }
    }

    //关联到按钮点击事件
    public void ButtonClick_OpeningProp()
    {
        // The handler does not check the task's state. It relies on the button being interactable
        // only in Finish, as set by UpdateButton.
        string[] needArray = dailyTaskDataList[0].Split('|');
        int coinNum = int.Parse(needArray[1]);

        GetReward(coinNum);
        // The steps run in this order: credit coins, show the claimed button, store GetReward,
        // play the effect, then rerun DailyTask.Instance.Init.
        UpdateButton(0, DailyTaskState.GetReward.ToString());
        UpdateDailyTaskState(0, DailyTaskState.GetReward.ToString());
        ShowCoinFx(0);
        //更新数据
        DailyTask.Instance.Init();
    }
    /// <summary>
    /// Works like ButtonClick_OpeningProp for row 1. The sibling handlers below follow the same
    /// pattern for rows 2–5.
    /// </summary>
    public void ButtonClick_GameProps()
    {
        string[] needArray = dailyTaskDataList[1].Split('|');
        int coinNum = int.Parse(needArray[1]);

        GetReward(coinNum);
        UpdateButton(1, DailyTaskState.GetReward.ToString());
        UpdateDailyTaskState(1, DailyTaskState.GetReward.ToString());
        ShowCoinFx(1);
        DailyTask.Instance.Init();
    }
    public void ButtonClick_PassLevels()
    {
        string[] needArray = dailyTaskDataList[2].Split('|');
        int coinNum = int.Parse(needArray[1]);

        GetReward(coinNum);
        UpdateButton(2, DailyTaskState.GetReward.ToString());
        UpdateDailyTaskState(2, DailyTaskState.GetReward.ToString());
        //更新数据
        ShowCoinFx(2);
        DailyTask.Instance.Init();
    }
    public void ButtonClick_Eliminations()
    {
        string[] needArray = dailyTaskDataList[3].Split('|');
        int coinNum = int.Parse(needArray[1]);

        GetReward(coinNum);
        UpdateButton(3, DailyTaskState.GetReward.ToString());
        UpdateDailyTaskState(3, DailyTaskState.GetReward.ToString());

        //更新数据
        ShowCoinFx(3);
        DailyTask.Instance.Init();
    }
    public void ButtonClick_TurnWheels()
    {
        string[] needArray = dailyTaskDataList[4].Split('|');
        int coinNum = int.Parse(needArray[1]);

        GetReward(coinNum);
        UpdateButton(4, DailyTaskState.GetReward.ToString());
        UpdateDailyTaskState(4, DailyTaskState.GetReward.ToString());
        //更新数据
        ShowCoinFx(4);
        DailyTask.Instance.Init();
    }
    /// <summary>
    /// Row 5 is the all-tasks row, whose state is stored through the single-argument setter.
    /// </summary>
    public void ButtonClick_AllTasks()
    {
        string[] needArray = dailyTaskDataList[5].Split('|');
        int coinNum = int.Parse(needArray[1]);

        GetReward(coinNum);
        UpdateButton(5, DailyTaskState.GetReward.ToString());
        UpdateDailyTaskState(5, DailyTaskState.GetReward.ToString());

        //更新数据
        ShowCoinFx(5);
        DailyTask.Instance.Init();
    }


    //金币特效
    void ShowCoinFx(int index)
    {
        StartCoroutine(showCoinFx(index));
    }

    IEnumerator showCoinFx(int index)
    {
        // Spawns three coin effects 0.06 seconds apart. Each plays from the world position of this
        // row's coin image.
        for (int i = 0; i < 3; i++)
        {
            GameObject coinFx = Instantiate(coinFxPrefab);

            GameObject parentObj = GameObject.Find("Canvas Up/Coin/Image");
            Transform parentTrans = parentObj != null ? parentObj.transform : null;

            if (parentTrans != null)
            {

                // Passing false keeps the prefab's local layout under the coin icon's parent. If
                // that parent is not found, the instance is left unparented and Show is not
                // called.
                coinFx.transform.SetParent(parentTrans, false);

                DailyTaskRewardCoin script = coinFx.GetComponent<DailyTaskRewardCoin>();
                if (script != null)
                {
                    script.Show(transList_CoinImg[index].transform.position);
                }
            }
            yield return new WaitForSeconds(0.06f);
        }
    }


}
