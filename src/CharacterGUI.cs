using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds no state, and its Start and Update do nothing.
/// </summary>
public class CharacterGUI : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
