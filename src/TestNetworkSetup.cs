using UnityEngine;
using Mirror;

public class TestNetworkSetup : MonoBehaviour
{
    public NetworkManager netManager;

    public bool isDedicated;
    public bool isHost;
    public GameObject matchPrefab;
    // Start is called before the first frame update
    void Start()
    {
        // Dedicated takes priority over host. With neither flag set, this instance starts as a
        // client.
        if (isDedicated)
        {

            netManager.StartServer();
        }
        else if (isHost)
        {

            netManager.StartHost();
        }
        else
        {

            netManager.StartClient();
        }

        // The server spawns the match, which the players find as "Match(Clone)".
        if (NetworkServer.active) NetworkServer.Spawn(Instantiate(matchPrefab));
      
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
