/*
 * When the object starts, uploads a fixed UTF-8 test string to url with an HTTP PUT and logs
 * whether it succeeded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class UploadData : MonoBehaviour
{
  
    byte[] myData = System.Text.Encoding.UTF8.GetBytes("This is some test data");
    public string url = "https://lobby.example:7778/";

    void Start()
    {
         StartCoroutine(Upload());
    }


    IEnumerator Upload()
    {
        using UnityWebRequest www = UnityWebRequest.Put(url, myData);

        // Wait for upload to complete
        yield return www.SendWebRequest();
        
        if (www.isNetworkError || www.isHttpError) 
        {
            Debug.Log("Upload Data: " + www.error);
        }
        else 
        {
            Debug.Log("Upload complete!");
        }
    }
}
