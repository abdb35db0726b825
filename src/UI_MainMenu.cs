/*
 * Runs the main menu HUD, a Unity component that other code reaches through the static Instance.
 * Each click handler first checks Teach.Instance.CurTeachStatus and then the shared
 * UICalledManager.Instance.OpenUIID slot, and writes a numeric id into that slot only when it
 * holds -1. Timed event icons are switched on by InvokeRepeating calls, move back and forth toward
 * anchor transforms placed by FixEventPos, and hide again after a fixed delay. A coroutine counts
 * down the ad duration and copies it into GameData, and Update runs two short visible timers.
 * Awake must cache the task and new-city child objects before Task1, OriginState or
 * CheckNewCityInfo run, because all of them toggle those cached objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.UI;

public class UI_MainMenu : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so Instance returns the last UI_MainMenu that woke; it stays null until one
    /// has woken.
    /// </summary>
    private static UI_MainMenu instance;
    
    //Home
    public  Button GoToStore;    
    public  Button BuyEpicUpdate;
    public  Button NewCity;       
    public  Button Stastistics;    
    public  Button Task;          
    public Button Manager;       
    public  Button Settings;      
    public  Button WatchVideo;
    /// <summary>
    /// The countdown label is held in durationTime instead; this field is not read anywhere in the
    /// class.
    /// </summary>
    private Text   text;
    
    //button 活动
    public Button BusEvent;
    /// <summary>
    /// The three cached event transforms below are never assigned or read in this class; each event
    /// icon moves through its Button and its target anchor instead.
    /// </summary>
    private Transform busTransform;
    public Button ExpressCheckoutEvent; 
    private Transform expressCheckoutTransform;
    public Button FastTrackCashierEvent;
    private Transform fastTrackCashierTransform;
    public Button AdvertisementEvent;  

    public GameObject expressCheckoutTimeGo;
    public Text expressCheckoutTimeText; 
    /// <summary>
    /// Seconds left on the express checkout timer. SetExpressCheckOutGoA sets it to 120, Update
    /// subtracts frame time until it drops below zero, and AllClear resets it to 0.
    /// </summary>
    private float expressCheckoutTimeFloat;
    
    public GameObject fastTrackCashierTimeGo;
    public Text fastTrackCashierTimeText; 
    /// <summary>
    /// Seconds left on the fast track timer. SetFastTrackCashierGoA sets it to 30, Update counts it
    /// down, and AllClear resets it to 0.
    /// </summary>
    private float fastTrackCashierTimeFloat;
    
    public GameObject ExpressCheckoutTimeGo
    {
        get { return expressCheckoutTimeGo; }
        set { expressCheckoutTimeGo = value; }
    }

    public Text ExpressCheckoutTimeText
    {
        get { return expressCheckoutTimeText; }
        set { expressCheckoutTimeText = value; }
    } 
    
    public GameObject FastTrackCashierTimeGo
    {
        get { return fastTrackCashierTimeGo; }
        set { fastTrackCashierTimeGo = value; }
    }

    public Text FastTrackCashierTimeText
    {
        get { return fastTrackCashierTimeText; }
        set { fastTrackCashierTimeText = value; }
    }

    
    /// <summary>
    /// A one-shot flag that other code sets through TeachIsOver. On the next frame with it set,
    /// Update calls TeachEnd once and clears it.
    /// </summary>
    private bool teachIsOver;
    
    // Task 
    
    public Image managerState;
    /// <summary>
    /// managerComplete is applied by Icon when GameData.managerCount is 1, and origin is applied
    /// otherwise.
    /// </summary>
    public Sprite managerComplete, origin;
    
    /// <summary>
    /// Awake overwrites both sprites from Resources, so any sprites assigned in the Inspector are
    /// replaced at startup.
    /// </summary>
    public Sprite taskComplete, taskImcomplete;

    /// <summary>
    /// haveAd holds the "Time" label that becomes DurationTime. dontHaveAd is the alternative shown
    /// when no ad time remains, and Start switches between the two.
    /// </summary>
    public GameObject dontHaveAd, haveAd;

    /// <summary>
    /// Found in Awake under haveAd/Time and rewritten by TimeCountDown every second while time is
    /// above zero.
    /// </summary>
    private Text durationTime;
    
    public static UI_MainMenu Instance
    {
        get => instance;
        set => instance = value;
    }

    public Text DurationTime
    {
        get => durationTime;
        set => durationTime = value;
    }

    public bool TeachIsOver
    {
        get => teachIsOver;
        set => teachIsOver = value;
    }

    /// <summary>
    /// Seconds of ad time left. Start loads this value, and TimeCountDown decrements it and writes
    /// it back to GameData.AdDurantionTime on every tick.
    /// </summary>
    public float time = 0f;
    /// <summary>
    /// Works out how much ad time is left after the recorded gap, then picks which ad badge to show
    /// and starts the countdown.
    /// </summary>
    private void Start()
    {
        time = GameData.instance.AdDurantionTime;
        // The gap is made positive in GameData itself, so other readers of TimeDifference see the
        // changed value too.
        if (GameData.instance.TimeDifference < 0)
        {
            GameData.instance.TimeDifference = -GameData.instance.TimeDifference;
        }
        // The gap is multiplied by 60 before the subtraction. For example, AdDurantionTime 600
        // with TimeDifference 3 gives 600 > 180, so time becomes 420. With TimeDifference 12 the
        // product is 720, so time is set to 0 and the countdown loop never runs.
        if (time > GameData.instance.TimeDifference * 60)
        {
            time -= GameData.instance.TimeDifference * 60;
        }
        else
        {
            time = 0;
        }
        // The coroutine is started by name, so stopping it by the same name first keeps only one
        // countdown running.
        StopCoroutine("TimeCountDown");
        // The badge choice uses the stored AdDurantionTime, not the reduced time, so haveAd can
        // show even when time was set to 0. On OPPO both badges end up hidden.
        if (GameData.instance.AdDurantionTime > 0)
        {
            dontHaveAd.SetActive(false);
            haveAd.SetActive(!GameData.Instance.IsOPPO);
        }
        else
        {
            dontHaveAd.SetActive(!GameData.Instance.IsOPPO);
            haveAd.SetActive(false);
        }

        StartCoroutine("TimeCountDown");
        Icon();
    }

    public string iEnumerator = "TimeCountDown";
    /// <summary>
    /// Restarts the countdown from the current value of time. Another caller must change time first
    /// for the new countdown to use a new duration.
    /// </summary>
    public void AdState()
    {
        StopCoroutine("TimeCountDown");
        StartCoroutine("TimeCountDown");
    }

    /// <summary>
    /// When managerCount is 1, the Manager button shows the completed sprite, its "Text" child is
    /// hidden, and its Button component is disabled so it no longer reacts to clicks. Any other
    /// value only restores the origin sprite and leaves the button in whatever state it was.
    /// </summary>
    public void Icon()
    {
        if (GameData.instance.managerCount == 1)
        {
            Manager.GetComponent<Image>().sprite = managerComplete;
            transform.Find("BG/BT_Manager/Text").gameObject.SetActive(false);
            transform.Find("BG/BT_Manager").GetComponent<Button>().enabled = false;
        }
        else
        {
            Manager.GetComponent<Image>().sprite = origin;
        }
    }


    //任务
    public Transform target;
    public Transform Expresstarget;
    public Transform FastTrackCashiertarget;
    public Transform AdvertisementTarget;

    private GameObject taskParentObj;
    private GameObject taskCompleteObj;
    private GameObject taskImcompleteObj;
    
    private GameObject newCityParentObj;
    private GameObject newCityChildObj1;
    private GameObject newCityChildObj2;

    public GameObject NewCityParentObj
    {
        get { return newCityParentObj; }
        set { newCityParentObj = value; }
    }

    public GameObject NewCityChildObj1
    {
        get { return newCityChildObj1; }
        set { newCityChildObj1 = value; }
    }

    public GameObject NewCityChildObj2
    {
        get { return newCityChildObj2; }
        set { newCityChildObj2 = value; }
    }

    /// <summary>
    /// Every click handler follows the same pattern. It does nothing unless the tutorial status is
    /// in its allowed set, here 34, 40 or 49, and it does nothing unless OpenUIID is -1, so a click
    /// never overwrites an id already waiting in the slot.
    /// </summary>
    public void BuyEpicUpdateClick()
    {
        if (!(Teach.Instance.CurTeachStatus == 34 || Teach.Instance.CurTeachStatus == 40 ||
              Teach.Instance.CurTeachStatus == 49)) return;
        if (UICalledManager.Instance.OpenUIID != -1)
        {
            return;
        }

        // The value written is this button's id; the handlers below write 15 to 20.
        UICalledManager.Instance.OpenUIID = 14;
    }

    public void SettingsClick()
    {
        if (!(Teach.Instance.CurTeachStatus == 34 || Teach.Instance.CurTeachStatus == 40 ||
              Teach.Instance.CurTeachStatus == 49)) return;
        if (UICalledManager.Instance.OpenUIID != -1)
        {
            return;
        }

        UICalledManager.Instance.OpenUIID = 15;
    }

    public void TaskClick()
    {
        if (!(Teach.Instance.CurTeachStatus == 34 || Teach.Instance.CurTeachStatus == 40 ||
              Teach.Instance.CurTeachStatus == 49)) return;
        if (UICalledManager.Instance.OpenUIID != -1)
        {
            return;
        }

        UICalledManager.Instance.OpenUIID = 16;
    }

    public void StastisticsClick()
    {
        if (!(Teach.Instance.CurTeachStatus == 34 || Teach.Instance.CurTeachStatus == 40 ||
              Teach.Instance.CurTeachStatus == 49)) return;
        if (UICalledManager.Instance.OpenUIID != -1)
        {
            return;
        }

        UICalledManager.Instance.OpenUIID = 17;
    }

    /// <summary>
    /// The only handler that also accepts status 44.
    /// </summary>
    public void NewCityClick()
    {
        if (!(Teach.Instance.CurTeachStatus == 44 || Teach.Instance.CurTeachStatus == 40 ||
              Teach.Instance.CurTeachStatus == 34 || Teach.Instance.CurTeachStatus == 49)) return;
        if (UICalledManager.Instance.OpenUIID != -1)
        {
            return;
        }

        UICalledManager.Instance.OpenUIID = 18;
    }

    public void WatchVideoClick()
    {
        if (!(Teach.Instance.CurTeachStatus == 34 || Teach.Instance.CurTeachStatus == 40 ||
              (Teach.Instance.CurTeachStatus == 49 && Teach.Instance.CurTeachStatus != 44))) return;
        if (UICalledManager.Instance.OpenUIID != -1)
        {
            return;
        }
        Debug.Log("======================================UI_MainMenu   ui WatchVideoClick open ================================================");
        UICalledManager.Instance.OpenUIID = 19;
    }

    public void ManagerClick()
    {
        if (!(Teach.Instance.CurTeachStatus == 34 || Teach.Instance.CurTeachStatus == 40 ||
              Teach.Instance.CurTeachStatus == 49)) return;
        if (UICalledManager.Instance.OpenUIID != -1)
        {
            return;
        }

        UICalledManager.Instance.OpenUIID = 20;
    }
    
    /// <summary>
    /// Runs before Start, so the objects cached here are ready for Task1, FixEventPos and the
    /// CheckNewCityInfo invoke. The Inspector fields used here must be assigned, or these calls
    /// throw a NullReferenceException.
    /// </summary>
    public void Awake()
    {
        instance = this;
        
        BusEvent.gameObject.SetActive(false);
        ExpressCheckoutEvent.gameObject.SetActive(false);
        FastTrackCashierEvent.gameObject.SetActive(false);
        AdvertisementEvent.gameObject.SetActive(false);
        
        // Task is looked up here because FixEventPos positions every event anchor relative to
        // Task.
        Task = transform.Find("BG/BT_Task").GetComponent<Button>();
        taskComplete = Resources.Load<Sprite>("Texture/UI/mainMenu/zjm_w3");
        taskImcomplete = Resources.Load<Sprite>("Texture/UI/mainMenu/zjm_rw2");
        
        // GameObject.Find searches the whole active scene by path, so these look-ups fail if
        // BG/BT_Task or BG/BT_NewCity is inactive or renamed.
        taskParentObj = GameObject.Find("BG/BT_Task");
        taskCompleteObj = taskParentObj.transform.Find("complete").gameObject;
        taskImcompleteObj = taskParentObj.transform.Find("imcomplete").gameObject;
        
        
        NewCityParentObj = GameObject.Find("BG/BT_NewCity");
        NewCityChildObj1 = NewCityParentObj.transform.Find("complete").gameObject;
        NewCityChildObj2 = NewCityParentObj.transform.Find("imcomplete").gameObject;

        // Both new-city markers start hidden; the first CheckNewCityInfo call, at delay 0, turns
        // on the correct one.
        NewCityChildObj1.SetActive(false);
        NewCityChildObj2.SetActive(false);
        if (GameData.Instance.IsOPPO)
            WatchVideo.gameObject.SetActive(false);

        // The two short timer panels start hidden; SetExpressCheckOutGoA and
        // SetFastTrackCashierGoA show them.
        expressCheckoutTimeGo.gameObject.SetActive(false);
        fastTrackCashierTimeGo.gameObject.SetActive(false);

        DurationTime = haveAd.transform.Find("Time").GetComponent<Text>();
        
        // Task1 runs after taskCompleteObj and taskImcompleteObj are set, because it switches them.
        Task1();
        
        // Must run after Task is assigned above, because all anchor positions are derived from
        // Task's position.
        FixEventPos();
        // 检查新城开启情况
        InvokeRepeating("CheckNewCityInfo",0f,10f);
    }
    /// <summary>
    /// Moves the profit banner and this menu up by half the gap between Screen.height and
    /// MarketManager.Instance.FixScreenHeigit. For example, 2400 and 1920 shift both up by 240. It
    /// then pins five top-row elements to a world y of 10.
    /// </summary>
    public void FixPos()
    {
        Vector3 pos = UI_ProfitBanner.instance.transform.position;
        pos.y = pos.y + (Screen.height - MarketManager.Instance.FixScreenHeigit) / 2;
        UI_ProfitBanner.instance.transform.position = pos;

        Vector3 uiMainMenuPos = transform.position;
        uiMainMenuPos.y = uiMainMenuPos.y + (Screen.height - MarketManager.Instance.FixScreenHeigit) / 2;
        transform.position = uiMainMenuPos;

        Vector3 posTem = Settings.transform.position;
        posTem.y = 10;
        Settings.transform.position = posTem;
        
        posTem = BuyEpicUpdate.transform.position;
        posTem.y = 10;
        BuyEpicUpdate.transform.position = posTem;
        
        posTem = WatchVideo.transform.position;
        posTem.y = 10;
        WatchVideo.transform.position = posTem;

        posTem = dontHaveAd.transform.position;
        posTem.y = 10;
        dontHaveAd.transform.position = posTem;
        
        posTem = haveAd.transform.position;
        posTem.y = 10;
        haveAd.transform.position = posTem;
    }

    /// <summary>
    /// Returns NewCity's local position plus its grandparent's local position, minus (50, 80, 0).
    /// If NewCity is null, it returns Vector3.one.
    /// </summary>
    public Vector3 GetNewCityPos()
    {
        Vector3 pos = Vector3.one;
        if(NewCity != null)
        {
            pos = NewCity.transform.localPosition + NewCity.transform.parent.parent.localPosition - new Vector3(50, 80, 0);
        }
        return pos;
    }
    /// <summary>
    /// Hides all four event icons and clears both timers. CancelInvoke() with no argument cancels
    /// every pending Invoke and InvokeRepeating on this component: the CheckEvent schedules, any
    /// queued Button*dis hides, and the new-city poll, which is then started again.
    /// </summary>
    public void UpdateCity_MainMenu()
    {
        BusEvent.gameObject.SetActive(false);
        ExpressCheckoutEvent.gameObject.SetActive(false);
        FastTrackCashierEvent.gameObject.SetActive(false);
        AdvertisementEvent.gameObject.SetActive(false);
        AllClear();
        
        CancelInvoke();
        // 检查新城开启情况
        InvokeRepeating("CheckNewCityInfo",0f,10f);
    }
    /// <summary>
    /// 修正事件图标的坐标
    /// </summary>
    public void FixEventPos()
    {
        // Stacks the four anchors above Task. The bus anchor sits 120 above Task, and each later
        // anchor sits 166 above the one before it. Each icon is placed 65 to the left of its
        // anchor. For example, Task at y 100 gives anchors at 220, 386, 552 and 718.
        var busTargetPos = Task.transform.position;
        busTargetPos.y = busTargetPos.y + 120f;
        target.position = busTargetPos;

        var busEventPos = busTargetPos;
        busEventPos.x = busEventPos.x - 65f;
        BusEvent.transform.position = busEventPos;
        
        var expressTargetPos = busTargetPos;
        expressTargetPos.y = expressTargetPos.y + 166f;
        Expresstarget.transform.position = expressTargetPos;
        
        var expressEventPos = expressTargetPos;
        expressEventPos.x = expressEventPos.x - 65f;
        ExpressCheckoutEvent.transform.position = expressEventPos;
        
        // 收银台
        var fastTrackTargetPos = expressTargetPos;
        fastTrackTargetPos.y = fastTrackTargetPos.y + 166f;
        FastTrackCashiertarget.transform.position = fastTrackTargetPos;
        var fastTrackEventPos = fastTrackTargetPos;
        fastTrackEventPos.x = fastTrackEventPos.x - 65f;
        FastTrackCashierEvent.transform.position = fastTrackEventPos;
        
        var advertisementTargetPos = fastTrackTargetPos;
        advertisementTargetPos.y = advertisementTargetPos.y + 166f;
        AdvertisementTarget.transform.position = advertisementTargetPos;
        var advertisementEventPos = advertisementTargetPos;
        advertisementEventPos.x = advertisementEventPos.x - 65f;
        AdvertisementEvent.transform.position = advertisementEventPos;
    }

    /// <summary>
    /// 开启事件
    /// </summary>
    public void StartEvent()
    {
        if(GameData.Instance.IsOPPO)
            return;
        // These StopCoroutine calls do not cancel anything started with InvokeRepeating; only
        // CancelInvoke, as in StopAllEvent or UpdateCity_MainMenu, removes those schedules.
        StopCoroutine("CheckEvent1");
        StopCoroutine("CheckEvent2");
        StopCoroutine("CheckEvent3");
        InvokeRepeating("CheckEvent1", 0f, 180f); //Bus
        InvokeRepeating("CheckEvent2", 0f, 210f); //Express
        InvokeRepeating("CheckEvent3", 0f, 150f); //FastTrack
    }

    /// <summary>
    /// 停止事件效果
    /// </summary>
    public void StopAllEvent()
    {
        CancelInvoke("CheckEvent1");
        CancelInvoke("CheckEvent2");
        CancelInvoke("CheckEvent3");
        CancelInvoke("CheckEvent4");
        BusEvent.gameObject.SetActive(false);
        ExpressCheckoutEvent.gameObject.SetActive(false);
        FastTrackCashierEvent.gameObject.SetActive(false);
        AdvertisementEvent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Zeros both local timers and the matching GameData countdowns, then hides both timer panels.
    /// Update's guards see 0 and stop ticking.
    /// </summary>
    public void AllClear()
    {
        expressCheckoutTimeFloat = 0f;
        fastTrackCashierTimeFloat = 0f;
        GameData.Instance.FastTrackCashierCountDown = 0f;
        GameData.Instance.ExpressCheckoutCountDown = 0;
        expressCheckoutTimeGo.SetActive(false);
        fastTrackCashierTimeGo.SetActive(false);
    }

    public void StartEvent4()
    {
        if(GameData.Instance.IsOPPO)
            return;
        // Starts the advertisement event at once and then every 240 seconds.
        InvokeRepeating("CheckEvent4", 0f, 240f);
    }
    public void StartEvent4Delay()
    {
        if(GameData.Instance.IsOPPO)
            return;
        // Same as StartEvent4, but the first call comes after 600 seconds.
        InvokeRepeating("CheckEvent4", 10*60f, 240f);
    }

   
    /// <summary>
    /// 新手引导结束
    /// </summary>
    public void TeachEnd()
    {
        if(GameData.Instance.IsOPPO)
            return;
        InvokeRepeating("CheckEvent2", 35f, 210f); //Express
        InvokeRepeating("CheckEvent3", 55f, 150f); //FastTrack
    }

    /// <summary>
    /// Resets this menu, hands the city change to MarketManager, then stops the ad countdown. The
    /// countdown only resumes after Start or AdState runs again.
    /// </summary>
    public void UpdateCity() 
    {
        UpdateCity_MainMenu();
        MarketManager.Instance.updateCity();
        StopCoroutine("TimeCountDown");
    }

    /// <summary>
    /// Every second it takes one from time, writes it to GameData, calls WriteADtime and updates
    /// the label. For example, time 3725 becomes 3724, which gives h = 1 and m = 2, shown as
    /// 01小时02分钟. The first label update comes one second after the coroutine starts.
    /// </summary>
    public IEnumerator TimeCountDown()
    {
        while (time > 0f)
        {
            yield return new WaitForSeconds(1f);
            time--;
            GameData.instance.AdDurantionTime = time;
            GameData.instance.WriteADtime();
            int h = (int) time / 3600;
            int m = (int) (time - h * 3600) / 60;

            DurationTime.text = string.Format("{0:D2}小时{1:D2}分钟", h, m);
            // Only the tick that lands exactly on 0 sets adTimes to 1 and calls WriteAdTimes. The
            // while condition then ends the loop.
            if (time == 0)
            {
                GameData.instance.adTimes = 1;
                GameData.instance.WriteAdTimes();
            }
        }
    }

    /// <summary>
    /// Checks the goal for the current completeCount, from 0 to 38, and shows the complete marker
    /// once that goal is met. For example, completeCount 4 with CounterNum 2 switches the markers.
    /// It never switches back; OriginState does that. Counts outside 0 to 38 change nothing.
    /// </summary>
    public void Task1()
    {
        switch (GameData.instance.completeCount)
        {
            case 0:
                if (GameData.instance.itemCurrentLevel[0] >= 25)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 1:
                // The ShopList cases index fixed slots 0, 1, 3 and 8, and the array cases index
                // fixed slots of itemCurrentLevel and AreaServerdNum. These lists must hold at
                // least that many entries or the lookup throws.
                if (MarketManager.Instance.ShopList[0].GetComponent<Shop>().GetShopCustomerNum() >= 20)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;

            case 2:
                if (GameData.instance.TrackNum >= 5)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 3:
                if (ParkingData.parkingData.currentGrade >= 3)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 4:
                if (GameData.instance.CounterNum >= 2)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 5:
                if (GameData.instance.itemCurrentLevel[0] >= 50)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 6:
                if (GameData.instance.itemCurrentLevel[1] >= 25)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 7:
                if (ParkingData.parkingData.currentGrade >= 4)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 8:
                if (MarketManager.Instance.ShopList[1].GetComponent<Shop>().GetShopCustomerNum() >= 50)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 9:
                if (GameData.instance.itemCurrentLevel[0] >= 100)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 10:
                if (MarketManager.Instance.ShopList[0].GetComponent<Shop>().GetShopCustomerNum() >= 500)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 11:
                if (GameData.instance.CounterNum >= 3)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 12:
                if (GameData.instance.TrackNum >= 20)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 13:
                if (ParkingData.parkingData.currentGrade >= 6)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 14:
                if (GameData.instance.Cash >= 250000000)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 15:
                if (GameData.instance.itemCurrentLevel[2] >= 100)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 16:
                if (GameData.instance.itemCurrentLevel[1] >= 200)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 17:
                if (GameData.instance.itemCurrentLevel[0] >= 300)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 18:
                if (GameData.instance.CounterNum >= 4)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 19:
                if (GameData.instance.CityCounter >= 2)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 20:
                if (GameData.instance.itemCurrentLevel[3] >= 200)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 21:
                if (MarketManager.Instance.ShopList[3].GetComponent<Shop>().GetShopCustomerNum() >= 250)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 22:
                if (GameData.instance.CounterNum >= 7)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 23:
                if (GameData.instance.AreaServerdNum[0] >= 1000)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 24:
                if (GameData.instance.AreaServerdNum[7] >= 100)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 25:
                if (GameData.instance.TrackNum >= 50)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 26:
                if (GameData.instance.CounterNum >= 5)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;

            case 27:
                if (GameData.instance.CityCounter >= 3)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 28:
                if (GameData.instance.itemCurrentLevel[6] >= 300)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 29:
                if (GameData.instance.itemCurrentLevel[5] >= 250)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 30:
                if (MarketManager.Instance.ShopList[8].GetComponent<Shop>().GetShopCustomerNum() >= 250)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 31:
                if (GameData.instance.itemCurrentLevel[1] >= 650)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 32:
                if (GameData.instance.CityCounter >= 4)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 33:
                if (GameData.instance.CounterNum >= 8)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 34:
                if (GameData.instance.itemCurrentLevel[7] >= 400)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 35:
                if (GameData.instance.CounterNum >= 9)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 36:
                if (GameData.instance.itemCurrentLevel[8] >= 200)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 37:
                if (GameData.instance.CityCounter >= 5)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
            case 38:
                if (GameData.instance.CounterNum >= 10)
                {
                    taskCompleteObj.SetActive(true);
                    taskImcompleteObj.SetActive(false);
                }

                break;
        }
    }

    /// <summary>
    /// Puts the task markers back to incomplete; after that, Task1 can switch them to complete
    /// again.
    /// </summary>
    public void OriginState()
    {
        taskCompleteObj.SetActive(false);
        taskImcompleteObj.SetActive(true);
    }

    /// <summary>
    /// Button1dis to Button4dis each hide one event icon. They are scheduled by the CheckEvent
    /// methods through Invoke, by name.
    /// </summary>
    public void Button1dis()
    {
        BusEvent.gameObject.SetActive(false);
    }

    public void Button2dis()
    {
        ExpressCheckoutEvent.gameObject.SetActive(false);
    }
    
    public void Button3dis()
    {
        FastTrackCashierEvent.gameObject.SetActive(false);
    }
    
    public void Button4dis()
    {
        AdvertisementEvent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the bus icon unless it is already showing. The icon moves back and forth toward target
    /// at speed 20 and is hidden 60 seconds later. The activeSelf guard stops repeated invokes from
    /// starting a second tween or a second hide.
    /// </summary>
    public void CheckEvent1()
    {
        if(GameData.Instance.IsOPPO)
            return;
        if (BusEvent.gameObject.activeSelf)
        {
            return;
        }

        iTween.MoveTo(BusEvent.gameObject,
            iTween.Hash("position", target.position, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInQuad,
                "speed", 20f));
        BusEvent.gameObject.SetActive(true);
        Invoke("Button1dis", 60f);
    }

    /// <summary>
    /// Same pattern for express checkout, but with no OPPO check. TeachEnd and StartEvent already
    /// skip scheduling it on OPPO.
    /// </summary>
    public void CheckEvent2()
    {
        if (ExpressCheckoutEvent.gameObject.activeSelf)
        {
            return;
        }

        iTween.MoveTo(ExpressCheckoutEvent.gameObject,
            iTween.Hash("position", Expresstarget.position, "looptype", iTween.LoopType.pingPong, "easetype",
                iTween.EaseType.easeInQuad, "speed", 20f));
        ExpressCheckoutEvent.gameObject.SetActive(true);
        Invoke("Button2dis", 60f);
    }
    
    /// <summary>
    /// The fast track icon stays up for 30 seconds instead of 60.
    /// </summary>
    public void CheckEvent3()
    {
        if (FastTrackCashierEvent.gameObject.activeSelf)
        {
            return;
        }

        iTween.MoveTo(FastTrackCashierEvent.gameObject,
            iTween.Hash("position", FastTrackCashiertarget.position, "looptype", iTween.LoopType.pingPong, "easetype",
                iTween.EaseType.easeInQuad, "speed", 20f));
        FastTrackCashierEvent.gameObject.SetActive(true);
        Invoke("Button3dis", 30f);
    }

    /// <summary>
    /// Advertisement icon, shown for 60 seconds.
    /// </summary>
    public void CheckEvent4()
    {
        if (AdvertisementEvent.gameObject.activeSelf)
        {
            return;
        }

        iTween.MoveTo(AdvertisementEvent.gameObject,
            iTween.Hash("position", AdvertisementTarget.position, "looptype", iTween.LoopType.pingPong, "easetype",
                iTween.EaseType.easeInQuad, "speed", 20f));
        AdvertisementEvent.gameObject.SetActive(true);
        Invoke("Button4dis", 60f);
    }

    /// <summary>
    /// Handles clicks on event icons by id 0 to 3 and writes 21 to 24 into OpenUIID when the slot
    /// is -1. Tutorial statuses 41 to 48 block every id, and ids outside 0 to 3 do nothing.
    /// </summary>
    public void CheckEvent(int id)
    {
        if (Teach.Instance.CurTeachStatus >= 41 && Teach.Instance.CurTeachStatus < 49) return;
        switch (id)
        {
            case 0:
                if (UICalledManager.Instance.OpenUIID != -1)
                {
                    return;
                }

               UICalledManager.Instance.OpenUIID = 21;
                break;
            case 1:
                if (UICalledManager.Instance.OpenUIID != -1)
                {
                    return;
                }

                UICalledManager.Instance.OpenUIID = 22;
                break;
            case 2:
                if (UICalledManager.Instance.OpenUIID != -1)
                {
                    return;
                }

                UICalledManager.Instance.OpenUIID = 23;
                break;
            case 3:
                if (UICalledManager.Instance.OpenUIID != -1)
                {
                    return;
                }

                UICalledManager.Instance.OpenUIID = 24;
                break;
        }
    }

    /// <summary>
    /// Starts a 120-second visible countdown that Update advances; calling it again restarts from
    /// 120.
    /// </summary>
    public void SetExpressCheckOutGoA()
    {
        expressCheckoutTimeGo.SetActive(true);
        expressCheckoutTimeFloat = 120f;
    }

    /// <summary>
    /// Starts a 30-second visible countdown that Update advances.
    /// </summary>
    public void SetFastTrackCashierGoA()
    {
        fastTrackCashierTimeGo.SetActive(true);
        fastTrackCashierTimeFloat = 30f;
    }

    private void Update()
    {
        // Each timer only ticks while above zero. The frame that takes it below zero clamps it to
        // 0, shows 0:00 and hides its panel, so the panel never shows a negative time.
        if (expressCheckoutTimeFloat > 0)
        {
            expressCheckoutTimeFloat -= Time.deltaTime;
            ShowTime(ExpressCheckoutTimeText, expressCheckoutTimeFloat);
            if (expressCheckoutTimeFloat < 0)
            {
                expressCheckoutTimeFloat = 0;
                ShowTime(ExpressCheckoutTimeText, expressCheckoutTimeFloat);
                ExpressCheckoutTimeGo.SetActive(false);
            }
        }
        if (fastTrackCashierTimeFloat > 0)
        {
            fastTrackCashierTimeFloat -= Time.deltaTime;
            ShowTime(FastTrackCashierTimeText, fastTrackCashierTimeFloat);
            if (fastTrackCashierTimeFloat < 0)
            {
                fastTrackCashierTimeFloat = 0;
                ShowTime(FastTrackCashierTimeText, fastTrackCashierTimeFloat);
                FastTrackCashierTimeGo.SetActive(false);
            }
        }

        // Runs TeachEnd once per setting of the flag. Because the flag is cleared right away,
        // TeachEnd's InvokeRepeating calls are not stacked on later frames.
        if (Instance.TeachIsOver)
        {
            TeachEnd();
            Instance.TeachIsOver = false;
        }
    }

    /// <summary>
    /// Writes minutes and seconds, truncated toward zero, with seconds padded to two digits and
    /// minutes left unpadded. For example, 65.7 gives m = 1 and s = 5, shown as "1:05", and 0 gives
    /// "0:00".
    /// </summary>
    public void ShowTime(Text text, float time)
    {
        var m = (int) (time / 60);
        var s = (int) (time % 60);

        text.text = m + ":" + (s < 10 ? "0" + s : s + "");
    }
    
    /// <summary>
    /// Polled every 10 seconds by InvokeRepeating. NewCityChildObj1 is the ready marker and
    /// NewCityChildObj2 the not-ready marker. When the ready marker is off, the method shows
    /// not-ready and then swaps to ready if CanLvCity is true. When the ready marker is on and
    /// CanLvCity turns false, it swaps back.
    /// </summary>
    public void CheckNewCityInfo()
    {
        if (!NewCityChildObj1.activeSelf)
        {
            NewCityChildObj2.SetActive(true);
            if (GameData.Instance.CanLvCity())
            {
                NewCityChildObj1.SetActive(true);
                NewCityChildObj2.SetActive(false);
            }
        }
        else
        {
            if (!GameData.Instance.CanLvCity())
            {
                NewCityChildObj2.SetActive(true);
                NewCityChildObj1.SetActive(false);
            }
        }
    }
}
