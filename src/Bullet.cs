/*
 * Moves a projectile forward each frame until a trigger contact with a live Fish or a
 * ShanhuCollider-tagged collider stops it, hides children A and Body, shows B and C, and removes
 * it one second later. Damage is read from the current weapon in Start, and SetValue decides
 * whether a fish hit damages only that fish or every layer-8 collider within boomRange. Unless it
 * is stopped, it destroys itself after desTime seconds.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

    //子物体
    GameObject A;
    GameObject B;
    GameObject C;

    GameObject body;

    int damage=30;
    public float speed=20;

    [HideInInspector]
    public float boomRange=2;

    /// <summary>
    /// When false, fish contacts are ignored, but ShanhuCollider contacts still stop the bullet.
    /// </summary>
    public bool isHitFish=true;
    public float desTime=1.25f;

    Collider cc;

	[HideInInspector]
	public bool boom;

    public bool isMove=true;
    void Awake() {
        // Awake needs children named A, B, C and Body. Find returns null for a missing one, and
        // the .gameObject access then throws.
        A = transform.Find("A").gameObject;
        B = transform.Find("B").gameObject;
        C = transform.Find("C").gameObject;
        body = transform.Find("Body").gameObject;
        cc = GetComponent<Collider>();
    }
    // Use this for initialization
    void Start () {
        // Lifetime limit for a bullet that hits nothing. A hit schedules a second, one-second
        // Destroy while this one is still pending.
        Destroy(gameObject, desTime);
		damage = WeaponManager.instance.current.shotDamage;
    }
    void Update() {
        if (isMove)
        {
            transform.Translate(Vector3.forward * Time.deltaTime * speed);
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (isHitFish)
        {
            // Dead fish are passed through. The other collider must carry FishCtrl, or
            // GetComponent returns null and the isDead read throws.
            if (other.transform.CompareTag("Fish") && !other.transform.GetComponent<FishCtrl>().isDead)
            {
                //关闭碰撞体。。关闭运动
                cc.enabled = false;
                isMove = false;

                A.SetActive(false);
                body.SetActive(false);
                B.SetActive(true);
                C.SetActive(true);

                // Mask 1<<8 limits the search to layer 8. Every collider found must have FishCtrl
                // for the boom branch.
                Collider[] cs =Physics.OverlapSphere(transform.position, boomRange,1<<8);
                if (boom)
                {
                    for (int i = 0; i < cs.Length; i++)
                    {
                        // Each collider in the sphere takes the full damage, with no falloff by
                        // distance from the impact.
                        cs[i].transform.GetComponent<FishCtrl>().TakeDamage(damage);
                    }
                }
                else
                {
                    other.transform.GetComponent<FishCtrl>().TakeDamage(damage);
                }
                Destroy(gameObject, 1f);
            }
        }
        // This is checked separately from isHitFish, so a bullet that ignores fish is still
        // stopped here, but it deals no damage.
        if (other.transform.CompareTag("ShanhuCollider"))
            {
                //关闭碰撞体。。关闭运动
                cc.enabled = false;
                isMove = false;

                A.SetActive(false);
                body.SetActive(false);
                B.SetActive(true);
                C.SetActive(true);
                Destroy(gameObject, 1f);
            }
    }

    /// <summary>
    /// Call this before the bullet hits anything, because both values are read only inside
    /// OnTriggerEnter.
    /// </summary>
    public void SetValue(bool _boom, float _range) {
        boom = _boom;
        boomRange = _range;
    }
    
}
