/*
 * Runs a one-time promotional video through a binder. Prepare sends the close and download button
 * textures and the clip path to the view, and the view reports back through OnPrepared, OnShowed
 * and OnClose. BinderInitialize must run before Initialize, because Initialize may call Prepare,
 * which uses the binder. The shown count lives in SharedData and is saved at each showing. Once it
 * reaches LimitShowCustomVideo, the video is no longer prepared or reported as ready.
 */
using System;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.ShowVideo.Enums;
using Engine.PluginWrappers.ShowVideo.Interfaces;
using ShooterEngine.GameCore.Shared;
using UnityEngine;

namespace Engine.PluginWrappers.ShowVideo.Controllers
{
    
    public class ShowVideoController : IShowVideo
    {
        /// <summary>
        /// With a limit of 1, the video is available only while CountShowCustomVideo is 0.
        /// </summary>
        private const int LimitShowCustomVideo = 1;
        private const string AppStoreURL = "market://details?id=";
        private const string ClipName =  "/Videos/PixelGun3D.mp4";
        private const string PackageName =  "com.pixel.gun3d&referrer=utm_source%3Dpgmobile";
        
        /// <summary>
        /// True only after the view has reported a successful preparation and while the shown count
        /// is still below the limit.
        /// </summary>
        public bool IsReady => _preparated && IsAvailable;
        private bool IsAvailable => _sharedData.CountShowCustomVideo < LimitShowCustomVideo;
        
        /// <summary>
        /// Path of the clip inside the streaming assets folder, which the view uses as its source.
        /// </summary>
        private readonly string _urlClip = Application.streamingAssetsPath + ClipName;
        private readonly IVideoTextureDataProvider _spritesDataProvider;
        
        private bool _preparated;
        private Action<bool> _onComplited;
        
        private IBinder<EShowVideoLogicUnit> _binder;
        private SharedData _sharedData;
        
        public ShowVideoController(IVideoTextureDataProvider spritesDataProvider)
        {
            _spritesDataProvider = spritesDataProvider;
        }

        public void BinderInitialize(IBinder<EShowVideoLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EShowVideoLogicUnit.OnPrepared, OnPrepared);
            _binder.AddListenerObject(EShowVideoLogicUnit.OnShowed, OnShowed);
            _binder.AddListenerObject(EShowVideoLogicUnit.OnClose, OnClose);
        }
        public void Initialize(SharedData sharedData)
        {
            _sharedData = sharedData;
            // Preparation is skipped once the video has been shown enough times, so no textures
            // are loaded.
            if(sharedData.CountShowCustomVideo < LimitShowCustomVideo) 
                Prepare();
        }

        public void Prepare()
        {
            _binder.InvokeEvent(
                EShowVideoLogicUnit.SetTextureButtonClose, 
                _spritesDataProvider.GetSprite(
                    EVideoTextureType.ButtonClose
                    )
                );
            _binder.InvokeEvent(
                EShowVideoLogicUnit.SetTextureButtonDownload,
                _spritesDataProvider.GetSprite(
                    EVideoTextureType.ButtonDownload
                    )
                );
            _binder.InvokeEvent(
                EShowVideoLogicUnit.PrepareVideo, 
                _urlClip
                );
        }

        public void Show(Action<bool> onComplited)
        {
            _onComplited = onComplited;
            // The callback is kept until OnClose. A second Show before closing replaces it.
            _binder.InvokeEvent(EShowVideoLogicUnit.ShowVideo, null);
        }
        
        private void OnPrepared(object someObject)
        {
            // Unboxes the view's payload; anything other than a boxed bool throws here.
            var complited = (bool) someObject;
            _preparated = complited;
        }

        private void OnShowed(object someObject)
        {
            // Counting and saving happen when the view reports the showing, so the showing counts
            // toward the limit whether or not OnClose follows.
            _sharedData.CountShowCustomVideo++;
            _sharedData.Save();
        }

        private void OnClose(object someObject)
        {
            var complited = (bool) someObject;
            // True opens the store page built from the two constants before the callback runs;
            // false only passes the result on.
            if (complited)
            {
                Application.OpenURL(AppStoreURL + PackageName);
            }
            _onComplited?.Invoke(complited);
        }

        public void Dispose()
        {            
            _onComplited = null;
        }
    }
}
