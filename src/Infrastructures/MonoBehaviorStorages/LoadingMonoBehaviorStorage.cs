/*
 * Exposes one Inspector-assigned progress bar controller view reference to other code.
 */
using Engine.Entities.SceneLoadProgressBar.Views;
using UnityEngine;

namespace Infrastructures.MonoBehaviorStorages
{
    public class LoadingMonoBehaviorStorage : MonoBehaviour
    {
        public SceneLoadProgressBarControllerView ProgressBarControllerView;
    }
}
