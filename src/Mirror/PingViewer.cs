namespace Mirror
{
    [UnityEngine.DisallowMultipleComponent]
    [UnityEngine.AddComponentMenu("Network/NetworkPingDisplay")]
    [UnityEngine.HelpURL("https://mirror-networking.com/docs/Components/NetworkPingDisplay.html")]
    public class PingViewer : UnityEngine.MonoBehaviour
    {

        public UnityEngine.UI.Text pingViewer_Text;
        [UnityEngine.SerializeField] bool showPing = true;
        [UnityEngine.SerializeField] UnityEngine.Vector2 position = new UnityEngine.Vector2(200, 0);
        [UnityEngine.SerializeField] int fontSize = 24;
        [UnityEngine.SerializeField] UnityEngine.Color textColor = new UnityEngine.Color32(255, 255, 255, 80);
        UnityEngine.GUIStyle style;
        /// <summary>
        /// Needs a Text component on the same object.
        /// </summary>
        void Awake()
        {
            pingViewer_Text = this.GetComponent<UnityEngine.UI.Text>();
        }

        void Update()
        {
            // rtt is in seconds and the cast truncates. For example, 0.0456 s shows as "45ms
            // ping".
            if (showPing) pingViewer_Text.text = string.Format("{0}ms ping", (int)(NetworkTime.rtt * 1000));
        }
    }
}
