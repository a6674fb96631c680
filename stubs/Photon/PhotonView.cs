// Stand-in for PhotonView (Photon PUN classic): a networked object's owner, observed components and RPCs, which
// reach the [PunRPC] methods on this object's MonoBehaviours as their targets say (this is the only client).
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
    public int ownerId;
    public List<Component> ObservedComponents = new List<Component>();

    public PhotonPlayer owner => ownerId == PhotonNetwork.player.ID ? PhotonNetwork.player : null;

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (!PhotonNetwork.inRoom)
        {
            Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" gets executed locally only, if at all.");
            return;
        }

        if (target == PhotonTargets.Others)
        {
            return;
        }

        var info = new PhotonMessageInfo(PhotonNetwork.player, PhotonNetwork.time);
        var called = false;
        foreach (var behaviour in GetComponents<MonoBehaviour>())
        {
            var methods = behaviour.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                                   .Where(m => m.Name == methodName && m.IsDefined(typeof(PunRPC), true));
            foreach (var method in methods)
            {
                var count = method.GetParameters().Length;
                // Methods are picked by parameter count only, and neither the argument types nor a
                // last PhotonMessageInfo parameter is checked, unlike PUN, which checks both
                // before invoking.
                var arguments = count == parameters.Length + 1 ? parameters.Concat(new object[] { info }).ToArray() : parameters;
                if (count == arguments.Length)
                {
                    method.Invoke(behaviour, arguments);
                    called = true;
                }
            }
        }

        if (!called)
        {
            Debug.LogError("PhotonView on " + name + " has no method \"" + methodName + "\" marked with the [PunRPC](C#) property!");
        }
    }
}
