/*
 * Fills and opens a weapon detail panel from a ShopValue. Show uses the UI_E resource folder when
 * the language preference is E and UI otherwise. It loads icon textures by id and by the
 * weaponType, shotType, shotRange and shotLength codes, wraps each in a new sprite, and scales
 * three bars from the stats. Hide only deactivates the panel, and UIShop reaches both through the
 * static instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWeapon_D : MonoBehaviour {

    public Image shotType;     //射击类型
    public Image shotRange;    //射击范围
    public Image shotLength;  //射击活动长度

    //图片
    public Image icon;
    public Image icon_s;



    //射速
    [HideInInspector]
    public Text shotSpeed;
    //射击力
    [HideInInspector]
    public Text shotDamage;

    public Image r1;            //射击长度
    public Image r2;            //射击范围
    public Image r3;            //射击力


    public static UIWeapon_D instance;
    void Awake()
    {
        instance = this;
    }

    string language = "";
	public void Show(ShopValue value)
    {
        if (PlayerPrefs.GetString("language") == "E") language = "UI_E";
        else language = "UI";
        // The main icon always comes from UI/Icon whatever the language. Resources.Load returns
        // null when no asset exists at the path, and the width read below would then throw.
        Texture2D icon_t = Resources.Load("UI/Icon/w" + value.id) as Texture2D;
        // A new sprite is created on every Show. The Rect covers the whole texture, and the pivot
        // is the bottom-left corner.
        icon.sprite = Sprite.Create(icon_t, new Rect(0,0,icon_t.width,icon_t.height), Vector2.zero);
        Texture2D icon_s_t = Resources.Load(language + "/Icon/wt" + value.weaponType) as Texture2D;
        icon_s.sprite = Sprite.Create(icon_s_t, new Rect(0, 0, icon_s_t.width, icon_s_t.height),Vector2.zero);
        icon_s.sprite.name = "wt" + value.weaponType;
        
        Texture2D shotType_t = Resources.Load(language+"/Icon/t"+value.shotType) as Texture2D;
        shotType.sprite = Sprite.Create(shotType_t, new Rect(0,0,shotType_t.width,shotType_t.height), Vector2.zero);
        shotType.sprite.name = "wt"+value.shotType;

        Texture2D shotRange_t = Resources.Load(language+"/Icon/r" + value.shotRange) as Texture2D;
        shotRange.sprite = Sprite.Create(shotRange_t, new Rect(0, 0, shotRange_t.width, shotRange_t.height), Vector2.zero);
        shotRange.sprite.name = "wt" + value.shotRange;

        Texture2D shotLength_t = Resources.Load(language + "/Icon/l" + value.shotLength) as Texture2D;
        shotLength.sprite = Sprite.Create(shotLength_t, new Rect(0, 0, shotLength_t.width, shotLength_t.height), Vector2.zero);
        shotLength.sprite.name = "wt" + value.shotLength;

        // 1.0f forces float division, since integer division would give 0 for any value under 3.
        // Bars treat 3 as full length and range and 300 as full damage, so shotLength 2 gives
        // 0.667 and shotDamage 150 gives 0.5.
        r1.rectTransform.localScale = new Vector3(value.shotLength*1.0f/3,1,1);
        r2.rectTransform.localScale = new Vector3(value.shotRange * 1.0f / 3, 1, 1);
        r3.rectTransform.localScale = new Vector3(value.shotDamage*1.0f /300,1,1);


        shotSpeed.text = value.shotCD + "";
        shotDamage.text = value.shotDamage + "";
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

}
