/*
 * Holds two Inspector-assigned view references: a login controller view and a region selection
 * view.
 */
using ShooterEngine.GameCore.Login.Views;
using UnityEngine;

namespace Infrastructures.MonoBehaviorStorages
{
    public class LoginMonoBehaviorStorage : MonoBehaviour
    {
        public LoginControllerView LoginControllerView;
        public SelectRegionView SelectRegionView;
    }
}
