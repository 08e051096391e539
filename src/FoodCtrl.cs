using UnityEngine;
using HVRCORE;
using HvrSample;

/// <summary>
/// 删除时机：时间到或碰到鱼
/// </summary>
public class FoodCtrl : MonoBehaviour
{

    void Start()
    {
        // Removed after 10 seconds at most, or sooner on touching a Fish-tagged collider.
        Destroy(gameObject, 10);
    }

    // Update is called once per frame
    void Update() {
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Fish") {
            Destroy(gameObject);
        }
    }

    private void OnDisable() {

    }
}
