/*
 * Fades this UI element out: delay seconds after each enable, it lowers the CanvasRenderer alpha
 * over half a second and then deactivates the object. A separate isBullet flag counts down two
 * seconds and then clears itself.
 */
using UnityEngine;

//单一UI逐渐消失组件
public class UIShow : MonoBehaviour {

    [Range(0.0f,5.0f)]
    public float delay=1.5f;
    public Vector3 offset=Vector3.zero;

    CanvasRenderer canvas;
    bool isAlpha=false;

    float cd=0.5f;

    public bool isBullet=false;
    public float height=1.0f;
    public bool isFixed=false;

    float bulletCD = 2.0f;
    void Awake()
    {
        canvas = GetComponent<CanvasRenderer>();
    }
    void OnEnable()
    {
        // A delay of 0 never starts the fade, so the element stays visible.
        if(delay!=0)Invoke("Step",delay);
    }
    void Step()
    {
        isAlpha = true;
    }
	// Update is called once per frame
	void Update () {
        if (isAlpha)
        {
            cd -= Time.deltaTime;
            // The alpha starts at 0.5 when fading begins (for example 0.25 halfway through), not
            // from full opacity. cd is reset below so the next enable fades the same way.
            canvas.SetAlpha(cd / 1.0f);
            if (cd <= 0)
            {
                cd = 0.5f;
                isAlpha = false;
                gameObject.SetActive(false);
            }
        }
        if (isBullet)
        {
            bulletCD -= Time.deltaTime;
            if (bulletCD <= 0)
            {
                isBullet = false;
            }
        }
	}
}
