/*
 * When the object starts, a coroutine sends one POST request with no body to url, then logs either
 * the downloaded text or the error.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;


public class DownloadData : MonoBehaviour
{
    public string url = "https://lobby.example:7778/GetServers";
    string testtext;

    void Start()
        {
            StartCoroutine(WaitForRequest());     
        }

    IEnumerator WaitForRequest()
    {
        using UnityWebRequest www = new UnityWebRequest(url, "POST");
        // The constructor with a method creates no handlers, so without this buffer
        // downloadHandler.text could not be read.
        www.downloadHandler = new DownloadHandlerBuffer();
        
        // Wait for download to complete
        yield return www.SendWebRequest();

        // A null error is taken as success.
        if(www.error == null)
        {
            // show results as text
            Debug.Log("Download Result!: " + www.downloadHandler.text);
        }

        else 
        {
            // print error
            Debug.Log("Download Error: " + www.error);
        }
    }
}
