/*
 * Runs the office panel where shops are opened one at a time, in a fixed order of grid slots 2 to
 * 11 on a scroll view. Start and Build both key every slot off GameData.CurMarketlv. Slot
 * CurMarketlv + 2 is the only one that can be built, its price is Cost[CurMarketlv], and lower
 * slots show as complete. Build spends the cash, raises the shop count, fills that shop's customer
 * capacity and area profit, saves them and tells MarketManager a shop was added. Back closes the
 * panel and flashes the map if a shop was built since it opened, and GoToStastistics closes it and
 * asks for UI 17.
 */
using CognitioConsulting.Numerics;
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;
public class UI_Office : MonoBehaviour {

    /// <summary>
    /// Wraps the private scrollRectGo field; OnEnable fills it from the "Scroll View" child each
    /// time the panel is enabled.
    /// </summary>
    public ScrollRect ScrollRectGo
    {
        get
        {
            return scrollRectGo;
        }

        set
        {
            scrollRectGo = value;
        }
    }

    public Button BT_build;    // 建造按钮
    public Button BT_goToStastistics;     // 切换到数据统计
    public GameObject stastisticsPreb;
    public Text cost2;
    public Text cost3;
    public Text cost4;
    public Text cost5;
    public Text cost6;
    public Text cost7;
    public Text cost8;
    public Text cost9;
    public Text cost10;
    public Text cost11;

    public Sprite   enabledSprite;  // 可建造时的Sprite
    public Sprite   completeSprite; // 建造完成时的Sprite


    public Sprite[] IconSprite=new Sprite[11];         // 商店Icon

    public bool[]   isClicked;                      // 记录建造状态

    private ScrollRect scrollRectGo;       //ScrollView物体
    /// <summary>
    /// Set by a successful Build and cleared by Back, so the map is flashed on close only when at
    /// least one shop was built meanwhile.
    /// </summary>
    private bool isUp;
    /// <summary>
    /// Holds bt2 to bt11 in slot order after Start. Index n belongs to slot n + 2, so
    /// ob[CurMarketlv] is the marker of the slot that can be built next.
    /// </summary>
    public GameObject[] ob = new GameObject[10];
    public int id = 0;
    public GameObject bt2;
    public GameObject bt3;
    public GameObject bt4;
    public GameObject bt5;
    public GameObject bt6;
    public GameObject bt7;
    public GameObject bt8;
    public GameObject bt9;
    public GameObject bt10;
    public GameObject bt11;

    void Start()
    {

        // Price labels are fixed text, set apart from the Cost array used for the real checks.
        cost2.text = "10,000";
        cost3.text = "2,500,000";
        cost4.text = "1.000B";
        cost5.text = "1.000T";
        cost6.text = "1.000q";
        cost7.text = "1.000Q";
        cost8.text = "5.000S";
        cost9.text = "10.000N";
        cost10.text = "500.000d";
        cost11.text = "1.000Qd";

        ob[0] = bt2;
        ob[1] = bt3;
        ob[2] = bt4;
        ob[3] = bt5;
        ob[4] = bt6;
        ob[5] = bt7;
        ob[6] = bt8;
        ob[7] = bt9;
        ob[8] = bt10;
        ob[9] = bt11;


        isClicked = null;

        // Highlights the next slot only while one remains (CurMarketlv at most 9, so the grid
        // stays at or below 11) and cash covers Cost[CurMarketlv]. For example, with CurMarketlv
        // 0, slot 2 turns enabled when Cash is at least Cost[0].
        if ((GameData.Instance.CurMarketlv + 2 < 12) &&
            GameData.instance.Cash >= GameData.Instance.Cost[GameData.Instance.CurMarketlv]) {

            transform.Find("Scroll View/Viewport/Content/grid" + (GameData.Instance.CurMarketlv + 2) + "/Button").GetComponent<Image>().sprite = enabledSprite;
            
        }


        for (int i = 1; i < 12; i++)
        {
            // Slots below the next buildable one are already open. With CurMarketlv 3, slots 1 to
            // 4 get the complete sprite and lose their cost label, and slot 5 is left as it is.
            if (i < GameData.Instance.CurMarketlv + 2)
            {
                transform.Find("Scroll View/Viewport/Content/grid" + i + "/Button").GetComponent<Image>().sprite = completeSprite;
                transform.Find("Scroll View/Viewport/Content/grid" + i + "/Button/cost").gameObject.SetActive(false);
            }
            // Each slot i shows IconSprite[i - 1], so the array needs at least 11 entries.
            transform.Find("Scroll View/Viewport/Content/grid" + i + "/logo").GetComponent<Image>().sprite = IconSprite[i-1];
            
        }

        transform.Find("Scroll View/Viewport/Content/grid11/logo").GetComponent<Image>().sprite = IconSprite[10];
    }

    void OnEnable()
    {
        ScrollRectGo = transform.Find("Scroll View").GetComponent<ScrollRect>();
        // Status 36 freezes scrolling, and any other status turns it back on, so a freeze from an
        // earlier enable does not persist.
        if (Teach.Instance.CurTeachStatus == 36) //迁城时不可用
        {
            ScrollRectGo.enabled = false;
        }
        else
        {
            ScrollRectGo.enabled = true;
        }

        if (MarketManager.Instance.IsFullScreen == 2)
        {
            // Colors are given as 0–255 channel values divided by 255 to fit Unity's 0–1 range.
            FullScreenMaskManager.Instance.Show(new Color(3f / 255f, 173f / 255f, 156f / 255f, 1), new Color(247f / 255f, 249f / 255f, 251f / 255f, 1));
        }



    }

    void Update()
    {
        // Polled each frame: while the new-city tutorial flag is 1, the panel tries to close
        // itself via Back, which does nothing while the tutorial status is below 33.
        if(MarketManager.Instance.IsStartNewCityTeach == 1)
        {
            Back();
        }
    }

    public void Build(int id)
    {
        // While status 37 is active, every id other than 2 is ignored; id 2 closes the tutorial
        // overlay and then goes through the usual checks.
        if (Teach.Instance.CurTeachStatus == 37)  //闪动开店引导 强制要求开第二家店
        {
            if (id == 2)
                UI_Teach.Instance.Close();
            else
                return;
        }
        // isHaveEnoughCash also hides all slot markers and shows the next one when it is
        // affordable, so it runs for its side effects too. The id must equal the next slot, so
        // slots can only be built in order.
        if (isHaveEnoughCash() && GameData.Instance.CurMarketlv + 2 == id)
        {
            // The price is taken before anything else changes, so it is Cost[CurMarketlv] for the
            // slot being built.
            GameData.instance.AddCash(-GameData.Instance.Cost[GameData.Instance.CurMarketlv]);
            Sound.Instance.PlayAudioByName("6");
            transform.Find("Scroll View/Viewport/Content/grid" + (GameData.Instance.CurMarketlv + 2) + "/Button").GetComponent<Image>().sprite = completeSprite;
            transform.Find("Scroll View/Viewport/Content/grid" + (GameData.Instance.CurMarketlv + 2) + "/Button/cost").gameObject.SetActive(false);

            GameData.instance.CounterNum++;

            // CounterNum1 keeps the highest CounterNum ever reached, so it only grows; both counts
            // are saved right away.
            if (GameData.instance.CounterNum > GameData.instance.CounterNum1)
            { //第一次三店变两店逻辑
                GameData.instance.CounterNum1 = GameData.instance.CounterNum;
            }
            GameData.instance.WriteCountNum1();
            GameData.instance.WriteCountNum();
          
            // The new shop count picks which CustomerCapacity and AreaProfit entry is filled, at
            // index count - 1; counts outside 2 to 11 change neither.
            switch (GameData.instance.CounterNum)
            {
                case 2:   

                    // Capacity is a base plus a share of salaryNum[id - 1] / 5, times 1 +
                    // epicTimes[id + 1]. For example, salaryNum 10 and epicTimes 0 give (20 + 2) *
                    // 1 = 22.
                    GameData.instance.CustomerCapacity[1] = (20 + 1 * GameData.instance.salaryNum[id - 1] / 5)* 1 * (1 + GameData.instance.epicTimes[id + 1]);      //8家店销量公式

                    // Profit is the whole part of base * MapTimes[CityCounter - 1] * adTimes * (1
                    // + epicTimes[18] * 0.01), worked out in BigDecimal and turned into a
                    // BigInteger through text. For example, base 15, MapTimes 2, adTimes 1 and
                    // epicTimes[18] 50 give 15 * 2 * 1.5 = 45.
                    GameData.instance.AreaProfit[1] = BigInteger.Parse(((BigDecimal)15 * GameData.instance.MapTimes[GameData.instance.CityCounter - 1] * GameData.instance.adTimes * (1 + (BigDecimal)GameData.instance.epicTimes[18] * 0.01f)).GetWholePart().ToString());       //8家店利润公式  
                    break;
                case 3:
                    Debug.Log("第三个专区收益：" + GameData.instance.AreaProfit[1] + " GameData.Instance.FirstOpenAd:" + GameData.Instance.FirstOpenAd);
                    // FirstOpenAd lets the event start only at the first time the count reaches 3;
                    // the flag is saved before the delayed event is started.
                    if (GameData.Instance.FirstOpenAd == 0)
                    {
                        GameData.Instance.FirstOpenAd = 1;
                        GameData.Instance.WriteMarketManager();
                        UI_MainMenu.Instance.StartEvent4Delay();
                    }

                    // Same shape as above, with base 7.5 and a share of 7.5 / 20 per unit. For
                    // example, salaryNum 20 and epicTimes 0 give 7.5 + 0.375 * 20 / 5 = 9.
                    GameData.instance.CustomerCapacity[2] = (7.5f+ (7.5f / 20) * GameData.instance.salaryNum[id - 1] / 5) * 1 * (1 + GameData.instance.epicTimes[id + 1]);

                    GameData.instance.AreaProfit[2] = BigInteger.Parse(((BigDecimal)100 * GameData.instance.MapTimes[GameData.instance.CityCounter - 1] * GameData.instance.adTimes * (1 + (BigDecimal)GameData.instance.epicTimes[18] * 0.01f)).GetWholePart().ToString());
                    break;
                case 4:
                    GameData.instance.CustomerCapacity[3] = (6 + (6f / 20) * GameData.instance.salaryNum[id - 1] / 5) * 1 * (1 + GameData.instance.epicTimes[id + 1]);

                    GameData.instance.AreaProfit[3] = BigInteger.Parse(((BigDecimal)500 * GameData.instance.MapTimes[GameData.instance.CityCounter - 1] * GameData.instance.adTimes * (1 + (BigDecimal)GameData.instance.epicTimes[18] * 0.01f)).GetWholePart().ToString());
                    break;
                case 5:
                    GameData.instance.CustomerCapacity[4] = (2.4f + (2.4f / 20) * GameData.instance.salaryNum[id - 1] / 5) * 1 * (1 + GameData.instance.epicTimes[id + 1]);

                    GameData.instance.AreaProfit[4] = BigInteger.Parse(((BigDecimal)25000 * GameData.instance.MapTimes[GameData.instance.CityCounter - 1] * GameData.instance.adTimes * (1 + (BigDecimal)GameData.instance.epicTimes[18] * 0.01f)).GetWholePart().ToString());
                    break;
                case 6:
                    GameData.instance.CustomerCapacity[5] = (0.5f + (0.5f / 20) * GameData.instance.salaryNum[id - 1] / 5) * 1 * (1 + GameData.instance.epicTimes[id + 1]);

                    GameData.instance.AreaProfit[5] = BigInteger.Parse(((BigDecimal)500000 * GameData.instance.MapTimes[GameData.instance.CityCounter - 1] * GameData.instance.adTimes * (1 + (BigDecimal)GameData.instance.epicTimes[18] * 0.01f)).GetWholePart().ToString());
                    break;
                case 7:
                    GameData.instance.CustomerCapacity[6] = (0.1f + (0.1f / 20) * GameData.instance.salaryNum[id - 1] / 5) * 1 * (1 + GameData.instance.epicTimes[id + 1]);

                    GameData.instance.AreaProfit[6] = BigInteger.Parse(((BigDecimal)900000000 * GameData.instance.MapTimes[GameData.instance.CityCounter - 1] * GameData.instance.adTimes * (1 + (BigDecimal)GameData.instance.epicTimes[18] * 0.01f)).GetWholePart().ToString());
                    break;
                case 8:
                    GameData.instance.CustomerCapacity[7] = (0.033333335f + (0.033333335f / 20) * GameData.instance.salaryNum[id - 1] / 5) * 1 * (1 + GameData.instance.epicTimes[id + 1]);

                    GameData.instance.AreaProfit[7] = BigInteger.Parse(((BigDecimal)500000000000000 * GameData.instance.MapTimes[GameData.instance.CityCounter - 1] * GameData.instance.adTimes * (1 + (BigDecimal)GameData.instance.epicTimes[18] * 0.01f)).GetWholePart().ToString());
                    break;
                case 9:
                    GameData.instance.CustomerCapacity[8] = (0.008333334f + (0.008333334f / 20) * GameData.instance.salaryNum[id - 1] / 5) * 1 * (1 + GameData.instance.epicTimes[id + 1]);

                    // Bases this large are parsed from text because they don't fit in a 64-bit
                    // literal.
                    GameData.instance.AreaProfit[8] = BigInteger.Parse(((BigDecimal)BigInteger.Parse("250000000000000000000") * GameData.instance.MapTimes[GameData.instance.CityCounter - 1] * GameData.instance.adTimes * (1 + (BigDecimal)GameData.instance.epicTimes[18] * 0.01f)).GetWholePart().ToString());
                    break;
                case 10:
                    GameData.instance.CustomerCapacity[9] = (0.004166667f + 0.0020833334f * GameData.instance.salaryNum[id - 1] / 5) * 1 * (1 + GameData.instance.epicTimes[id + 1]);

                    GameData.instance.AreaProfit[9] = BigInteger.Parse(((BigDecimal)BigInteger.Parse("8000000000000000000000") * GameData.instance.MapTimes[GameData.instance.CityCounter - 1] * GameData.instance.adTimes * (1 + (BigDecimal)GameData.instance.epicTimes[18] * 0.01f)).GetWholePart().ToString());
                    break;
                case 11:
                    GameData.instance.CustomerCapacity[10] = (0.0020833334f + 0.0010416667f * GameData.instance.salaryNum[id - 1] / 5) * 1 * (1 + GameData.instance.epicTimes[id + 1]);

                    GameData.instance.AreaProfit[10] = BigInteger.Parse(((BigDecimal)BigInteger.Parse("800000000000000000000000000000") * GameData.instance.MapTimes[GameData.instance.CityCounter - 1] * GameData.instance.adTimes * (1 + (BigDecimal)GameData.instance.epicTimes[18] * 0.01f)).GetWholePart().ToString());
                    break;
            }
     
            // Per-minute profit is recomputed from the new entries before MarketManager adds the
            // shop and the area profits are written.
            GameData.instance.ProfitPerMin();// 计算每分钟的利润
            isUp = true;
            MarketManager.Instance.addShop();
            GameData.instance.WriteAreaProfit(); // 计算AreaProfit 并且写文件


            // Reads CurMarketlv again after addShop and the saves, and enables the next slot's
            // button if cash still covers its price.
            if ((GameData.Instance.CurMarketlv + 2 < 12) &&
                    GameData.instance.Cash >= GameData.Instance.Cost[GameData.Instance.CurMarketlv])
            {

                transform.Find("Scroll View/Viewport/Content/grid" + (GameData.Instance.CurMarketlv + 2) + "/Button").GetComponent<Image>().sprite = enabledSprite;
            }

            // Reports analytics event 0 to 3 for shop counts 2 to 5; other counts send nothing.
            if (GameData.instance.CounterNum == 2)//三店
            {
                SDKManager.Instance.UmengSDK(0);
            }
            else
            if (GameData.instance.CounterNum == 3)//四店
            {
                SDKManager.Instance.UmengSDK(1);
            }
            else
            if (GameData.instance.CounterNum == 4)//五店
            {
                SDKManager.Instance.UmengSDK(2);
            }
            else
            if (GameData.instance.CounterNum == 5)//六店
            {
                SDKManager.Instance.UmengSDK(3);
            }
        }


        
    }

    /// <summary>
    /// Hides every slot marker first, so at most one, ob[CurMarketlv], is visible afterwards.
    /// Returns false once CurMarketlv reaches 10, before Cost is read for a slot past 11.
    /// </summary>
    public bool isHaveEnoughCash()
    {
        for (int i = 0; i < ob.Length; i++)
        {
            ob[i].SetActive(false);
        }
        if (GameData.Instance.CurMarketlv + 2 >= 12)
            return false;

        if (GameData.instance.Cash >= GameData.Instance.Cost[GameData.Instance.CurMarketlv])
        {
            ob[GameData.Instance.CurMarketlv].SetActive(true);
            return true;
        }
        else
        {

            return false;
        }   

    }

    public void Back() {

        // Below status 33 the panel can't be closed at all, and status 38 closes the tutorial
        // overlay on the way out.
        if (Teach.Instance.CurTeachStatus < 33)
        {
            return;
        }
        if (Teach.Instance.CurTeachStatus == 38) {
            UI_Teach.Instance.Close();
        }
        if (isUp)
        {
            MarketManager.Instance.FlashMap();
            isUp = false;
        }
        // Clears the open-UI id and gives touch control back before the mask is hidden.
        UICalledManager.Instance.OpenUIID = -1;
        AndroidTouch.Instance.IsCanControol = true;
        FullScreenMaskManager.Instance.Hide();
        if (Teach.Instance.CurTeachStatus < 33)
        {
            AndroidTouch.Instance.IsCanControol = false;
        }
        Sound.Instance.PlayAudioByName("10");
        UI_MainMenu.Instance.Task1();//检测新手任务1状态
        // Removes the parent object that holds this panel. Unity destroys it at the end of the
        // frame, so callers such as GoToStastistics still run after this returns.
        Destroy(transform.parent.gameObject);
    }

    public void GoToStastistics() {
        // Uses the same status gate as Back, so the Back call below always reaches the point where
        // it sets OpenUIID to -1. The check after it passes only while no other UI has claimed the
        // id, and then 17 is requested.
        if (Teach.Instance.CurTeachStatus < 33)
        {
            return;
        }
        Back();
        if (UICalledManager.Instance.OpenUIID != -1)
        {
            return;
        }
        UICalledManager.Instance.OpenUIID = 17;
        
    }
}
