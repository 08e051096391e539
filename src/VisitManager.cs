/*
 * Whenever VisitLaser reports a clicked fish, places the info panel 11 units along the tagged
 * camera's forward direction at a fixed height of 3. Its rotation is built from the y and w parts
 * of the camera's look rotation. Start must have found the HvrCamera-tagged object before the
 * first click.
 */
using HvrSample;
using UnityEngine;
using UnityEngine.UI;

public class VisitManager : MonoBehaviour {

    public GameObject visitPos;
    public GameObject fishInfoPanel;
    private Transform _visitPos;
    private Transform _fishInfoPanel;

    private Transform camera;

    private void OnEnable()
    {
        VisitLaser.clickFishDelegate += SetVisitPos;
    }

    private void OnDisable()
    {
        VisitLaser.clickFishDelegate -= SetVisitPos;
    }

    void Start() {
        _fishInfoPanel = fishInfoPanel.transform;

        camera = GameObject.FindWithTag("HvrCamera").transform;

    }

    //设置观鱼位置
    private void SetVisitPos(GameObject obj)
    {
        Vector3 newPos = camera.position + camera.forward * 11;
        Quaternion newRot = Quaternion.LookRotation(camera.forward);
        _fishInfoPanel.transform.position = new Vector3(newPos.x,3,newPos.z);
        _fishInfoPanel.transform.rotation = new Quaternion(0, newRot.y, 0, newRot.w);

    }

}
