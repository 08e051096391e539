/*
 * Holds the scene's panels behind a static instance and shows or hides them. isUIShow follows the
 * last shop, main or account call, while ShowNext and ShowDun leave it unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {

    [SerializeField]
    public GameObject account;

    [SerializeField]
    public GameObject next;

    [SerializeField]
    public GameObject dun;

    [SerializeField]
    public GameObject shop;

    [SerializeField]
    public GameObject main;

    public static UIManager instance;

    public bool isUIShow = false;

    void Awake()
    {
        instance = this;
    }

    public void ShowNext(int index)
    {
        next.SetActive(true);
        // Writes index into the first Text found under next, including inactive children of an
        // active object.
        next.GetComponentInChildren<Text>().text = index + "";

    }

    public void ShowDun()
    {
        dun.SetActive(true);
    }

    public void ShowShop(bool isShow)
    {
        isUIShow = isShow;
        shop.SetActive(isShow);
    }

    public void ShowMain(bool isShow)
    {
        isUIShow = isShow;
        main.SetActive(isShow);
    }

    public void ShowAccount(bool isWin)
    {
        isUIShow = true;
        account.SetActive(true);
    }
}
