/*
 * Base class for the guns. Awake caches the Animator, the "ShotPos" child with its LineRenderer,
 * and the "Laser" child when lastingDamage is set. Subclasses fire in Shot and clear isAllowShot,
 * and Update then waits cd seconds before allowing the next shot.
 */
using UnityEngine;
public delegate void ShootDelegate(int bulletID);
public class WeaponBase : MonoBehaviour {
    /// <summary>
    /// This is static, so every weapon shares one delegate; the subclasses invoke it with
    /// bulletLevel on each shot.
    /// </summary>
    public static ShootDelegate shootDelegate;
    //射击 准备完成
    public bool isShot { set; get; }
    public int sign;
    public float cd = 0.3f;
	//连续射击
	public bool lastingShot;
	//连续伤害
	public bool lastingDamage;
	public bool boom;
	public float boomRange = 3;
	public GameObject bullet;
	public int bulletLevel = 40;

	public bool isAllowShot = true;
	
	public int id;
	public string type;
	public int count;
    public int weaponType;
    public int shotType;
	public int shotRange;
	public int shotLength;
	public int shotDamage;
	[HideInInspector]
	public Transform shotPos;
    protected float cd_Shot;
    protected Animator ani;
    LineRenderer lr;
    protected GameObject laser;
    void Awake() {
        ani = GetComponent<Animator>();
        shotPos = transform.Find("ShotPos");
        lr = shotPos.GetComponent<LineRenderer>();
        if(lastingDamage)
        laser = shotPos.Find("Laser").gameObject;
    }
	void Update() {
        if (!isAllowShot) {
            cd_Shot += Time.deltaTime;
            if (cd_Shot >= cd) {
                cd_Shot = 0;
                isAllowShot = true;
                // Only fires again while lastingShot and the stored isShot are both true, so a
                // held continuous gun repeats every cd seconds. cd_Shot restarts at 0, dropping
                // any leftover time.
                Shot(lastingShot && isShot);
            }
        }
    }
	public void Line(bool isShow)
	{
        //激光线
        lr.enabled = isShow;
	}
	public virtual void Shot(bool isShot){
	}
}
