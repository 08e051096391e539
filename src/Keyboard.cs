/*
 * Drives an on-screen keyboard that builds a name in n and mirrors it into an InputField after
 * every key. Enter does not submit: it replaces the name with a randomly generated surname. Ok
 * saves the field's text under the userName preference and starts two coroutines that post it with
 * the device id to two endpoints. When both succeed, rank is shown and b is destroyed a second
 * later.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using Random = System.Random;
using System.Text.RegularExpressions;
using System.Text;

using System.Collections;



public class Keyboard : MonoBehaviour {
    /// <summary>
    /// Buffer of typed characters. input.text is overwritten from it on each key, so edits made
    /// directly in the field are lost on the next key press.
    /// </summary>
    string n = "";

    private bool isCaps = false;
    public InputField input;
    public Image icon;
    public Sprite s1;
    public Sprite s2;

    public GameObject b;
    public GameObject rank;

    /// <summary>
    /// Clear, Enter, Backspace and CapsLock are commands, and any other string is appended,
    /// upper-cased while caps is on. For example, pressing a, then CapsLock, then b gives "aB".
    /// </summary>
    public void ClickKeyBoard(string key) {
        if (key == "Clear") n = "";
        else if (key == "Enter") {
            n = GenerateSurname();
        }
        else if (key == "Backspace") { if (n.Length > 0) n = n.Substring(0, n.Length - 1); }
        else if (key == "CapsLock") {
            isCaps = !isCaps;
            // s2 marks caps on and s1 marks caps off.
            icon.sprite = isCaps ? s2 : s1;
        }
        else n += isCaps ? key.ToUpper() : key;
        input.text = n;
    }

    public string updateInfoUrl1 = "http://api.game.example/users/update_user";
    public string updateInfoUrl2 = "http://api.game.example/user2s/update_user";

    public void Ok() {
        PlayerPrefs.SetString("userName", input.text);
        // Reset so the two coroutines started below count from zero.
        count = 0;

        StartCoroutine(IeUpdateUserInfoOnAwake(1));
        StartCoroutine(IeUpdateUserInfoOnAwake(2));
    }

    /// <summary>
    /// Counts successful posts across both coroutines of one Ok. The rank panel opens only when it
    /// reaches 2, and then it resets. A failed post is only logged and does not count.
    /// </summary>
    int count = 0;

    IEnumerator IeUpdateUserInfoOnAwake(int index)
    {
        WWWForm form = new WWWForm();
        form.AddField("device_id", SystemInfo.deviceUniqueIdentifier);
        form.AddField("user_name", PlayerPrefs.GetString("userName"));
        // top_score is always sent as 0 from here.
        form.AddField("top_score", 0);
        WWW www;
        if (index == 1) www = new WWW(updateInfoUrl1, form);
        else www = new WWW(updateInfoUrl2, form);
        yield return www;

        if (www.error != null)
        {
            Debug.LogError(www.error);
        }
        else
        {
            count++;
            Debug.Log("UpdateInfoSucceed! :   WWW: " + www.text);
            if (count == 2) {
                count = 0;
                rank.SetActive(true);
                Destroy(b, 1);
            }
        }
        www.Dispose();
    }



    /// <summary>
    /// Builds a random name from weighted syllables, where duplicated entries in each list raise
    /// their odds. It picks 2 to 4 consonant-vowel pairs (2 with probability 6/10, 3 with 3/10, 4
    /// with 1/10), may stop early once the name is long, may add an ending, and capitalizes the
    /// first letter.
    /// </summary>
    static string GenerateSurname()
    {
        string surname = string.Empty;

        string[] entry;
        string[] vowels = "a,a,a,a,a,e,e,e,e,e,e,e,e,e,e,e,i,i,i,o,o,o,u,y,ee,ee,ea,ea,ey,eau,eigh,oa,oo,ou,ough,ay".Split(',');
        string[] consonants = "s,s,s,s,t,t,t,t,t,n,n,r,l,d,sm,sl,sh,sh,th,th,th".Split(',');
        string[] beginnings = "sh,sh,st,st,b,c,f,g,h,k,l,m,p,p,ph,wh".Split(',');
        string[] ends = "x,ss,ss,ch,ch,ck,ck,dd,kn,rt,gh,mm,nd,nd,nn,pp,ps,tt,ff,rr,rk,mp,ll".Split(',');
        string[] joins = "j,j,j,v,v,w,w,w,z,qu,qu".Split(',');

        // Seeding from a new Guid's hash gives each call its own seed instead of the default
        // clock-based one.
        Random seeder = new Random(Guid.NewGuid().GetHashCode());

        int[] counts = new int[] { 2, 2, 2, 2, 2, 2, 3, 3, 3, 4 };

        int n = counts[seeder.Next(counts.Length)];
        for (int i = 0; i < n; i++)
        {
            // Roll 0-999. Below 775 picks consonants. 775-874 picks ends, but only after the first
            // syllable; on the first syllable that range falls through to beginnings. Up to 984
            // picks beginnings, and 985-999 picks joins.
            int cs = seeder.Next(1000);

            if (cs < 775)
            {
                entry = consonants;
            }
            else if (cs < 875 && i > 0)
            {
                entry = ends;
            }
            else if (cs < 985)
            {
                entry = beginnings;
            }
            else
            {
                entry = joins;
            }
            surname += entry[seeder.Next(entry.Length)];

            surname += vowels[seeder.Next(vowels.Length)];

            // Past 4 letters there is an 80% chance to stop, past 6 a further 95% chance, and past
            // 7 letters it always stops. && binds tighter than ||.
            if (surname.Length > 4 && seeder.Next(1000) < 800
                || surname.Length > 6 && seeder.Next(1000) < 950
                || surname.Length > 7)
                break;
        }

        int endType = seeder.Next(1000);
        // Long names are pushed toward no ending: at 8 letters endType drops by 200, while a
        // 5-letter name gains 50. Below 400, no ending is added.
        if (surname.Length > 6) endType -= surname.Length * 25; else endType += surname.Length * 10;

        if (endType >= 400)
        {
            if (endType < 775)
            {
                surname += consonants[seeder.Next(consonants.Length)];
            }
            else if (endType < 825)
            {
                surname += beginnings[seeder.Next(beginnings.Length)];
            }
            else if (endType < 840)
            {
                surname += "ski";
            }
            else if (endType < 860)
            {
                surname += "son";
            }
            else
            {
                // A name ending in ay, e, ee, ea or oo after at least one other character, or one
                // shorter than 5 letters, becomes "Mc" plus the capitalized name and returns at
                // once. Otherwise "ez" is appended.
                if (Regex.IsMatch(surname, @"(.+)(ay|e|ee|ea|oo)$") || surname.Length < 5)
                {
                    surname = "Mc" + surname.Substring(0, 1).ToUpper() + surname.Substring(1);
                    return surname;
                }
                else
                {
                    surname += "ez";
                }
            }
        }

        // The name is never empty here because the loop always adds at least one syllable.
        surname = surname.Substring(0, 1).ToUpper() + surname.Substring(1);
        return surname;
    }
}
