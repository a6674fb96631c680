/*
 * Adds a ShowVideoView component to the given object and binds the video logic to it, so each
 * Build call adds a new view.
 */
using Engine.LBV.Controllers;
using Engine.PluginWrappers.ShowVideo.Enums;
using Engine.PluginWrappers.ShowVideo.Interfaces;
using UnityEngine;

namespace Engine.PluginWrappers.ShowVideo.Controllers
{
    public class ShowVideoBuilder : IShowVideoBuilder
    {
        public void Build(IShowVideo logic, GameObject gameObject)
        {
            var view = gameObject.AddComponent<ShowVideoView>();
            logic.Bind(view);
        }
    }
}
