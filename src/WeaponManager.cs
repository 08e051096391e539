/*
 * Pairs right and left guns. Awake gathers the WeaponBase children of this object and of
 * leftweapon into one array, with right guns in slots 0 to 3 and left guns in slots 4 to 7. It
 * then hides all but the index pair and restores the saved choice from PlayerPrefs. ChangeWeapon
 * swaps the active pair and saves the choice, while Shot and LeftShot forward to the current pair.
 */
using UnityEngine;

//枪机管理
public class WeaponManager : MonoBehaviour {
    //武器实例
    public static WeaponManager instance;
    //当前枪机ID
    public int index;
    //当前枪机
    [HideInInspector]
    public WeaponBase current;
    //当前左枪机
    public WeaponBase currentleft;
    //左右枪机队列
    public WeaponBase[] weapons;
    //右枪机队列
    WeaponBase[] _weapons;
    //左枪机队列
    WeaponBase[] _leftweapons;
    
    //左枪
    public WeaponBase w1;
    //右枪
    public WeaponBase w2;
    
   
    //枪机特效
    public GameObject effect;
    

    //左枪
    public GameObject leftweapon;
    
    void Awake() {
        instance = this;
        //初始化获取右枪机所有子节点
        _weapons = GetComponentsInChildren<WeaponBase>();
        //初始化获取左枪机所有子节点
        _leftweapons = leftweapon.GetComponentsInChildren<WeaponBase>();
        //所有枪机
        weapons = new WeaponBase[8];
        //当前枪机
        current = _weapons[0];
        // Both lists must hold at least four guns for the fill loop below.
        currentleft = _leftweapons[0];

        //循环 加载右枪机和左枪机到同一个 数组中.
        for(int i = 0; i < weapons.Length; i++) {
            if (i < 4) {
                weapons[i] = _weapons[i];
            }
            else {
                weapons[i] = _leftweapons[i - 4];
            }
        }
        //除当前枪机外全部失活
        for(int i = 0; i < _weapons.Length; i++) {
            if(i != index) {
                _weapons[i].gameObject.SetActive(false);
                // The right list's length also bounds the left list here, so the left side needs
                // at least as many guns.
                _leftweapons[i].gameObject.SetActive(false);
            }
        }
        //若不存在"武器存储"这一项  或者枪机数类型大于枪机数
        if (!PlayerPrefs.HasKey("weapon") || PlayerPrefs.GetInt("weapon") >= weapons.Length / 2) {
            //创建"武器存储" 并赋值为-1
            PlayerPrefs.SetInt("weapon", -1);
            //换枪
            ChangeWeapon(index);
           
        }
        else {
            // A saved choice below the right-gun count is used as is; ChangeWeapon expects 0 to 3, or -1.
            index = PlayerPrefs.GetInt("weapon");
            Debug.Log("WeaponManager");
            ChangeWeapon(index);
        }
    }
    //右开火
    public void Shot(bool isShot) {
        current.Shot(isShot);
    }
    //左开火
    public void LeftShot(bool isShot)
    {
        currentleft.Shot(isShot);
    }
    //换枪
	public void ChangeWeapon (int value)
	{
        //如果传过来的值是-1
        if (value == -1)
        {
            //保证两个枪械都显示
            w1.gameObject.SetActive(true);
            w2.gameObject.SetActive(true);
        }
        else {
            // For a value from 0 to 3, such as 2, the right gun is weapons[2] and its left partner
            // is weapons[6]. The value is saved so the next Awake restores it.
            index = value;
            PlayerPrefs.SetInt("weapon", value);
            //将之前的枪机失活
            current.gameObject.SetActive(false);
            currentleft.gameObject.SetActive(false);
            current = weapons[value];
            currentleft =weapons[value+4];
            //将现在的枪机激活
            current.gameObject.SetActive(true);
            currentleft.gameObject.SetActive(true);
            //将切换之后的枪械停止发声
            AudioManager.instance.audio_Gun4.Stop();
            AudioManager.instance.audio_Gun2.Stop();
        }
        //播放换枪声音
        AudioManager.instance.audio_ChangeWeapon.Play();
	}
    //特效
	public void ShowEffect(bool isShow)
	{
		// effect is optional; without one, ShowEffect does nothing.
		if(effect != null)
		{
			effect.SetActive(isShow);
			
		}
		
	}
}
