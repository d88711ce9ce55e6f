/*
 * For the local player only, keeps an exactly sized array of every other spawned networked object
 * that also has a Transponder. The list is rebuilt at Start and whenever the number of spawned
 * identities changes. Matches are counted first to size the array, and then the same filter fills
 * it in a second pass.
 */
using UnityEngine;
using Mirror;
public class Transponder : NetworkBehaviour
{

    public GameObject[] allTargetableObjects = new GameObject[0];
    [HideInInspector]
    public Hub _hub;

  public  int targetableObjectsCount;

    /// <summary>
    /// This starts at 0, so the first Update rebuilds the list if anything is spawned. A spawn and
    /// a despawn in the same frame leave the count equal and are not noticed.
    /// </summary>
    int last_SpawnedCount = new int();
    // Start is called before the first frame update
    void Start()
    {
        GetTargetableObjects();
    }

    // Update is called once per frame
    void Update()
    {

        if (last_SpawnedCount != NetworkIdentity.spawned.Count)
        {
            GetTargetableObjects();

            last_SpawnedCount = NetworkIdentity.spawned.Count;
        }
    }


    void GetTargetableObjects()
    {
        // Non-local copies keep whatever array they already had.
        if (!isLocalPlayer)
        {
            return;
        }
        targetableObjectsCount = 0;
        foreach (var obj in NetworkIdentity.spawned)
        {
            // Excluding this object's own netId keeps the player out of its own target list.
            if (obj.Key != netId && obj.Value.gameObject.GetComponent<Transponder>())
            {

                targetableObjectsCount++;
            }
        }

        allTargetableObjects = new GameObject[targetableObjectsCount];

        int index = 0;
        foreach (var obj in NetworkIdentity.spawned)
        {
            if (obj.Key != netId && obj.Value.gameObject.GetComponent<Transponder>())
            {
                allTargetableObjects[index++] = obj.Value.gameObject;

            }
        }
    }
}
