/*
 * Shows smoothed frame time, frame rate and Photon ping in an on-screen label, but only after
 * SetState has switched it on.
 */
using UnityEngine;

namespace Unity
{
    public class FPSDisplay : MonoBehaviour 
    {
        bool WorkState;

        public void SetState(bool state)
        {
            WorkState = state;
        }

        float deltaTime = 0.0f;
    
        public void Update ()
        {
            if (!WorkState) return;
            // Exponential moving average: each frame moves the estimate 10% of the way toward the
            // latest frame time, which damps single-frame spikes.
            deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        }

        void OnGUI ()
        {
            if (!WorkState) return;

            float w = Screen.width * 0.26f;
            float h = Screen.height;
 
            GUIStyle style = new GUIStyle();
            // The label sits in the right-hand 26% of the screen, 19% down, with its height and
            // font size scaled to the screen height.
            Rect rect = new Rect(Screen.width - w, Screen.height * 0.19f, w, h * 0.05f);
            style.alignment = TextAnchor.UpperLeft;
            style.fontSize = (int) (h * 0.04f);
            style.fontStyle = FontStyle.Bold;
            style.normal.textColor = new Color(0.01f, 0.5f, 0.0f);

            float ms = deltaTime * 1000.0f;
            float fps = 1.0f / deltaTime;

            string text = string.Format("{0:0.0} ms ({1:0.} fps)\nping: {2}", ms, fps, PhotonNetwork.GetPing());

            GUI.Label(rect, text, style);
        }
    }
}
