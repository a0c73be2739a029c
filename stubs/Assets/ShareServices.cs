// Stand-ins for the social share and screen-recording services: they print what they were handed
// and keep it for a test to read. Nothing is sent or recorded.
using System.Collections.Generic;
using UnityEngine;

namespace ShareHelper
{
    public class ShareHelper : MonoBehaviour
    {
        public static ShareHelper instance => FindObjectOfType<ShareHelper>() ?? new GameObject("ShareHelper").AddComponent<ShareHelper>();
        public readonly List<string> shared = new List<string>();

        void Share(string platform, string file)
        {
            shared.Add(platform + " " + file);
            Debug.Log("[Share] " + platform + " " + file);
        }

        public void WeChat(string file) => Share("WeChat", file);
        public void SinaWeibo(string file) => Share("SinaWeibo", file);
        public void WeChatMoment(string file) => Share("WeChatMoment", file);
    }
}

namespace ShareRecHelper
{
    public class ShareRecHelper : MonoBehaviour
    {
        public static ShareRecHelper instance => FindObjectOfType<ShareRecHelper>() ?? new GameObject("ShareRecHelper").AddComponent<ShareRecHelper>();
        public bool recording;
        public int recordingFrom = -1;
        public int viewCenterShown;

        public void StartREC()
        {
            recording = true;
            recordingFrom = Time.frameCount;
            Debug.Log("[ShareRec] recording from frame " + recordingFrom);
        }

        /// <summary>Opening the video centre ends a recording.</summary>
        public void ShowViewCenter()
        {
            recording = false;
            viewCenterShown++;
            Debug.Log("[ShareRec] video centre shown");
        }
    }
}
