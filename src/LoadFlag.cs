/*
 * Once on Start, posts the application identifier and device identifier as a form to the endpoint
 * in Url_1 and reads the code field of the JSON reply. A code of -1 quits the application, 0 only
 * logs, and other codes are ignored; a network or HTTP error is logged without quitting. The first
 * instance is kept in Instance, and its object survives scene loads.
 */
using LitJson;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class LoadFlag : MonoBehaviour
{
    public static LoadFlag Instance = null;
    public int Code_net {
        get;
        private set;
    }
    public static string Url_1 = "https://api.validate.game-vendor.example/games/auth";
    private WWWForm form;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        DontDestroyOnLoad(gameObject);
    }

    public void Start() {

        form = new WWWForm();
        form.AddField("game_id", Application.identifier);
        form.AddField("device_id", SystemInfo.deviceUniqueIdentifier);

        StartCoroutine(PostUrl_1());
    }

    IEnumerator PostUrl_1() {
        UnityWebRequest www = UnityWebRequest.Post(Url_1, form);
        yield return www.SendWebRequest();

        if (www.isNetworkError || www.isHttpError)
        {
            Debug.LogError(www.error);
            yield return (www.error);
        }
        else
        {
            JsonData json = JsonMapper.ToObject(www.downloadHandler.text);
            int code = json["code"].ValueAsInt();
            if (code == 0)
            {
                Debug.Log("yes");
            }
            else if (code == -1)
            {
                Application.Quit();
            }
        }
    }
}
