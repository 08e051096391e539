/*
 * Drives the float parameters of the Animator on the same GameObject from a VR controller, or from
 * keyboard and mouse while no available controller is found. Each frame Update resolves the left
 * or right controller and then runs one of two input paths. Trigger and grip are tracked on their
 * own, while Home, AX, BY and the stick share one slot (isThumb with thumbStatus): the first to be
 * touched owns it, and only its parameters change until it is let go. A closing switch in each
 * path writes the owner's parameter to 1. The controller path turns the stick position into tilt
 * amounts, and the keyboard path lets the arrow-key handlers share one direction field, thumbDire.
 */
using UnityEngine;
using HVRCORE;
using System;

/// <summary>
/// Needs an Animator on the same GameObject; the parameter names below must exist on it for the
/// writes to show.
/// </summary>
public class HVR6DOFControllerAnimator : MonoBehaviour
{
    /// <summary>
    /// Animator配置
    /// </summary>
    private Animator mAnim_6DOF;

    private static readonly string TAG = "Unity_HVR6DOFControllerAnimator";

    /// <summary>
    /// VR控制器 
    /// </summary>
    private IController m_Controller;

    /// <summary>
    /// 是否初始化控制器 动画对象
    /// </summary>
    private bool thumbAvaliable = true;

    /// <summary>
    /// 控制器类型
    /// </summary>
    public ControllerIndex controllerIndex;


    /// <summary>
    /// Names of the Animator float parameters written by both input paths.
    /// </summary>
    private string
        strTriggerPress = "triggerPress",
        strGripPress = "gripPress",
        strBYTouch = "byTouch",
        strAXTouch = "axTouch",
        strHomeTouch = "homeTouch",
        strBYPress = "byPress",
        strAXPress = "axPress",
        strHomePress = "homePress",
        strStickTouch = "stickTouch",
        strStickPress = "stickPress",
        strStickUp = "stickU",
        strStickDown = "stickD",
        strStickLeft = "stickL",
        strStickRight = "stickR";

    // 0.2~0.8表示摇杆区域0
    private float[] fX = new float[] { 0.2f, 0.8f };
    /// <summary>
    /// A stick press counts only when both x and y lie strictly inside these bounds, so x = 0.85
    /// with the stick clicked writes stickPress 0.
    /// </summary>
    private float[] fY = new float[] { 0.2f, 0.8f };

    /// <summary>
    /// The only values the trigger, grip, touch and press parameters receive; stick tilt parameters
    /// get computed values instead.
    /// </summary>
    private const float fONE = 1, fZERO = 0;

    /// <summary>
    /// 缓存动画参数的赋值，减少gc
    /// </summary>
    private bool
        isTrigger, isGrip,
        isThumb, isUD, isLR;

    /// <summary>
    /// 摇杆坐标
    /// </summary>
    private Vector2 vThumbStickPos;

    /// <summary>
    /// 摇杆状态
    /// </summary>
    private ThumbStatus thumbStatus;


    /// <summary>
    /// 方向
    /// </summary>
    private ThumbDirection thumbDire;



    // Use this for initialization
    void Start()
    {
        // Only HandlerCtlByKeyCode checks this for null before writing to it.
        this.mAnim_6DOF = this.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // 初始化VR控制器
        if (m_Controller == null)
        {
            // The lookup repeats every frame while m_Controller is null, so a controller that
            // appears later is picked up; once set, it stays cached even if it later reports
            // unavailable. Any controllerIndex other than LEFT_CONTROLLER selects the right
            // controller.
            if (controllerIndex == ControllerIndex.LEFT_CONTROLLER)
            {
                m_Controller = HVRController.m_LeftController;
            }
            else
            {
                m_Controller = HVRController.m_RightController;
            }
        }
        // With no controller available, the keyboard and mouse drive the parameters instead.
        if (m_Controller == null || !m_Controller.IsAvailable())
            this.HandlerCtlByKeyCode();
        else
            this.AnimationProcess();

    } //end update


    /// <summary>
    /// 处理动画逻辑
    /// </summary>
    private void AnimationProcess()
    {
        // With no controller, or one that is not available, Update runs HandlerCtlByKeyCode instead.
        if (m_Controller == null || !m_Controller.IsAvailable())
        {
            return;
        }



        // 获取摇杆坐标
        m_Controller.GetThumbstickPos(ref vThumbStickPos);

        #region 摇杆动画逻辑

        // 触摸摇杆
        if (m_Controller.IsButtonTouching(ButtonType.DT_TRACKPAD))
        {
            // The frame that claims the slot writes only the touch parameter, through the switch
            // at the end. Press and tilt start on the next frame. While another button owns the
            // slot, the stick writes nothing.
            if (isThumb && this.thumbStatus == ThumbStatus.STICK)
            {
                /// 控制摇杆
                bool pressStick = vThumbStickPos.x > this.fX[0] && vThumbStickPos.x < this.fX[1]
                    && vThumbStickPos.y > this.fY[0] && vThumbStickPos.y < this.fY[1];
                // 摇杆按下
                if (this.thumbStatus == ThumbStatus.STICK)
                {
                    // Example: position (0.5, 0.5) with the stick clicked writes 1, while (0.1,
                    // 0.5) clicked writes 0 because x is outside the inner box.
                    if (pressStick && m_Controller.IsButtonPressed(ButtonType.DT_TRACKPAD))
                    {
                        mAnim_6DOF.SetFloat(strStickPress, fONE);
                    }
                    else
                    {
                        mAnim_6DOF.SetFloat(strStickPress, fZERO);
                    }
                }


                // Each side of an axis is written its tilt, or 0 when the stick is not tilted that
                // way (from 0.49 to 0.51 both sides are 0).
                const float offset = 0.01f; // 偏移量
                const float mid = 0.5f; // 中间值
                // Example: x = 0.1 gives stickLeft (0.5 - 0.1) * 2 = 0.8 and stickRight 0; x = 0
                // gives the full 1.
                if (vThumbStickPos.x < mid - offset)// -
                {
                    mAnim_6DOF.SetFloat(strStickLeft, (mid - vThumbStickPos.x) * 2);

                }
                else mAnim_6DOF.SetFloat(strStickLeft, fZERO);
                if (vThumbStickPos.x > mid + offset)//+
                {
                    mAnim_6DOF.SetFloat(strStickRight, (vThumbStickPos.x - mid) * 2);

                }
                else mAnim_6DOF.SetFloat(strStickRight, fZERO);
                // A y below the middle is written to stickUp, so smaller y means up: y = 0.3 gives
                // stickUp 0.4 and stickDown 0.
                if (vThumbStickPos.y < mid - offset)// -
                {
                    mAnim_6DOF.SetFloat(strStickUp, (mid - vThumbStickPos.y) * 2);
                }
                else mAnim_6DOF.SetFloat(strStickUp, fZERO);
                if (vThumbStickPos.y > mid + offset)//+
                {
                    mAnim_6DOF.SetFloat(strStickDown, (vThumbStickPos.y - mid) * 2);
                }
                else mAnim_6DOF.SetFloat(strStickDown, fZERO);
            }
            else if (!isThumb)
            {
                // Claiming happens only when no button owns the slot; a touch that starts while
                // another button owns it is ignored until that button is released.
                this.isThumb = true;
                this.thumbStatus = ThumbStatus.STICK;
            }
        }
        //放开摇杆
        else
        {
            // Only the stick as owner zeroes its press and tilt values, but stickTouch is zeroed
            // on every frame the stick is untouched, whoever owns the slot.
            if (this.thumbStatus == ThumbStatus.STICK)
            {

                this.thumbStatus = ThumbStatus.NONE;
                this.isThumb = false;
                mAnim_6DOF.SetFloat(strStickPress, fZERO);
                mAnim_6DOF.SetFloat(strStickLeft, fZERO);
                mAnim_6DOF.SetFloat(strStickRight, fZERO);
                mAnim_6DOF.SetFloat(strStickUp, fZERO);
                mAnim_6DOF.SetFloat(strStickDown, fZERO);
            }
            mAnim_6DOF.SetFloat(strStickTouch, fZERO);//放开摇杆
        }

        #endregion

        #region 扳机
        // While held, 1 is written every frame; isTrigger makes the 0 be written once, on the
        // first frame after release.
        if (m_Controller.IsButtonPressed(ButtonType.DT_TRIGGER))
        {
            mAnim_6DOF.SetFloat(strTriggerPress,fONE);
            this.isTrigger = true;
        }
        else if (this.isTrigger)
        {
            mAnim_6DOF.SetFloat(strTriggerPress, fZERO);
            this.isTrigger = false;
        }
        #endregion

        #region 抓握
        // Same pattern as the trigger: 1 each pressed frame, 0 written once on release.
        if (m_Controller.IsButtonPressed(ButtonType.DT_OPENVR_GRIP))
        {
            mAnim_6DOF.SetFloat(strGripPress, fONE);
            this.isGrip = true;
        }
        else if (this.isGrip)
        {
            mAnim_6DOF.SetFloat(strGripPress, fZERO);
            this.isGrip = false;
        }
        #endregion

        #region Home
        // The sections run stick, Home, AX, BY, so when several are first touched on the same
        // frame, the earliest in that order claims the slot. A button checked before the current
        // owner lets go waits one more frame to claim it.
        if (m_Controller.IsButtonTouching(ButtonType.DT_MENU))
        {
            if (this.isThumb)
            {
                if (this.thumbStatus == ThumbStatus.HOME)
                {
                    if (m_Controller.IsButtonPressed(ButtonType.DT_MENU))
                    {    
                        mAnim_6DOF.SetFloat(strHomePress,fONE);
                    }
                    else
                    {
                        mAnim_6DOF.SetFloat(strHomePress,fZERO);
                    }
                }
            }
            else
            {
                this.isThumb = true;
                this.thumbStatus = ThumbStatus.HOME;
            }
        }
        else// 放开Home 键
        {
            // Release zeroes only homeTouch; homeTouch itself is set to 1 by the closing switch,
            // starting on the claim frame.
            if (this.thumbStatus == ThumbStatus.HOME)
            {
                this.thumbStatus = ThumbStatus.NONE;
                this.isThumb = false;
                mAnim_6DOF.SetFloat(strHomeTouch, fZERO);
            }
        }
        #endregion

        #region AX 按钮
        // Same ownership pattern as Home, for the AX button.
        if (m_Controller.IsButtonTouching(ButtonType.DT_OPENVR_AX_TOUCH))
        {
            if (this.isThumb)
            {
                if (this.thumbStatus == ThumbStatus.AX)
                {
                    if (m_Controller.IsButtonPressed(ButtonType.DT_OPENVR_AX_TOUCH))
                    {    
                        mAnim_6DOF.SetFloat(strAXPress,fONE);
                    }
                    else
                    {
                        mAnim_6DOF.SetFloat(strAXPress,fZERO);
                    }
                }
            }
            else
            {
                this.isThumb = true;
                this.thumbStatus = ThumbStatus.AX;
            }
        }
        else// 放开AX
        {
            if (this.thumbStatus == ThumbStatus.AX)
            {
                this.thumbStatus = ThumbStatus.NONE;
                this.isThumb = false;
                mAnim_6DOF.SetFloat(strAXTouch, fZERO);
            }
        }
        #endregion

        #region BY 按钮
        // Same ownership pattern as Home, for the BY button.
        if (m_Controller.IsButtonTouching(ButtonType.DT_OPENVR_BY_TOUCH))
        {
            if (this.isThumb)
            {
                if (this.thumbStatus == ThumbStatus.BY)
                {
                    if (m_Controller.IsButtonPressed(ButtonType.DT_OPENVR_BY_TOUCH))
                    {   
                        mAnim_6DOF.SetFloat(strBYPress,fONE);
                    }
                    else
                    {
                        mAnim_6DOF.SetFloat(strBYPress,fZERO);
                    }
                }
            }
            else
            {
                this.isThumb = true;
                this.thumbStatus = ThumbStatus.BY;
            }
        }
        else// 放开BY键
        {
            if (this.thumbStatus == ThumbStatus.BY)
            {
                this.thumbStatus = ThumbStatus.NONE;
                this.isThumb = false;
                mAnim_6DOF.SetFloat(strBYTouch, fZERO);
            }
        }
        #endregion

        #region 强制复位
        // Rewrites the current owner's touch parameter to 1 every frame, so the claim frame
        // already shows the touch; NONE matches no case and writes nothing.
        switch (this.thumbStatus)
        {
            case ThumbStatus.AX:
                mAnim_6DOF.SetFloat(strAXTouch, fONE);
                break;
            case ThumbStatus.BY:
                mAnim_6DOF.SetFloat(strBYTouch, fONE);
                break;
            case ThumbStatus.HOME:
                mAnim_6DOF.SetFloat(strHomeTouch, fONE);
                break;
            case ThumbStatus.STICK:
                mAnim_6DOF.SetFloat(strStickTouch, fONE);
                break;
        }
        #endregion


    }

   



    /// <summary>
    /// 支持键盘触发动作
    /// </summary>
    private void HandlerCtlByKeyCode()
    {
        // Without a cached Animator nothing is written; trigger and grip flags are not used on
        // this path.
        if (this.mAnim_6DOF == null)
        {
            return;
        }


        #region 扳机
        // T writes 1 on every held frame and 0 on the frame it is released.
        if (Input.GetKey(KeyCode.T))
        {
            mAnim_6DOF.SetFloat(strTriggerPress, fONE);
        }
        if (Input.GetKeyUp(KeyCode.T))
        {
            mAnim_6DOF.SetFloat(strTriggerPress,fZERO);
        }
        #endregion

        #region 抓握
        if (Input.GetKey(KeyCode.G))
        {
            mAnim_6DOF.SetFloat(strGripPress, fONE);
        }
        if (Input.GetKeyUp(KeyCode.G))
        {
            mAnim_6DOF.SetFloat(strGripPress,fZERO);
        }
        #endregion

        #region Home
        // While H is held and any button owns the slot, the whole method returns here, skipping
        // BY, AX, the stick and the closing switch for that frame. Because Home's own claim also
        // sets isThumb, every held frame after the claim returns here, so homePress is set to 1
        // only on the claim frame.
        if (Input.GetKey(KeyCode.H))
        {
            if (this.isThumb)
            {
                return;
            }
            this.isThumb =true;
            this.thumbStatus = ThumbStatus.HOME;
            
        }
        else if(thumbStatus == ThumbStatus.HOME)
        {
            // This path writes press parameters rather than touch parameters for Home, AX and BY.
            this.isThumb = false;
            this.thumbStatus=ThumbStatus.NONE;
            mAnim_6DOF.SetFloat(strHomePress, fZERO);
        }
        #endregion

        #region BY 按钮
        // Same early return and claim as H, for B.
        if (Input.GetKey(KeyCode.B))
        {
            if (this.isThumb)
            {
                return;
            }
            this.isThumb =true;
            this.thumbStatus = ThumbStatus.BY;
            
        }
        else if(thumbStatus == ThumbStatus.BY)
        {
            this.isThumb = false;
            this.thumbStatus=ThumbStatus.NONE;
            mAnim_6DOF.SetFloat(strBYPress, fZERO);
        }
        #endregion

        #region AX 按钮
        // Same early return and claim as H, for A.
        if (Input.GetKey(KeyCode.A))
        {
            if (this.isThumb)
            {
                return;
            }
            this.isThumb =true;
            this.thumbStatus = ThumbStatus.AX;
            
        }
        else if(thumbStatus == ThumbStatus.AX)
        {
            this.isThumb = false;
            this.thumbStatus=ThumbStatus.NONE;
            mAnim_6DOF.SetFloat(strAXPress, fZERO);
        }
        #endregion

        #region 摇杆动画逻辑

        // 触摸摇杆
        if (Input.GetMouseButton(0))
        {
            // The left mouse button stands for touching the stick and the right one for pressing
            // it; both only count while the stick owns the slot.
            if (this.isThumb && this.thumbStatus == ThumbStatus.STICK)
            {

                // 摇杆按下
                if (Input.GetMouseButton(1))
                {
                    // stickPress is 1 while the right button is held, and 0 only on the frame it
                    // is released, provided the left button is still down then.
                    mAnim_6DOF.SetFloat(strStickPress, fONE);
                }
                // 摇杆松开
                else if(Input.GetMouseButtonUp(1))
                {
                    mAnim_6DOF.SetFloat(strStickPress,fZERO);
                }


                //左
                this.ThumbArrowLeft(ref this.isLR,() =>{

                   this.ThumbArrowUp(ref this.isUD);
                   this.ThumbArrowDown(ref this.isUD);
                });
                // 右
                this.ThumbArrowRight(ref this.isLR,() =>{
                    this.ThumbArrowUp(ref this.isUD);
                    this.ThumbArrowDown(ref this.isUD);
                });
                // 上
                this.ThumbArrowUp(ref this.isUD,() =>{
                    this.ThumbArrowLeft(ref this.isLR);
                    this.ThumbArrowRight(ref this.isLR);
                });
                // 下
                this.ThumbArrowDown(ref this.isUD,() =>{
                    this.ThumbArrowLeft(ref this.isLR);
                    this.ThumbArrowRight(ref this.isLR);
                });
                // Returning skips the closing switch; stickTouch was written to 1 by that switch
                // on the claim frame and is left as it is.
                return;
            }
            else
            {
                // This claim does not test isThumb, so if H, B or A claimed the slot earlier in
                // this same frame, the stick replaces it.
                this.isThumb = true;
                this.thumbStatus = ThumbStatus.STICK;
            }
        }
        //放开摇杆
        else 
        {
            // 摇杆状态复位
            if (this.thumbStatus == ThumbStatus.STICK)
            {
                // Release zeroes stickTouch; stick press and direction parameters are only zeroed
                // by their own key or button release.
                this.thumbStatus = ThumbStatus.NONE;
                this.isThumb = false;
                mAnim_6DOF.SetFloat(strStickTouch, fZERO);//放开摇杆
            }
        }

        #endregion

        #region 强制复位
        // Reached only on frames without an early return. It writes the press parameter of the
        // Home, AX or BY owner, or stickTouch for the stick.
        switch (this.thumbStatus)
        {
            case ThumbStatus.AX:
                mAnim_6DOF.SetFloat(strAXPress, fONE);
                break;
            case ThumbStatus.BY:
                mAnim_6DOF.SetFloat(strBYPress, fONE);
                break;
            case ThumbStatus.HOME:
                mAnim_6DOF.SetFloat(strHomePress, fONE);
                break;
            case ThumbStatus.STICK:
                mAnim_6DOF.SetFloat(strStickTouch, fONE);
                break;
        }
        #endregion

    }

    /// <summary>
    /// 左 按键处理
    /// </summary>
    private void ThumbArrowLeft(ref bool isDir, System.Action Act = null)
    {
        // isDir is the flag of this handler's axis (isLR or isUD), while thumbDire is one field
        // shared by all four directions.
        const ThumbDirection dir = ThumbDirection.L;
        const KeyCode key = KeyCode.LeftArrow;
        string action = strStickLeft;

        if (Input.GetKey(key))
        {
            // 判断逻辑
            if (isDir && thumbDire == dir)
            {
                // Runs the other axis through the callback and returns; this only happens once
                // this direction already owns thumbDire.
                Act?.Invoke();
                return;
            }
            // 逻辑处理
            isDir = true;
            // Taking thumbDire overwrites whichever direction held it. When arrows on both axes
            // are held, ownership passes back and forth between the handlers, each rewriting its
            // parameter to 1.
            this.thumbDire = dir;
            mAnim_6DOF.SetFloat(action, fONE);
            
        }
        // On release, 0 is always written, but the axis flag and thumbDire are cleared only if
        // this direction still owns thumbDire.
        if (Input.GetKeyUp(key))
        {
            if (isDir)
            {
                if (thumbDire == dir)
                {
                    isDir = false;
                    this.thumbDire = ThumbDirection.Mid;
                }
            }
            mAnim_6DOF.SetFloat(action, fZERO);
        }
    }

    /// <summary>
    /// 右 按键处理
    /// </summary>
    private void ThumbArrowRight(ref bool isDir, System.Action Act = null)
    {
        // Mirror of ThumbArrowLeft for the right arrow and stickRight.
        const ThumbDirection dir = ThumbDirection.R;
        const KeyCode key = KeyCode.RightArrow;
        string action = strStickRight;

        if (Input.GetKey(key))
        {
            // 判断逻辑
            if (isDir && thumbDire == dir)
            {
                Act?.Invoke();
                return;
            }
            // 逻辑处理
            isDir = true;
            this.thumbDire = dir;
            mAnim_6DOF.SetFloat(action, fONE);
            
        }
        if (Input.GetKeyUp(key))
        {
            if (isDir)
            {
                if (thumbDire == dir)
                {
                    isDir = false;
                    this.thumbDire = ThumbDirection.Mid;
                }
            }
            mAnim_6DOF.SetFloat(action, fZERO);
        }
    }

    /// <summary>
    /// 上 按键处理
    /// </summary>
    private void ThumbArrowUp(ref bool isDir, System.Action Act = null)
    {
        // Mirror of ThumbArrowLeft for the up arrow and stickUp; its caller passes isUD.
        const ThumbDirection dir = ThumbDirection.U;
        const KeyCode key = KeyCode.UpArrow;
        string action = strStickUp;

        if (Input.GetKey(key))
        {
            // 判断逻辑
            if (isDir && thumbDire == dir)
            {
                Act?.Invoke();
                return;
            }
            // 逻辑处理
            isDir = true;
            this.thumbDire = dir;
            mAnim_6DOF.SetFloat(action, fONE);
            
        }
        if (Input.GetKeyUp(key))
        {
            if (isDir)
            {
                if (thumbDire == dir)
                {
                    isDir = false;
                    this.thumbDire = ThumbDirection.Mid;
                }
            }
            mAnim_6DOF.SetFloat(action, fZERO);
        }
    }

    /// <summary>
    /// 下 按键处理
    /// </summary>
    private void ThumbArrowDown(ref bool isDir, System.Action Act = null)
    {
        // Mirror of ThumbArrowLeft for the down arrow and stickDown; its caller passes isUD.
        const ThumbDirection dir = ThumbDirection.D;
        const KeyCode key = KeyCode.DownArrow;
        string action = strStickDown;

        if (Input.GetKey(key))
        {
            // 判断逻辑
            if (isDir && thumbDire == dir)
            {
                Act?.Invoke();
                return;
            }
            // 逻辑处理
            isDir = true;
            this.thumbDire = dir;
            mAnim_6DOF.SetFloat(action, fONE);
            
        }
        if (Input.GetKeyUp(key))
        {
            if (isDir)
            {
                if (thumbDire == dir)
                {
                    isDir = false;
                    this.thumbDire = ThumbDirection.Mid;
                }
            }
            mAnim_6DOF.SetFloat(action, fZERO);
        }
    }
}
