/*
 * Renders one shop slot from a ShopValue: its icon, its type text, and either a grayed icon with a
 * gold price when locked or the Hs/Hw markers when unlocked. The equipped slot is found by
 * comparing index plus UIShop's page times six with the saved weapon preference. It gets sprite s2
 * and Hw, while other unlocked slots get s1 and Hs. UIShop supplies values through Set_Value, and
 * OnEnable redraws the markers from the stored value.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponItem : MonoBehaviour {

    public int index;      //可点击物体在items中的第几个 右偏移

    Image icon;
    GameObject gold;
    Text goldTxt;

    GameObject hs;
    GameObject hw;


    Text typeTxt;
    ShopValue value;
    Image image;

    public Sprite s1;
    public Sprite s2;
    
    void Awake()
    {
        // Awake needs children Icon, Gold, Hs, Hw and ID_Type plus an Image on this object, and
        // Gold must contain a Text.
        icon=transform.Find("Icon").GetComponent<Image>();
        gold=transform.Find("Gold").gameObject;

        hs=transform.Find("Hs").gameObject;
        hw=transform.Find("Hw").gameObject;

        image = transform.GetComponent<Image>();

        goldTxt = gold.GetComponentInChildren<Text>();

        typeTxt=transform.Find("ID_Type").GetComponent<Text>();
    }

    void OnEnable()
    {
        // This also runs when Set_Value reactivates the slot, after value is stored. Locked or
        // empty slots are left as they were.
        if (value!=null && value.isLock == 1) {
            // GetInt returns 0 when weapon is unset, so slot 0 on page 0 counts as equipped by
            // default.
            if (index + UIShop.instance.page * 6 == PlayerPrefs.GetInt("weapon"))
            {
                image.sprite = s2;
                hs.SetActive(false);
                hw.SetActive(true);

            }
            else
            {
                image.sprite = s1;
                hs.SetActive(true);
                hw.SetActive(false);
            }
        }
    }

    public void Set_Value(ShopValue sv) {
        value = sv;
        if (sv == null)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            Texture2D icon_t=Resources.Load("UI/Icon/w" + sv.id) as Texture2D;
            // A missing texture leaves the previous sprite in place instead of failing.
            if (icon_t != null)
            {
                icon.sprite = Sprite.Create(icon_t, new Rect(0, 0,
                    icon_t.width, icon_t.height), Vector2.zero);
            }
            typeTxt.text = sv.type;

            if (sv.isLock == 0)
            {
                //未解锁
                image.sprite = s1;
                // The gray tint marks a locked weapon. The unlocked branch restores white, which
                // matters because slots are reused across pages.
                icon.color = Color.gray;


                hs.SetActive(false);
                hw.SetActive(false);
                gold.SetActive(true);
                goldTxt.text = sv.count + "";
            }
            else
            {
                //已解锁
                if (index + UIShop.instance.page * 6 == PlayerPrefs.GetInt("weapon"))
                {
                    image.sprite = s2;
                    hs.SetActive(false);
                    hw.SetActive(true);

                }
                else
                {
                    hs.SetActive(true);
                    hw.SetActive(false);
                    image.sprite = s1;
                }
                icon.color = Color.white;
                gold.SetActive(false);
            }
        }
    }

    public ShopValue ItemValue() {
        return value;
    }
}
