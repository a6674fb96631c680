/*
 * Unity view for video playback. The binder pushes button textures, a URL to prepare and a show
 * command, and the view answers with OnPrepared, OnShowed and OnClose events. Buttons are created
 * when their textures arrive, and the VideoPlayer is added on prepare. ShowVideo uses both, so the
 * texture units and PrepareVideo must arrive first. Clicking either button stops playback, hides
 * both buttons and reports whether download was clicked.
 */
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.ShowVideo.Enums;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Engine.PluginWrappers.ShowVideo
{
    public class ShowVideoView : MonoBehaviour, IView<EShowVideoLogicUnit>
    {
        private IBinder<EShowVideoLogicUnit> _binder;
        private VideoPlayer _videoPlayer;
        private GameObject _buttonClose;
        private GameObject _buttonDownload;

        public void BinderInitialize(IBinder<EShowVideoLogicUnit> binder)
        {
            _binder = binder;
            // The close button passes false to Close and the download button passes true. That
            // value becomes the OnClose payload.
            _binder.AddListenerObject(EShowVideoLogicUnit.SetTextureButtonClose, texture => _buttonClose = CreateButton("ButtonClose", (Texture) texture, false));
            _binder.AddListenerObject(EShowVideoLogicUnit.SetTextureButtonDownload, texture => _buttonDownload = CreateButton("ButtonDownload", (Texture) texture, true));
            _binder.AddListenerObject(EShowVideoLogicUnit.PrepareVideo, PrepareVideo);
            _binder.AddListenerObject(EShowVideoLogicUnit.ShowVideo, ShowVideo);
        }

        private GameObject CreateButton(string buttonName, Texture texture, bool clickDownload)
        {
            var button = new GameObject(buttonName);
            button.transform.SetParent(transform, false);
            button.AddComponent<RawImage>().texture = texture;
            button.AddComponent<Button>().onClick.AddListener(() => Close(clickDownload));
            // Buttons start hidden until ShowVideo activates them.
            button.SetActive(false);
            return button;
        }

        private void PrepareVideo(object someObject)
        {
            _videoPlayer = gameObject.AddComponent<VideoPlayer>();
            _videoPlayer.playOnAwake = false;
            _videoPlayer.url = (string) someObject;
            // Success and error both raise OnPrepared, with true or false respectively.
            _videoPlayer.prepareCompleted += source => _binder.InvokeEvent(EShowVideoLogicUnit.OnPrepared, true);
            _videoPlayer.errorReceived += (source, message) => _binder.InvokeEvent(EShowVideoLogicUnit.OnPrepared, false);
            _videoPlayer.Prepare();
        }

        private void ShowVideo(object someObject)
        {
            _videoPlayer.Play();
            _buttonClose.SetActive(true);
            _buttonDownload.SetActive(true);
            _binder.InvokeEvent(EShowVideoLogicUnit.OnShowed);
        }

        private void Close(bool clickDownload)
        {
            _videoPlayer.Stop();
            _buttonClose.SetActive(false);
            _buttonDownload.SetActive(false);
            _binder.InvokeEvent(EShowVideoLogicUnit.OnClose, clickDownload);
        }

        public void OnDestroy()
        {
            // The binder stays null if BinderInitialize never ran, hence the null-conditional
            // call.
            _binder?.Dispose();
        }
    }
}
