// Stand-in for the headset SDK (namespace HVRCORE): two controllers that the host drives, and the feature
// points that the headset's plane tracking sees now, which the host sets.
using UnityEngine;

namespace HVRCORE
{
    public enum ButtonType { Trigger, LeftTouchButton, Back, DT_TRACKPAD, DT_TRIGGER, DT_OPENVR_GRIP, DT_MENU, DT_OPENVR_AX_TOUCH, DT_OPENVR_BY_TOUCH }

    public enum ControllerIndex { LEFT_CONTROLLER, RIGHT_CONTROLLER }

    public interface IController
    {
        bool IsAvailable();
        void GetThumbstickPos(ref Vector2 pos);
        bool IsButtonTouching(ButtonType button);
        bool IsButtonPressed(ButtonType button);
        bool IsButtonDown(ButtonType button);
    }

    public static class HVRController
    {
        public static IController m_LeftController = new HostController();
        public static IController m_RightController = new HostController();
    }

    /// <summary>
    /// A controller driven by the host. IsButtonDown holds only in the frame that follows the press.
    /// </summary>
    public class HostController : IController
    {
        readonly InputState<ButtonType> pressed = new InputState<ButtonType>();
        readonly InputState<ButtonType> touched = new InputState<ButtonType>();
        Vector2 stick = new Vector2(0.5f, 0.5f);
        bool available = true;

        public void Press(ButtonType button, bool down) { pressed.Set(button, down); }
        public void Touch(ButtonType button, bool on) { touched.Set(button, on); }
        public void SetStick(float x, float y) { stick = new Vector2(x, y); }
        public void SetAvailable(bool value) { available = value; }

        public bool IsAvailable() { return available; }
        public void GetThumbstickPos(ref Vector2 pos) { pos = stick; }
        public bool IsButtonTouching(ButtonType button) { return touched.Held(button); }
        public bool IsButtonPressed(ButtonType button) { return pressed.Held(button); }
        public bool IsButtonDown(ButtonType button) { return pressed.Down(button); }
    }

    /// <summary>
    /// The feature points the headset's plane tracking sees now.
    /// </summary>
    public static class HVRPlaneTracking
    {
        public static Vector3[] featurePoints = new Vector3[0];
    }
}
