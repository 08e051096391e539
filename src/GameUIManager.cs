using System.Collections;
using UnityEngine;
public delegate void GameTurnChangeDelegate();
/// <summary>
/// The catch mode's gold, tutorial, quit panel and turn changes. Every shot costs its bulletLevel in gold.
/// </summary>
public class GameUIManager : MonoBehaviour {
    public static GameUIManager instance;
    public static GameTurnChangeDelegate gameTurnChangeDelegate;

    public Transform TeachMode;     //教学UI
    public Transform quitPanel;     //退出面板
    public int goldCount;           //金币数
    public bool isGameOver;

    Coroutine closeTeachMode;

    void Awake() {
        instance = this;
    }

    void OnEnable() {
        WeaponBase.shootDelegate += CostGold;
    }

    void OnDisable() {
        WeaponBase.shootDelegate -= CostGold;
    }

    void Start() {
        closeTeachMode = StartCoroutine(CloseTeachMode());
        //第一回合
        if (gameTurnChangeDelegate != null) gameTurnChangeDelegate();
    }

    //关闭教学
    IEnumerator CloseTeachMode() {
        yield return new WaitForSeconds(5);
        TeachMode.gameObject.SetActive(false);
    }

    public void StopCloseTeachMode() {
        StopCoroutine(closeTeachMode);
    }

    public void CostGold(int gold) {
        goldCount -= gold;
    }

    //打开武器面板 进入指针模式
    public void OnClickOpenWeapon() {
        UIManager.instance.ShowShop(true);
        Controller.instance.SetControllerVisible(true);
    }
}
