/*
 * Builds a server list UI from a prefab and reports which entries are selected. RefereshServerList
 * destroys the list's rows other than Panel_Titles. It then instantiates serverTestCount copies of
 * the server prefab under serverList, fills each ServerSelection with placeholder values and a
 * back-reference, and stores them in serverSelection. JoinSelectedServer walks that array and logs
 * every selected entry's name, so it needs a prior refresh to fill the array.
 */
using UnityEngine;


[System.Serializable]

public class GenerateServerList : MonoBehaviour
{
    public ServerSelection[] serverSelection;

    public int serverTestCount;
    public GameObject serverList;
    public GameObject server;


    public void RefereshServerList()
    {
        Debug.Log("refresh ServerList");

        if (serverList.transform.childCount > 0)
        {
            for (int i = 0; i < serverList.transform.childCount; i++)
            {
                if (serverList.transform.GetChild(i).name != "Panel_Titles")
                {
                    // Destroy takes effect at the end of the frame, so childCount and the indices
                    // do not shift during this loop.
                    Destroy(serverList.transform.GetChild(i).gameObject);
                }
            }
        }
        // The array is replaced rather than resized; a count of zero leaves it empty.
        serverSelection = new ServerSelection[serverTestCount];

        for (int i = 0; i < serverSelection.Length ; i++)
        {
            GameObject obj = Instantiate(server, serverList.transform);
            obj.transform.localScale = new Vector3(1, 1, 1);
            serverSelection[i] = obj.GetComponent<ServerSelection>();
            // The back-reference lets each row reach this list.
            obj.GetComponent<ServerSelection>()._generateServerList = this;
            obj.GetComponent<ServerSelection>().servername = "placeholder";
            obj.GetComponent<ServerSelection>().id = "xx";
            obj.GetComponent<ServerSelection>().port = "x.x.x.x";
            obj.GetComponent<ServerSelection>().region = "niergendwo";
            obj.GetComponent<ServerSelection>().ping = "0 ms";
            obj.GetComponent<ServerSelection>().players = "0";
            
        }

        
    }
    public void JoinSelectedServer()
    {
        Debug.Log("JoinSelectedServer " + serverSelection.Length);

        for (int i = 0; i < serverSelection.Length; i++)
        {
            if (serverSelection[i].selected == true)
            {
                Debug.Log("join server: " + serverSelection[i].GetComponent<ServerSelection>().servername);
            }
        }

    }
}
