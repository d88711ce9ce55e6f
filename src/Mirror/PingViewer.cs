/*
 * Writes the network round-trip time, in whole milliseconds, into the UI Text on the same
 * GameObject every frame while showPing is set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Mirror
{
    [DisallowMultipleComponent]
    [AddComponentMenu("Network/NetworkPingDisplay")]
    [HelpURL("https://mirror-networking.com/docs/Components/NetworkPingDisplay.html")]
    public class PingViewer : MonoBehaviour
    {

        public Text pingViewer_Text;
        [SerializeField] bool showPing = true;
        [SerializeField] Vector2 position = new Vector2(200, 0);
        [SerializeField] int fontSize = 24;
        [SerializeField] Color textColor = new Color32(255, 255, 255, 80);
        GUIStyle style;
        void Awake()
        {
            // This replaces any Text assigned in the Inspector, so a Text component must sit on
            // this same GameObject.
            pingViewer_Text = GetComponent<Text>();
        }

        void Update()
        {
            // NetworkTime.rtt is in seconds; multiplying by 1000 and casting to int truncates, so
            // 0.0427 s shows as "42ms ping".
            if (showPing) pingViewer_Text.text = string.Format("{0}ms ping", (int)(NetworkTime.rtt * 1000));
        }
    }
}
