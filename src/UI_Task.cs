/*
 * Shows and advances a mission chain that is loaded in order from mission.json in the streaming
 * assets. Start reads the JSON into TaskData and turns each element into a Task in datalist. It
 * then shows the mission at GameData.instance.completeCount: JudgementTaskNumber fills minText
 * with current progress, loadMissionData fills the target and reward, and IsComplete compares the
 * two texts to switch the claim button. GetReward pays cash or diamonds, advances and saves the
 * count, plays the reward effect and hides the panel, and StopEff destroys it two seconds later.
 * The UI texts double as state, so progress and target must always be numeric strings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using TMPro;
public class UI_Task : MonoBehaviour
{
    /// <summary>
    /// 利润
    /// </summary>
    public Text profitPerSecText;
    public Text profitText;
    public Text diamondText;
    /// <summary>
    /// 跳转导购页面
    /// </summary>
    public Button goToStore;
    /// <summary>
    /// 返回页面
    /// </summary>
    public Button back;

    /// <summary>
    /// Holds the effect spawned by GetMoneyEffect so that StopEff can deactivate that same instance
    /// when it runs later.
    /// </summary>
    Transform scattersMoney;
    public Transform ScattersMoney
    {
        get { return scattersMoney; }
        set { scattersMoney = value; }
    }

    public Slider slider;
    public Text taskName;
    public Text taskDescription;
    public Text minText;
    public Text maxText;
    public Image rewardImage;
    public Image state;
    public Text rewardNum;
    public Button getReward;
    public Sprite imcompleteSprite;
    /// <summary>
    /// Missions in file order; index n is the mission shown when completeCount is n, so the JSON
    /// order fixes the order of the chain.
    /// </summary>
    public List<Task> datalist = new List<Task>();
    /// <summary>
    /// Set in Start from the maxText shown before loadMissionData replaces it.
    /// </summary>
    public int value;
    /// <summary>
    /// A value of 1 pays cash and any other value pays diamonds; set by loadMissionData and read by
    /// GetReward and GetMoneyEffect.
    /// </summary>
    public int rewardType;
    public Sprite completeSprite;
    public Sprite type1Img;
    public Sprite type2Img;

    public Sprite completeLogo;
    public Sprite imcompleteLogo;
    /// <summary>
    /// Parsed JSON array; each element must carry id, name, description, value, reward and
    /// rewardType, with the numeric keys as JSON integers so the int casts in TraversaTaskData
    /// succeed.
    /// </summary>
    public JsonData TaskData;
    /// <summary>
    /// Shown only while the current mission is complete; IsComplete hides it first on each call.
    /// </summary>
    public GameObject task;

    private void Update()
    {
        // Checked every frame; once the flag reads 1, Close destroys this panel, so this fires at
        // most once.
        if (MarketManager.Instance.IsStartNewCityTeach == 1)
        {
            Close();
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // Init runs synchronously up to its first yield and waits for the load before yielding, so
        // TaskData is filled before TraversaTaskData reads it on the next line.
        StartCoroutine(Init());
        TraversaTaskData();

        value = int.Parse(maxText.text);
        // Order matters: datalist must already be built before this call indexes into it.
        loadMissionData(GameData.instance.completeCount);
        IsComplete();
    }
    IEnumerator Init()
    {
        string path = Application.streamingAssetsPath + "/GameData/mission.json";
        string dataAsJson = "";
        WWW www = new WWW(path);
        // Spins until the request finishes rather than yielding, which is what makes the data
        // ready within Start.
        while (true)
        {
            if (www.isDone) break;
        }
        dataAsJson = www.text;
        TaskData = JsonMapper.ToObject(dataAsJson);

        yield return 0;
    }

    /// <summary>
    /// 遍历数据
    /// </summary>
    public  void TraversaTaskData()
    {
        
        // Appends to datalist, so it must run only once per panel or every mission would appear
        // twice.
        for (int i = 0; i < TaskData.Count; i++)
        {
            datalist.Add(new Task((int)TaskData[i]["id"], TaskData[i]["name"].ToString(),
                TaskData[i]["description"].ToString(), (int)TaskData[i]["value"], (int)TaskData[i]["reward"],(int)TaskData[i]["rewardType"]));
        }
        
    }
    public void OnEnable()
    {
        // Covers the screen while the panel is open; Close and GetMoneyEffect hide the mask again.
        FullScreenMaskManager.Instance.Show(new Color(0.011764706f, 0.6784314f, 0.6117647f, 1f), Color.white);
    }

    /// <summary>
    /// 是否完成
    /// </summary>
    public bool IsComplete()
    {
        // Hidden on every call and shown again only on the complete branch, so it never stays
        // visible for an unfinished mission.
        task.SetActive(false);
        // Parses both texts, so each must hold an integer; for example, progress "5" against
        // target "5" counts as complete, while "4" against "5" does not.
        if (int.Parse(minText.text) >= int.Parse(maxText.text))
        {
            getReward.enabled = true;
            getReward.image.sprite = completeSprite;
            state.sprite = completeLogo;
            task.SetActive(true);
            return true;
        }
        else
        {
            getReward.enabled = false;
            getReward.image.sprite = imcompleteSprite;
            state.sprite = imcompleteLogo;
            return false;
        }
    }

    /// <summary>
    /// 获奖视效
    /// </summary>
    /// 
    public void GetMoneyEffect()
    {
        // Picks the effect that matches the reward paid: the money prefab for type 1, otherwise
        // the diamond one.
        if (rewardType == 1)
        {
            ScattersMoney = VipCarManager.Instance.Spawnpool.Spawn("ScattersMoneyShow");
        }
        else
        {
            ScattersMoney = VipCarManager.Instance.Spawnpool.Spawn("ScattersDiamondShow");
        }
        ScattersMoney.parent = MarketManager.Instance.EffectManager;
        // Places the effect at the screen centre, converted to world space at depth 0 by the main
        // camera.
        ScattersMoney.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, 0.0f));
        ScattersMoney.eulerAngles = new Vector3(135, -45, 0);
        ScattersMoney.transform.Find("ScattersMoney").GetComponent<ParticleSystem>().Play();
        // GetReward has already incremented completeCount, so completeCount - 1 is the mission
        // just claimed; after claiming mission 0 the count is 1 and this reads datalist[0].
        string rewardString = FormatChange.instance.NumberFormatChange(datalist[GameData.instance.completeCount - 1].REWARD.ToString());
        ScattersMoney.transform.Find("Money").GetComponent<TextMeshPro>().text = rewardString;
        // Releases the UI lock: no panel is recorded as open and touch control is enabled again,
        // the same steps Close takes.
        UICalledManager.Instance.OpenUIID = -1;
        AndroidTouch.Instance.IsCanControol = true;
        FullScreenMaskManager.Instance.Hide();
        // StopEff is scheduled two seconds later, giving the effect time to play before it is
        // hidden and the panel destroyed.
        Invoke("StopEff", 2);
    }

    /// <summary>
    /// 隐藏特效
    /// </summary>
    public void StopEff()
    {
        ScattersMoney.transform.gameObject.SetActive(false);//隐藏特效
        Destroy(gameObject);
        
    }


    /// <summary>
    /// 奖励类型
    /// </summary>
    /// <param name="rewardType"></param>
    /// <returns></returns>
    public int RewardType(int rewardType)
    {
        return rewardType;
    }
    /// <summary>
    /// 得到奖励
    /// </summary>
    public void GetReward()
    {
        // Re-reads the progress and target texts, so a click on a mission that is not yet complete
        // does nothing.
        if (IsComplete())
        {
            if(rewardType == 1)
            {
                // Pays from datalist[completeCount] before the count is incremented below, so the
                // reward is the one for the mission being claimed.
                GameData.instance.AddCash(datalist[GameData.instance.completeCount].REWARD);
                
            }
            else
            {
                GameData.instance.AddDiamond(datalist[GameData.instance.completeCount].REWARD);
            }
            Sound.Instance.PlayAudioByName("8");
            getReward.enabled = false;
            getReward.image.sprite = imcompleteSprite;
            state.sprite = imcompleteLogo;
            // The steps must run in this order: increment, persist, then GetMoneyEffect, because
            // the effect reads the already advanced count.
            GameData.instance.completeCount += 1;
            GameData.instance.WriteCompleteCount();
            GetMoneyEffect();
            // Loads the next mission, which needs an entry at the new count. When the last mission
            // has been claimed, datalist has no entry at that index, so nothing is loaded.
            if (GameData.instance.completeCount < datalist.Count)
                loadMissionData(GameData.instance.completeCount);
            // Refreshes the main menu after the claim; the panel is only deactivated here, and
            // StopEff destroys it later.
            UI_MainMenu.Instance.OriginState();
            UI_MainMenu.Instance.Task1();
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 加载任务数据
    /// </summary>
    /// <param name="completeCount"></param>
    public void loadMissionData(int completeCount)
    {
        // Every field comes from datalist at GameData.instance.completeCount, so that index must
        // be below datalist.Count; GetReward checks this before calling.
        minText.text = JudgementTaskNumber(GameData.instance.completeCount);
        taskName.text = datalist[GameData.instance.completeCount].NAME;
        taskDescription.text = datalist[GameData.instance.completeCount].DES;
        maxText.text = datalist[GameData.instance.completeCount].VALUE.ToString();
        // The slider takes the target as its maximum and the current progress as its value, for
        // example 3 of 10.
        slider.maxValue = int.Parse(maxText.text);
        slider.value = int.Parse(minText.text);
        rewardNum.text = datalist[GameData.instance.completeCount].REWARD.ToString();
        // The reward type also chooses the icon below and the currency that GetReward and
        // GetMoneyEffect use.
        rewardType = datalist[GameData.instance.completeCount].REWARDTYPE;
        if (rewardType == 1)
        {
            rewardImage.sprite = type1Img;
        }
        else
        {
            rewardImage.sprite = type2Img;
        }
        // Sets the claim button and state icon for the mission just shown.
        IsComplete();
    }

    /// <summary>
    /// 判断任务的完成度
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    public string JudgementTaskNumber(int count)
    {
        // Each mission index maps to one progress source, and where two counters track the same
        // thing the larger one is shown. For example, at index 0 with itemCurrentLevel[0] = 3 and
        // itemCurrentLevel1[0] = 5, the text becomes "5".
        int id = GameData.instance.completeCount;
        switch (id)
        {
            // Each case writes minText as well as returning the string, so the caller's assignment
            // repeats the same value.
            case 0:return minText.text =(GameData.instance.itemCurrentLevel[0] > GameData.instance.itemCurrentLevel1[0]) ? GameData.instance.itemCurrentLevel[0].ToString() : GameData.instance.itemCurrentLevel1[0].ToString();
            case 1:return minText.text = GameData.instance.AreaServerdNum[0].ToString();
            case 2:return minText.text = GameData.instance.TrackNum.ToString();
            case 3:return minText.text = (ParkingData.parkingData.currentGrade > GameData.instance.parkingGrade)? ParkingData.parkingData.currentGrade.ToString() : GameData.instance.parkingGrade.ToString();
            case 4:return minText.text = (GameData.instance.CounterNum > GameData.instance.CounterNum1)? GameData.instance.CounterNum.ToString() : GameData.instance.CounterNum1.ToString();
            case 5:return minText.text = (GameData.instance.itemCurrentLevel[0] > GameData.instance.itemCurrentLevel1[0]) ? GameData.instance.itemCurrentLevel[0].ToString() : GameData.instance.itemCurrentLevel1[0].ToString();
            case 6:return minText.text = (GameData.instance.itemCurrentLevel[1] > GameData.instance.itemCurrentLevel1[1]) ? GameData.instance.itemCurrentLevel[1].ToString() : GameData.instance.itemCurrentLevel1[1].ToString();
            case 7:return minText.text = (ParkingData.parkingData.currentGrade > GameData.instance.parkingGrade)? ParkingData.parkingData.currentGrade.ToString() : GameData.instance.parkingGrade.ToString();
            // Cases 8, 10, 21 and 30 read customer counts from fixed entries of
            // MarketManager.Instance.ShopList, and each of those entries must have a Shop
            // component.
            case 8:return minText.text = MarketManager.Instance.ShopList[1].GetComponent<Shop>().GetShopCustomerNum().ToString();
            case 9:return minText.text = (GameData.instance.itemCurrentLevel[0] > GameData.instance.itemCurrentLevel1[0])?GameData.instance.itemCurrentLevel[0].ToString() : GameData.instance.itemCurrentLevel1[0].ToString();
            case 10:return minText.text = MarketManager.Instance.ShopList[0].GetComponent<Shop>().GetShopCustomerNum().ToString();
            case 11:return minText.text = (GameData.instance.CounterNum > GameData.instance.CounterNum1) ? GameData.instance.CounterNum.ToString() : GameData.instance.CounterNum1.ToString();
            case 12:return minText.text = GameData.instance.TrackNum.ToString();
            case 13:return minText.text = (ParkingData.parkingData.currentGrade > GameData.instance.parkingGrade)? ParkingData.parkingData.currentGrade.ToString() : GameData.instance.parkingGrade.ToString();
            case 14:return minText.text = GameData.instance.Cash.ToString();
            case 15:return minText.text = (GameData.instance.itemCurrentLevel[2] > GameData.instance.itemCurrentLevel1[2]) ? GameData.instance.itemCurrentLevel[2].ToString() : GameData.instance.itemCurrentLevel1[2].ToString();
            case 16:return minText.text = (GameData.instance.itemCurrentLevel[1] > GameData.instance.itemCurrentLevel1[1])?GameData.instance.itemCurrentLevel[1].ToString() : GameData.instance.itemCurrentLevel1[1].ToString();
            case 17:return minText.text = (GameData.instance.itemCurrentLevel[0] > GameData.instance.itemCurrentLevel1[0])?GameData.instance.itemCurrentLevel[0].ToString() : GameData.instance.itemCurrentLevel1[0].ToString();
            case 18:return minText.text = (GameData.instance.CounterNum > GameData.instance.CounterNum1) ? GameData.instance.CounterNum.ToString() : GameData.instance.CounterNum1.ToString();
            case 19:return minText.text = GameData.instance.CityCounter.ToString();
            case 20:return minText.text = (GameData.instance.itemCurrentLevel[3] > GameData.instance.itemCurrentLevel1[3])? GameData.instance.itemCurrentLevel[3].ToString() : GameData.instance.itemCurrentLevel1[3].ToString();
            case 21:return minText.text = MarketManager.Instance.ShopList[3].GetComponent<Shop>().GetShopCustomerNum().ToString();
            case 22:return minText.text = (GameData.instance.CounterNum > GameData.instance.CounterNum1)? GameData.instance.CounterNum.ToString() : GameData.instance.CounterNum1.ToString();
            case 23:return minText.text = GameData.instance.AreaServerdNum[0].ToString();
            case 24:return minText.text = GameData.instance.AreaServerdNum[7].ToString();
            case 25:return minText.text = GameData.instance.TrackNum.ToString();
            case 26:return minText.text = (GameData.instance.CounterNum > GameData.instance.CounterNum1) ? GameData.instance.CounterNum.ToString() : GameData.instance.CounterNum1.ToString();
            case 27:return minText.text = GameData.instance.CityCounter.ToString();
            case 28:return minText.text = (GameData.instance.itemCurrentLevel[6] > GameData.instance.itemCurrentLevel1[6])?GameData.instance.itemCurrentLevel[6].ToString() : GameData.instance.itemCurrentLevel1[6].ToString();
            case 29:return minText.text = (GameData.instance.itemCurrentLevel[5] > GameData.instance.itemCurrentLevel1[5])?GameData.instance.itemCurrentLevel[5].ToString() : GameData.instance.itemCurrentLevel1[5].ToString();
            case 30:return minText.text = MarketManager.Instance.ShopList[8].GetComponent<Shop>().GetShopCustomerNum().ToString();
            case 31:return minText.text = (GameData.instance.itemCurrentLevel[1] > GameData.instance.itemCurrentLevel1[1])? GameData.instance.itemCurrentLevel[1].ToString() : GameData.instance.itemCurrentLevel1[1].ToString();
            case 32:return minText.text = GameData.instance.CityCounter.ToString();
            case 33:return minText.text = (GameData.instance.CounterNum > GameData.instance.CounterNum1) ? GameData.instance.CounterNum.ToString() : GameData.instance.CounterNum1.ToString();
            case 34:return minText.text = (GameData.instance.itemCurrentLevel[7] > GameData.instance.itemCurrentLevel1[7])?GameData.instance.itemCurrentLevel[7].ToString() : GameData.instance.itemCurrentLevel1[7].ToString();
            case 35:return minText.text = (GameData.instance.CounterNum > GameData.instance.CounterNum1) ? GameData.instance.CounterNum.ToString() : GameData.instance.CounterNum1.ToString();
            case 36:return minText.text = (GameData.instance.itemCurrentLevel[8] > GameData.instance.itemCurrentLevel1[8])? GameData.instance.itemCurrentLevel[8].ToString() : GameData.instance.itemCurrentLevel1[8].ToString();
            case 37:return minText.text = GameData.instance.CityCounter.ToString();
            case 38:return minText.text = (GameData.instance.CounterNum > GameData.instance.CounterNum1) ? GameData.instance.CounterNum.ToString() : GameData.instance.CounterNum1.ToString();
        }
        // Any index outside 0 to 38 returns null and leaves minText untouched.
        return null;
    }
    /// <summary>
    /// 跳转导购
    /// </summary>
    public void GoToStore()
    {
        // Clears the open-UI id and re-enables touch control as Close does, but leaves the mask
        // shown and this panel alive.
        UICalledManager.Instance.OpenUIID = -1;
        AndroidTouch.Instance.IsCanControol = true;
    }

    /// <summary>
    /// 关闭任务界面
    /// </summary>
    public void Close()
    {
        // Uses the same unlock steps as GetMoneyEffect, then plays a sound, refreshes the main
        // menu through Task1 and destroys the panel at once.
        UICalledManager.Instance.OpenUIID = -1;
        AndroidTouch.Instance.IsCanControol = true;
        FullScreenMaskManager.Instance.Hide();
        Sound.Instance.PlayAudioByName("10"); 
        UI_MainMenu.Instance.Task1();
        Destroy(gameObject);
    }

}


/// <summary>
/// One mission row, built from a JSON element in TraversaTaskData; it holds data only.
/// </summary>
public class Task
{
    //任务编号
    public int ID
    {
        set; get;
    }

    public string NAME
    {
        set; get;
    }

    public string DES
    {
        set; get;
    }

    /// <summary>
    /// Target that the progress in minText must reach or exceed for IsComplete to report the
    /// mission as done.
    /// </summary>
    public int VALUE
    {
        set; get;
    }

    public int REWARD
    {
        set; get;
    }

    /// <summary>
    /// A value of 1 means the reward is cash; any other value means diamonds.
    /// </summary>
    public int REWARDTYPE
    {
        set;get;
    }

    public Task(int _id, string _name, string _des, int _value, int _reward,int _rewardType)
    {
        ID = _id;
        NAME = _name;
        DES = _des;
        VALUE = _value;
        REWARD = _reward;
        REWARDTYPE = _rewardType;
    }
}
