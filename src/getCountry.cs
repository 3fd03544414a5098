/*
 * Decides at start-up whether to ask for ad consent. If the if preference is already 1, the next
 * scene loads at once. Otherwise Country fetches JSON from url, parses it into codeCountry and
 * checks countryCode. A code on the fixed list pauses time and shows the consent panel, whose
 * buttons continue; any other code stores noPersonalized as 0, sets if to 1 and moves on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
[System.Serializable]
public class codeCountry
{
    public string country;
    public string countryCode;
    public string region;
    public string regionName;
    public string city;
    public string zip;
    public double lat;
    public double lon;
    public string timezone;
    public string isp;
    public string org;
    public string @as;
    public string query;
    public string status;

}

public class getCountry : MonoBehaviour
{
    string code;
    public GameObject ui;
    public string url = "http://ip-api.com/json";
    
    // Start is called before the first frame update
    void Start()
    {
        if (PlayerPrefs.GetInt("if") == 1)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
        else
        {
            StartCoroutine(Country());
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator Country()
    {
        UnityWebRequest www = UnityWebRequest.Get(url);
        www.chunkedTransfer = false;
        yield return www.SendWebRequest();
       
        // On a network or HTTP error, noPersonalized is set to 1 but if stays unset, so the lookup
        // runs again on the next launch.
        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
            PlayerPrefs.SetInt("noPersonalized", 1);
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
        else
        {
            if (www.isDone)
            {
                code = JsonUtility.FromJson<codeCountry>(www.downloadHandler.text).countryCode;
                Debug.Log(code);
                if (code == "BE" || code == "GR" || code == "LT" || code == "PT" || code == "BG" || code == "ES" || code == "LU" || code == "RO" || code == "CZ" || code == "FR" || code == "HU" || code == "SI" || code == "DK" || code == "HR" || code == "MT" || code == "SK" || code == "DE" || code == "IT" || code == "NL" || code == "FI" || code == "EE" || code == "CY" || code == "AT" || code == "SE" || code == "IE" || code == "LV" || code == "PL" || code == "GB" || code == "CH" || code == "NO" || code == "IS" || code == "LI")
                {
                    Time.timeScale = 0;
                    ui.SetActive(true);
                }
                else
                {
                    PlayerPrefs.SetInt("noPersonalized", 0);                    
                    PlayerPrefs.SetInt("if", 1);
                    SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
                }
            }
          
        }
        www.Dispose();
    }
}
