/*
 * Fades this object's CanvasGroup in and out each time GameUIManager raises its turn-change
 * delegate. StartTextChange sets isSlowIn, and Update drives the fade-in until alpha reaches 1. A
 * coroutine then waits 3 seconds before setting isSlowOut, and Update fades alpha back to 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CanvasGroupControl : MonoBehaviour
{
    /// <summary>
    /// These hold the elapsed seconds of the current fade-in and fade-out. Lerp clamps 0.5 × time
    /// to 1, so alpha is 0.5 after 1 second and exactly 1 (or 0) from 2 seconds on, which lets the
    /// equality checks in Update succeed.
    /// </summary>
    private float time1;
    private float time2;

    private bool isSlowOut;
    private bool isSlowIn;

    private void OnEnable()
    {
        GameUIManager.gameTurnChangeDelegate += StartTextChange;
    }

    private void OnDisable()
    {
        GameUIManager.gameTurnChangeDelegate -= StartTextChange;
    }

    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        time1 = 0;
        time2 = 0;

        isSlowIn = false;
        isSlowOut = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (isSlowIn)
        {
            TextSlowIn();
            if (GetComponent<CanvasGroup>().alpha == 1)
            {
                StartCoroutine(DelaySecend());
                isSlowIn = false;
            }
        }

        if (isSlowOut)
        {
            TextSlowOut();
            if (GetComponent<CanvasGroup>().alpha == 0)
            {
                isSlowOut = false;
            }
        }
    }

    //渐入
    void TextSlowIn()
    {
        time1 = time1 + Time.deltaTime;
        GetComponent<CanvasGroup>().alpha = Mathf.Lerp(0, 1, 0.5f * time1);
        if (time1 > 2)
        {
            time1 = 0;
        }
    }

    //渐出
    void TextSlowOut()
    {
        time2 = time2 + Time.deltaTime;
        GetComponent<CanvasGroup>().alpha = Mathf.Lerp(1, 0, 0.5f * time2);
        if (time2 > 2)
        {
            time2 = 0;
        }
    }

    public void StartTextChange()
    {
        isSlowIn = true;
    }

    IEnumerator DelaySecend()
    {
        yield return new WaitForSeconds(3);
        isSlowOut = true;
    }
}
