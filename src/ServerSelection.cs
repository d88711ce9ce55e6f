using UnityEngine;

/// <summary>
/// One row of the server browser, filled by GenerateServerList; selected is set when the row is
/// clicked, and JoinSelectedServer reads it.
/// </summary>
public class ServerSelection : MonoBehaviour
{
    public GenerateServerList _generateServerList;

    public string servername;
    public string id;
    public string port;
    public string region;
    public string ping;
    public string players;
    public bool selected;
}
