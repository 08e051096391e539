/*
 * Reads both VR controllers every frame to dismiss the teaching overlay, start and stop each
 * hand's shot in catch mode, play an empty sound when gold is gone and open the weapon panel. Back
 * works both as hold-to-quit and as the quit-panel opener. Whether the pointer children in childs
 * are active doubles as a menu state: while they are visible, firing, the empty sound and the
 * weapon panel are all blocked.
 */
using HVRCORE;
using HvrSample;
using System.Collections.Generic;
using UnityEngine;

public class Controller : MonoBehaviour
{
    public static Controller instance;

    private bool canFire = true;
    private Transform shotPos;                  //拉线的位置
    private RaycastHit recieveRay;              //碰撞的对象
    public Vector3 FAR_AWAY;                    //永久停靠地点
    public List<GameObject> childs;
    private Vector3 preAngle = Vector3.zero;
    private Ray ray;
    private Quaternion endR;
    private Vector3 initPos;

    public float backTime;
    public GameObject LeftHand;

    void Awake()
    {
        instance = this;
        FAR_AWAY = new Vector3(10000, 10000, 10000);
        backTime = 2;
    }

    // Use this for initialization
    void Start()
    {
        SetControllerVisible(false);
        // Start reads WeaponManager.instance.current, so WeaponManager must have its instance and
        // current weapon ready before this runs.
        shotPos = WeaponManager.instance.current.shotPos;
        initPos = transform.localPosition;
    }

    public void SetControllerVisible(bool isVisible)
    {
        foreach (var child in childs)
        {
            child.SetActive(isVisible);
        }
        // The first child and LeftHand are set to the opposite of childs, so the pointer set and
        // the hand set switch together in opposite states.
        transform.GetChild(0).gameObject.SetActive(!isVisible);
        LeftHand.SetActive(!isVisible);
    }

    /// <summary>
    /// return whether the controller is visible.
    /// </summary>
    /// <returns></returns>
    public bool GetControllerVisible()
    {
        // Only childs[0] is read, so childs must be non-empty and kept in step through
        // SetControllerVisible.
        return childs[0].activeSelf;
    }

    // Update is called once per frame
    void Update()
    {
        //教学UI
        if (GameUIManager.instance.TeachMode.gameObject.activeSelf)
        {
            // This press is not consumed, so in the same frame it can also reach the firing check
            // below.
            if (HVRController.m_RightController.IsButtonDown(ButtonType.Trigger) || HVRController.m_LeftController.IsButtonDown(ButtonType.Trigger))
            {
                GameUIManager.instance.TeachMode.gameObject.SetActive(false);        // 按下trigger选关界面大标题消失
                GameUIManager.instance.StopCloseTeachMode();
            }
        }

        //发射shot通用
        if (Global.g_curGameMode == EGameMode.eGM_CatchMode && GameUIManager.instance.goldCount > 0 && !GameUIManager.instance.isGameOver)
        {
            // The left trigger is checked only when the right one did not go down this frame, so a
            // simultaneous press fires the right weapon alone.
            if (HVRController.m_RightController.IsButtonDown(ButtonType.Trigger) && !GetControllerVisible())
            {
                WeaponManager.instance.Shot(true);
            }
            else if (HVRController.m_LeftController.IsButtonDown(ButtonType.Trigger) && !GetControllerVisible())
            {
                WeaponManager.instance.LeftShot(true);
            }
        }
        //松开扳机停止射击
        if (!HVRController.m_RightController.IsButtonPressed(ButtonType.Trigger) && WeaponManager.instance.current.isShot)
            WeaponManager.instance.Shot(false);
        // Each hand stops on release without the mode or gold checks, so a running shot still ends
        // after gold runs out or the game ends.
        if (!HVRController.m_LeftController.IsButtonPressed(ButtonType.Trigger) && WeaponManager.instance.currentleft.isShot)
            WeaponManager.instance.LeftShot(false);

        if (GameUIManager.instance.goldCount <= 0)
        {
            if (HVRController.m_RightController.IsButtonDown(ButtonType.Trigger) || HVRController.m_LeftController.IsButtonDown(ButtonType.Trigger))
            {
                if (!GetControllerVisible())
                {
                    AudioManager.instance.audio_SheetEmpty.Play();
                }
            }
        }


        if (HVRController.m_RightController.IsButtonDown(ButtonType.LeftTouchButton) || HVRController.m_LeftController.IsButtonDown(ButtonType.LeftTouchButton))
        {
            if (Global.g_curGameMode == EGameMode.eGM_CatchMode && !GetControllerVisible())
            {
                GameUIManager.instance.OnClickOpenWeapon();

                AudioManager.instance.audio_Button.Play();
            }
        }


        //按back退出并打开退出页面
        if (HVRController.m_RightController.IsButtonPressed(ButtonType.Back) || HVRController.m_LeftController.IsButtonPressed(ButtonType.Back))
        {
            // Holding Back for backTime seconds (2 by default) closes the app. The count is reset
            // to 2 when Back is released and when the quit panel opens.
            backTime -= Time.deltaTime;

            if (backTime < 0)
            {
                Application.Quit();
            }
        }
        else
        {
            backTime = 2;
        }

        // Opening the quit panel makes the pointer visible, which blocks firing, the empty sound
        // and the weapon panel above until SetControllerVisible(false) is called again.
        if (HVRController.m_RightController.IsButtonDown(ButtonType.Back) || HVRController.m_LeftController.IsButtonPressed(ButtonType.Back))
        {
            if (!GetControllerVisible() && !GameUIManager.instance.quitPanel.gameObject.activeSelf)
            {
                backTime = 2;
                SetControllerVisible(true);
                GameUIManager.instance.quitPanel.gameObject.SetActive(true);

                AudioManager.instance.audio_Button01.Play();
            }
        }


    }
}
