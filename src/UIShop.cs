/*
 * Builds the shop list from the first half of WeaponManager's weapons and restores each unlock
 * flag from PlayerPrefs keys W0, W1 and so on. The list is shown six entries per page through the
 * child WeaponItem slots. The paging buttons change page and move the PageCount marker. Clicks
 * equip an unlocked weapon, buy a locked one when gold suffices, or show its details in
 * UIWeapon_D, and every slot index coming from the UI is offset by page * 6.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShop : MonoBehaviour {

    ShopValue[] sv;
    WeaponItem[] items;
    //幻灯片跳转

    public int page = 0;
    public int maxPage;

    public Text gold;


    public static UIShop instance;

    void Awake()
    {
        instance = this;
    }
	void Start () {
        WeaponBase[] weapons = WeaponManager.instance.weapons;
        // Only the right-hand guns are offered; ChangeWeapon equips each with its left-hand pair.
        sv = new ShopValue[weapons.Length / 2];
        // Forces weapon 0 to count as unlocked before the flags are read.
        PlayerPrefs.SetInt("W0", 1);
        for (int i = 0; i < sv.Length; i++)
        {
            sv[i] = new ShopValue();
            Debug.Log("i" + i);
            sv[i].id = weapons[i].id;
            sv[i].type = weapons[i].type;
            sv[i].count = weapons[i].count;

            sv[i].weaponType=weapons[i].weaponType;
            sv[i].shotType=weapons[i].shotType;
            sv[i].shotCD = weapons[i].cd;
            sv[i].shotRange = weapons[i].shotRange;
            sv[i].shotLength = weapons[i].shotLength;
            sv[i].shotDamage = weapons[i].shotDamage;


            // A weapon without a saved flag is written as locked, so later runs find the key.
            if (PlayerPrefs.HasKey("W" + i))
            {
                sv[i].isLock = PlayerPrefs.GetInt("W" + i);
            }
            else
            {
                PlayerPrefs.SetInt("W" + i, 0);
                sv[i].isLock = 0;
            }
        }
        items = GetComponentsInChildren<WeaponItem>();
        // Ceiling division: 13 weapons give 2 + 1 = 3 pages, and 12 give 2.
        maxPage = sv.Length / 6 + (sv.Length % 6 == 0 ? 0 : 1);
        Set_Value();
    }
    void Update() {
        // Refreshed every frame from GameUIManager rather than only on purchase.
        gold.text = GameUIManager.instance.goldCount + "";
    }

    public void OnLeft()
    {
        if (page > 0) page--;
        Set_Value();
        PageCount.instance.SetPageCount(page);
    }

    public void OnRight()
    {
        if (page < maxPage - 1) page++;
        Set_Value();
        PageCount.instance.SetPageCount(page);
    }

    void Set_Value() {
        for (int i = 0; i < items.Length; i++)
        {
            // Slots past the end of the list get null, and WeaponItem hides them. For example, 8
            // weapons on page 1 fill slots 0 and 1 only.
            if (i + page * 6 < sv.Length)
            {
                items[i].Set_Value(sv[i + page * 6]);
            }
            else
            {
                items[i].Set_Value(null);
                Debug.Log("i:"+i);                    
            }
        }
    }

    public void OnClick(int index) {
        // Locked weapons are ignored, but Set_Value runs either way to redraw which slot is
        // equipped.
        if (sv[index + page * 6].isLock == 1)
        {
            WeaponManager.instance.ChangeWeapon(index + page * 6);
        }
        Set_Value();
    }

    public void OnBuyClick(int index) {
        // The price is the entry's count. On success the unlock is saved before the gold is spent,
        // and the weapon is not equipped.
        if (GameUIManager.instance.goldCount >= sv[index + page * 6].count) {
            PlayerPrefs.SetInt("W" + ( index + page * 6), 1);
            sv[index + page * 6].isLock = 1;

            GameUIManager.instance.CostGold(sv[index + page * 6].count);
            Set_Value();
        }
    }

    public void ShowWeapon_D(int index)
    {
        // -1 is the hide signal from the UI.
        if (index == -1)
        {
            UIWeapon_D.instance.Hide();
            return;
        }
        UIWeapon_D.instance.Show(sv[index+page*6]);
    }
	
}
