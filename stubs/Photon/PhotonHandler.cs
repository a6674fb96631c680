// Stand-in for PUN classic's hidden PhotonHandler (on the "PhotonMono" object, kept across scenes): each frame it
// delivers the answers of the stand-in's server; it reports the application's pauses for PhotonNetwork.BackgroundTimeout.
using UnityEngine;

internal class PhotonHandler : MonoBehaviour
{
    private void Update()
    {
        PhotonNetwork.DeliverAnswers();
    }

    private void OnApplicationPause(bool pause)
    {
        PhotonNetwork.ApplicationPause(pause);
    }
}
