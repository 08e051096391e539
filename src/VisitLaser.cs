using HVRCORE;
using UnityEngine;

namespace HvrSample {
    public delegate void ClickFishDelegate(GameObject fish);
    /// <summary>
    /// Points along this object's forward; a trigger press on either controller clicks the first layer 8
    /// collider within distance.
    /// </summary>
    public class VisitLaser : MonoBehaviour {
        public static ClickFishDelegate clickFishDelegate;
        public float distance = 50;

        void Update() {
            if (HVRController.m_RightController.IsButtonDown(ButtonType.Trigger) || HVRController.m_LeftController.IsButtonDown(ButtonType.Trigger)) {
                RaycastHit hit;
                if (Physics.Raycast(transform.position, transform.forward, out hit, distance, 1 << 8) && clickFishDelegate != null) {
                    clickFishDelegate(hit.collider.gameObject);
                }
            }
        }
    }
}
