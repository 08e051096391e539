/*
 * Drives the fish-viewing scene's UI. On enable it subscribes ShowRelevantImage to VisitLaser's
 * fish clicks and fills every label from paired inspector strings chosen by
 * Global.Instance.isChinese. Start resets state, starts background audio, hides the quit,
 * transition, click and info visuals, and opens the teaching overlay on the first visit. While
 * isTracking is true, Update turns the headset's feature-point count into a percentage bar until
 * TrackingPlane marks 100% and stops it. Button handlers play sounds, toggle mute, open or cancel
 * the quit panel, reload this scene or load UIScene.
 */
using HvrSample;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class VisitSceneManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake with no duplicate check, so the last instance to wake is the one other code
    /// sees.
    /// </summary>
    public static VisitSceneManager instance;

    public Canvas can;

    /// <summary>
    /// ShowRelevantImage matches each child by name: the clicked object's name minus its last seven
    /// characters, plus "Image". For example, an object named "Tuna(Clone)" opens the child
    /// "TunaImage".
    /// </summary>
    public Transform[] allShowImage;  //所有图片物体的父物体

    public Text processText;      //进度最网文字
    public Text trackPlaneText;   //追踪平面文字
    public Text hitPlaneText;     //瞄准平面文字
    public Text clickText;        //点触文字
    public Text quitText;         //退出文字
    public Text quitBtnText;      //退出按钮文字
    public Text cancleBtnText;    //取消按钮文字

    /// <summary>
    /// Each fish has a name label and an intro label, which TextChinese and TextEnglish fill from
    /// the same-prefixed CN or EN string below.
    /// </summary>
    public Text batfishNameText;
    public Text batfishIntroText;

    public Text doradoNameText;
    public Text doradoIntroText;

    public Text turtleNameText;
    public Text turtleIntroText;

    public Text lanternfishNameText;
    public Text lanternfishIntroText;

    public Text electriceelNameText;
    public Text electriceelIntroText;

    public Text fuguNameText;
    public Text fuguIntroText;

    public Text catfishNameText;
    public Text catfishIntroText;

    public Text gurnardNameText;
    public Text gurnardIntroText;

    public Text scalareNameText;
    public Text scalareIntroText;

    public Text tunaNameText;
    public Text tunaIntroText;

    public Text clownfishNameText;
    public Text clownfishIntroText;

    public Text greenfishNameText;
    public Text greenfishIntroText;

    public Text sailfishNameText;
    public Text sailfishIntroText;

    public Text yellowfishNameText;
    public Text yellowfishIntroText;

    public Text sharkNameText;
    public Text sharkIntroText;


    /// <summary>
    /// Strings come in CN/EN pairs per label. Adding a fish or a label needs the Text field, both
    /// strings and a line in each of TextChinese and TextEnglish.
    /// </summary>
    [Header("英中文文字")]

    [Tooltip("角蝠鱼的名字中")]
    public string batfishNameTextCN;
    [Tooltip("角蝠鱼的名字英")]
    public string batfishNameTextEN;
    [Tooltip("角蝠鱼的介绍中")]
    public string batfishIntroTextCN;
    [Tooltip("角蝠鱼的介绍英")]
    public string batfishIntroTextEN;

    [Tooltip("金枪鱼的名字中")]
    public string doradoNameTextCN;
    [Tooltip("金枪鱼的名字英")]
    public string doradoNameTextEN;
    [Tooltip("金枪鱼的介绍中")]
    public string doradoIntroTextCN;
    [Tooltip("金枪鱼的介绍英")]
    public string doradoIntroTextEN;

    [Tooltip("海龟的名字中")]
    public string turtleNameTextCN;
    [Tooltip("海龟的名字英")]
    public string turtleNameTextEN;
    [Tooltip("海龟的介绍中")]
    public string turtleIntroTextCN;
    [Tooltip("海龟的介绍英")]
    public string turtleIntroTextEN;

    [Tooltip("灯笼鱼的名字中")]
    public string lanternfishNameTextCN;
    [Tooltip("灯笼鱼的名字英")]
    public string lanternfishNameTextEN;
    [Tooltip("灯笼鱼的介绍中")]
    public string lanternfishIntroTextCN;
    [Tooltip("灯笼鱼的介绍英")]
    public string lanternfishIntroTextEN;

    [Tooltip("电鳗的名字中")]
    public string electriceelNameTextCN;
    [Tooltip("电鳗的名字英")]
    public string electriceelNameTextEN;
    [Tooltip("电鳗的介绍中")]
    public string electriceelIntroTextCN;
    [Tooltip("电鳗的介绍英")]
    public string electriceelIntroTextEN;

    [Tooltip("河豚的名字中")]
    public string fuguNameTextCN;
    [Tooltip("河豚的名字英")]
    public string fuguNameTextEN;
    [Tooltip("河豚的介绍中")]
    public string fuguIntroTextCN;
    [Tooltip("河豚的介绍英")]
    public string fuguIntroTextEN;

    [Tooltip("鲶鱼的名字中")]
    public string catfishNameTextCN;
    [Tooltip("鲶鱼的名字英")]
    public string catfishNameTextEN;
    [Tooltip("鲶鱼的介绍中")]
    public string catfishIntroTextCN;
    [Tooltip("鲶鱼的介绍英")]
    public string catfishIntroTextEN;

    [Tooltip("鬼龙鱼的名字中")]
    public string gurnardNameTextCN;
    [Tooltip("鬼龙鱼的名字英")]
    public string gurnardNameTextEN;
    [Tooltip("鬼龙鱼的介绍中")]
    public string gurnardIntroTextCN;
    [Tooltip("鬼龙鱼的介绍英")]
    public string gurnardIntroTextEN;

    [Tooltip("神仙鱼的名字中")]
    public string scalareNameTextCN;
    [Tooltip("神仙鱼的名字英")]
    public string scalareNameTextEN;
    [Tooltip("神仙鱼的介绍中")]
    public string scalareIntroTextCN;
    [Tooltip("神仙鱼的介绍英")]
    public string scalareIntroTextEN;

    [Tooltip("金枪鱼白的名字中")]
    public string tunaNameTextCN;
    [Tooltip("金枪鱼白的名字英")]
    public string tunaNameTextEN;
    [Tooltip("金枪鱼白的介绍中")]
    public string tunaIntroTextCN;
    [Tooltip("金枪鱼白的介绍英")]
    public string tunaIntroTextEN;

    [Tooltip("小丑鱼的名字中")]
    public string clownfishNameTextCN;
    [Tooltip("小丑鱼的名字英")]
    public string clownfishNameTextEN;
    [Tooltip("小丑鱼的介绍中")]
    public string clownfishIntroTextCN;
    [Tooltip("小丑鱼的介绍英")]
    public string clownfishIntroTextEN;

    [Tooltip("绿色鱼的名字中")]
    public string greenfishNameTextCN;
    [Tooltip("绿色鱼的名字英")]
    public string greenfishNameTextEN;
    [Tooltip("绿色鱼的介绍中")]
    public string greenfishIntroTextCN;
    [Tooltip("绿色鱼的介绍英")]
    public string greenfishIntroTextEN;

    [Tooltip("蓝色旗鱼的名字中")]
    public string sailfishNameTextCN;
    [Tooltip("蓝色旗鱼的名字英")]
    public string sailfishNameTextEN;
    [Tooltip("蓝色旗鱼的介绍中")]
    public string sailfishIntroTextCN;
    [Tooltip("蓝色旗鱼的介绍英")]
    public string sailfishIntroTextEN;

    [Tooltip("黄色尾鳍的名字中")]
    public string yellowfishNameTextCN;
    [Tooltip("黄色尾鳍的名字英")]
    public string yellowfishNameTextEN;
    [Tooltip("黄色尾鳍的介绍中")]
    public string yellowfishIntroTextCN;
    [Tooltip("黄色尾鳍的介绍英")]
    public string yellowfishIntroTextEN;

    [Tooltip("大白鲨的名字中")]
    public string sharkNameTextCN;
    [Tooltip("大白鲨的名字英")]
    public string sharkNameTextEN;
    [Tooltip("大白鲨的介绍中")]
    public string sharkIntroTextCN;
    [Tooltip("大白鲨的介绍英")]
    public string sharkIntroTextEN;

    [Tooltip("追踪平面中文")]
    public string trackPlaneTextCN;
    [Tooltip("追踪平面英文")]
    public string trackPlaneTextEN;

    [Tooltip("瞄准平面文本中文")]
    public string hitPlaneTextCN;
    [Tooltip("瞄准平面文本英文")]
    public string hitPlaneTextEN;

    [Tooltip("交互界面文本中文")]
    public string clickTextCN;
    [Tooltip("交互界面文本英文")]
    public string clickTextEN;

    [Tooltip("退出面板文本中文")]
    public string quitTextCN;
    [Tooltip("退出面板文本英文")]
    public string quitTextEN;

    [Tooltip("退出面板按钮中文")]
    public string quitBtnTextCN;
    [Tooltip("退出面板按钮英文")]
    public string quitBtnTextEN;

    [Tooltip("取消面板按钮中文")]
    public string cancleBtnTextCN;
    [Tooltip("取消面板按钮英文")]
    public string cancleBtnTextEN;

    public Slider processBar;         //进度条
    public Image quitImage;           //退出过渡图片
    public float timer;               //计时器
    public float timer01;             //计时器
    /// <summary>
    /// Replaced each frame with the headset's current feature points while isTracking is true.
    /// </summary>
    private Vector3[] points;         //寻找平面
    /// <summary>
    /// Percentage shown on the bar, from 0 to 99 during tracking; 100 is shown only by
    /// TrackingPlane.
    /// </summary>
    private int processNum;           //进度条数
    public float quitTime;            //退出场景时间
    
    public Transform resetTrackingBtn;
    public Transform closeSoundBtn;
    public Transform openSoundBtn;
    public Transform quitPanel;
    public Transform clickImage;

    public GameObject audioManager;
    public GameObject camer;

    public bool isQuit;
    /// <summary>
    /// Gates the per-frame progress update; Start sets it true and only TrackingPlane clears it.
    /// </summary>
    public bool isTracking;

    /// <summary>
    /// Teaching overlay, shown on the first visit and hidden again after five seconds.
    /// </summary>
    public Transform TeachMode;

    //单例初始化
    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps clicks from reaching this
        // component while it is disabled or after the scene unloads.
        VisitLaser.clickFishDelegate += ShowRelevantImage;

        // Labels are filled on every enable, before Start runs, so a change to
        // Global.Instance.isChinese shows up the next time this component is enabled.
        if (Global.Instance.isChinese)
        {
            TextChinese();
        }
        else
        {
            TextEnglish();
        }
    }

    private void OnDisable()
    {
        VisitLaser.clickFishDelegate -= ShowRelevantImage;
    }

    void Start()
    {
        isQuit = false;
        isTracking = true;
        processNum = 0;
        timer = 0;
        timer01 = 0;
        quitTime = 2;

        // AudioManager.instance must already exist when Start runs.
        AudioManager.instance.audio_VisitBG.Play();         //调用背景音

        quitPanel.gameObject.SetActive(false);              //初始隐藏退出ui
        quitImage.gameObject.SetActive(false);
        clickImage.gameObject.SetActive(false);
        hitPlaneText.gameObject.SetActive(false);           //初始隐藏追踪成功的文字
        openSoundBtn.gameObject.SetActive(false);           //初始隐藏开关声音按钮

        // AudioListener.volume is global and survives scene loads, so a mute from CloseSoundBtn is
        // undone here. This matches the sound buttons, which start with the mute button shown.
        AudioListener.volume = 1;                           //手动开启声音

        //清空所有图片
        foreach (Transform image in allShowImage)
        {
            // Every info image starts hidden, and ShowRelevantImage opens them one at a time.
            image.gameObject.SetActive(false);
        }

        GetFirstEnterVisitScene();
    }

    void Update()
    {
        // While tracking, the bar follows the feature points the headset sees now.
        if (isTracking)
        {
            // GetProcessData reads this array without a null check, so the tracker must supply one
            // from the first frame.
            points = HVRCORE.HVRPlaneTracking.featurePoints;
            GetProcessData();
        }
    }

    //获取进度数据
    public void GetProcessData()
    {
        // Below 100 points the percentage climbs one step per frame but stops once it exceeds the
        // point count. With 40 points the bar shows 0%, 1% and so on up to 40% over 41 frames,
        // then holds while processNum sits at 41.
        if (points.Length < 100)
        {
            if (processNum <= points.Length)
            {
                processBar.value = processNum * 0.01f;
                processText.text = processNum.ToString() + "%";

                processNum = processNum + 1;
            }
        }
        else
        {
            //防止进度超过100
            processNum = 99;

            // Using 99 rather than 100 leaves the green 100% to TrackingPlane. If the count later
            // falls back under 100, the bar keeps showing 99%.
            processBar.value = processNum * 0.01f;
            processText.text = processNum.ToString() + "%";
        }
    }

    //追踪成功，赋值最终数据
    public void TrackingPlane()
    {
        // Swaps trackPlaneText for hitPlaneText and fills the bar, then clears isTracking so
        // Update stops overwriting it.
        trackPlaneText.gameObject.SetActive(false);
        hitPlaneText.gameObject.SetActive(true);

        processBar.value = 1;
        processText.text = "<color=#0A8302FF>100%</color>";

        isTracking = false;
    }

    //第一次进入交互场景进行教学
    public void GetFirstEnterVisitScene()
    {
        // The "VisitScene" key is written on the first visit, so the overlay appears only while
        // that PlayerPrefs entry is absent.
        if (!PlayerPrefs.HasKey("VisitScene"))
        {
            TeachMode.gameObject.SetActive(true);
            PlayerPrefs.SetInt("VisitScene",1);
            // The coroutine runs on this component, so the five-second close depends on this
            // object staying active.
            StartCoroutine(CloseTeachMode());
        }
    }

    //关闭教学
    IEnumerator CloseTeachMode()
    {
        yield return new WaitForSeconds(5);
        TeachMode.gameObject.SetActive(false);
    }

    //追踪成功关闭UI界面
    public void CloseUI()
    {
        // Hides the tracking progress bar and prompts and shows the click hint in their place.
        processBar.gameObject.SetActive(false);
        trackPlaneText.gameObject.SetActive(false);
        hitPlaneText.gameObject.SetActive(false);

        clickImage.gameObject.SetActive(true);
    }

    public IEnumerator HandleBackButton(string SceneName)
    {
        // Unloads unused assets before loading, waits for the async load to finish, then forces a
        // garbage collection.
        Resources.UnloadUnusedAssets();

        yield return SceneManager.LoadSceneAsync(SceneName);

        System.GC.Collect();
    }

    //根据不同的鱼展示不同的图片
    public void ShowRelevantImage(GameObject obj)
    {
        foreach (Transform image in allShowImage)
        {
            // Names of seven characters or fewer never match, so their images are only hidden. A
            // matching image is shown only while the quit panel is closed; a click behind the quit
            // panel hides the other images and leaves the matching one as it was.
            if (obj.name.Length > 7 && obj.name.Remove(obj.name.Length - 7) + "Image" == image.name)
            {
                if (!quitPanel.gameObject.activeSelf)
                {
                    image.gameObject.SetActive(true);
                    AudioManager.instance.audio_Button01.Play();                //调用打开按钮音
                }
            }
            else
            {
                image.gameObject.SetActive(false);
            }
        }
    }

    //关闭展示的图片
    public void CloseShowImage()
    {
        // The close sound plays even when no image is open.
        AudioManager.instance.audio_Button02.Play();        //调用关闭按钮音

        foreach (Transform image in allShowImage)
        {
            if (image.gameObject.activeSelf)
            {
                image.gameObject.SetActive(false);
            }
        }
    }

    //重新追踪
    public void RemoveBeginTracking()
    {
        AudioManager.instance.audio_Button01.Play();        //调用确定按钮音

        // Reloading the scene reruns Start, which restarts tracking from 0%. The teaching overlay
        // stays hidden because its PlayerPrefs key already exists.
        SceneManager.LoadSceneAsync("VisitScene");
    }

    //退出
    public void BackBtn()
    {
        AudioManager.instance.audio_Button01.Play();        //调用确定按钮音

        // While the quit panel is open, ShowRelevantImage does not open new info images.
        quitPanel.gameObject.SetActive(true);
    }

    //静音
    public void CloseSoundBtn()
    {
        AudioManager.instance.audio_Button01.Play();        //调用确定按钮音

        // Only one of the two sound buttons is active at a time; each handler hides itself and
        // shows the other.
        AudioListener.volume = 0;
        closeSoundBtn.gameObject.SetActive(false);
        openSoundBtn.gameObject.SetActive(true);
    }

    //开启声音
    public void OpenSoundBtn()
    {
        AudioManager.instance.audio_Button01.Play();        //调用确定按钮音

        AudioListener.volume = 1;
        openSoundBtn.gameObject.SetActive(false);
        closeSoundBtn.gameObject.SetActive(true);
    }

    //确认退出
    public void QuitBtn()
    {
        // Plays the close and quit sounds and shows the transition image before ChangeBlack starts
        // loading UIScene.
        AudioManager.instance.audio_Button02.Play();        //调用关闭按钮音
        AudioManager.instance.audio_Quit.Play();            //调用确认退出音
        quitImage.gameObject.SetActive(true);

        ChangeBlack();
    }

    //切换场景
    public void ChangeBlack()
    {
        // LoadSceneAsync is called without an additive mode, so UIScene replaces the current
        // scene.
        StartCoroutine(HandleBackButton("UIScene"));
    }

    //取消退出
    public void CancleBtn()
    {
        AudioManager.instance.audio_Button01.Play();        //调用确定按钮音

        // Closing the panel lets fish clicks open info images again.
        quitPanel.gameObject.SetActive(false);
    }

    //显示中文
    public void TextChinese()
    {
        // Each Text field must be assigned in the inspector. An unassigned one throws on the first
        // .text write, and the labels after it stay unset.
        trackPlaneText.text = trackPlaneTextCN;
        hitPlaneText.text = hitPlaneTextCN;
        clickText.text = clickTextCN;
        quitText.text = quitTextCN;
        quitBtnText.text = quitBtnTextCN;
        cancleBtnText.text = cancleBtnTextCN;

        batfishNameText.text = batfishNameTextCN;
        batfishIntroText.text = batfishIntroTextCN;

        doradoNameText.text = doradoNameTextCN;
        doradoIntroText.text = doradoIntroTextCN;

        turtleNameText.text = turtleNameTextCN;
        turtleIntroText.text = turtleIntroTextCN;

        lanternfishNameText.text = lanternfishNameTextCN;
        lanternfishIntroText.text = lanternfishIntroTextCN;

        electriceelNameText.text = electriceelNameTextCN;
        electriceelIntroText.text = electriceelIntroTextCN;

        fuguNameText.text = fuguNameTextCN;
        fuguIntroText.text = fuguIntroTextCN;

        catfishNameText.text = catfishNameTextCN;
        catfishIntroText.text = catfishIntroTextCN;

        gurnardNameText.text = gurnardNameTextCN;
        gurnardIntroText.text = gurnardIntroTextCN;

        scalareNameText.text = scalareNameTextCN;
        scalareIntroText.text = scalareIntroTextCN;

        tunaNameText.text = tunaNameTextCN;
        tunaIntroText.text = tunaIntroTextCN;

        clownfishNameText.text = clownfishNameTextCN;
        clownfishIntroText.text = clownfishIntroTextCN;

        greenfishNameText.text = greenfishNameTextCN;
        greenfishIntroText.text = greenfishIntroTextCN;

        sailfishNameText.text = sailfishNameTextCN;
        sailfishIntroText.text = sailfishIntroTextCN;

        yellowfishNameText.text = yellowfishNameTextCN;
        yellowfishIntroText.text = yellowfishIntroTextCN;

        sharkNameText.text = sharkNameTextCN;
        sharkIntroText.text = sharkIntroTextCN;
    }

    //显示英文
    public void TextEnglish()
    {
        // Mirrors TextChinese line for line with the EN strings, so both methods must be kept in
        // step when labels are added.
        trackPlaneText.text = trackPlaneTextEN;
        hitPlaneText.text = hitPlaneTextEN;
        clickText.text = clickTextEN;
        quitText.text = quitTextEN;
        quitBtnText.text = quitBtnTextEN;
        cancleBtnText.text = cancleBtnTextEN;

        batfishNameText.text = batfishNameTextEN;
        batfishIntroText.text = batfishIntroTextEN;

        doradoNameText.text = doradoNameTextEN;
        doradoIntroText.text = doradoIntroTextEN;

        turtleNameText.text = turtleNameTextEN;
        turtleIntroText.text = turtleIntroTextEN;

        lanternfishNameText.text = lanternfishNameTextEN;
        lanternfishIntroText.text = lanternfishIntroTextEN;

        electriceelNameText.text = electriceelNameTextEN;
        electriceelIntroText.text = electriceelIntroTextEN;

        fuguNameText.text = fuguNameTextEN;
        fuguIntroText.text = fuguIntroTextEN;

        catfishNameText.text = catfishNameTextEN;
        catfishIntroText.text = catfishIntroTextEN;

        gurnardNameText.text = gurnardNameTextEN;
        gurnardIntroText.text = gurnardIntroTextEN;

        scalareNameText.text = scalareNameTextEN;
        scalareIntroText.text = scalareIntroTextEN;

        tunaNameText.text = tunaNameTextEN;
        tunaIntroText.text = tunaIntroTextEN;

        clownfishNameText.text = clownfishNameTextEN;
        clownfishIntroText.text = clownfishIntroTextEN;

        greenfishNameText.text = greenfishNameTextEN;
        greenfishIntroText.text = greenfishIntroTextEN;

        sailfishNameText.text = sailfishNameTextEN;
        sailfishIntroText.text = sailfishIntroTextEN;

        yellowfishNameText.text = yellowfishNameTextEN;
        yellowfishIntroText.text = yellowfishIntroTextEN;

        sharkNameText.text = sharkNameTextEN;
        sharkIntroText.text = sharkIntroTextEN;
    }
}
