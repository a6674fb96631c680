// Stand-in for PUN classic's hidden PhotonHandler (on the "PhotonMono" object, kept across scenes): each frame it
// delivers the answers of the stand-in's server.
using UnityEngine;

internal class PhotonHandler : MonoBehaviour
{
    private void Update()
    {
        PhotonNetwork.DeliverAnswers();
    }
}
