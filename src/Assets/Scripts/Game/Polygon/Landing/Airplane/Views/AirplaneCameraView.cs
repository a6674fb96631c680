/*
 * Unity component on the main camera that carries out the airplane camera commands, with one
 * listener registered per EAirplaneCameraLogicUnit key. It turns aim input into a yaw and clamped
 * pitch rotation, reparents the camera and sets its near clip plane. While late update is enabled,
 * it places the camera at a fixed distance from its parent's origin, opposite the direction it
 * faces. Destroying the component disposes the binder.
 */
using ShooterEngine.GameCore.Game.Survival.Landing.Airplane.Enums;
using Engine.LBV.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Survival.Landing.Airplane.Views
{
    public class AirplaneCameraView : MonoBehaviour, IView<EAirplaneCameraLogicUnit>
    {
        private const float MinYAngle = -80f;
        private const float MaxYAngle = 80;
        /// <summary>
        /// This is the orbit radius. LateUpdate uses its absolute value, so only the magnitude 40
        /// matters.
        /// </summary>
        private const float OffsetZ = -40;
        
        private IBinder<EAirplaneCameraLogicUnit> _binder;
        
        private Quaternion _rotationX;
        private Quaternion _rotationY;
        private float _angleY;
        private bool _activeLateUpdate;

        public void BinderInitialize(IBinder<EAirplaneCameraLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerVector2(EAirplaneCameraLogicUnit.SetAimDirection, SetAimDirection);
            _binder.AddListenerVector3(EAirplaneCameraLogicUnit.SetRotation, SetRotation);
            _binder.AddListenerObject(EAirplaneCameraLogicUnit.SetCameraParent, SetCameraParent);
            _binder.AddListenerObject(EAirplaneCameraLogicUnit.SetLateUpdateState, SetLateUpdateState);
            _binder.AddListenerObject(EAirplaneCameraLogicUnit.SetNearCamera, SetNearCamera);
        }

        private void Awake()
        {
            _rotationX = Quaternion.Euler(Vector3.zero);
        }

        private void SetAimDirection(Vector2 direction)
        {
            // Yaw accumulates without limit by multiplying in each horizontal delta. Pitch is
            // tracked separately as an angle clamped to ±80.
            _rotationX *= Quaternion.AngleAxis(direction.x, Vector3.up);
            
            _rotationY = Quaternion.AngleAxis(direction.y, -Vector3.right);
            _angleY += direction.y;
            _angleY = Mathf.Clamp(_angleY, MinYAngle, MaxYAngle);
            if (_angleY >= 360f || _angleY <= -360f)
            {
                _angleY = 0f;
            }
            // Rebuilds the pitch from the clamped angle with no roll. For example, if _angleY is
            // 70 and direction.y is 20, the sum 90 clamps to 80 and the x euler becomes -80.
            var eulerAngles = _rotationY.eulerAngles;
            eulerAngles.x = -_angleY;
            eulerAngles.z = 0;
            _rotationY.eulerAngles = eulerAngles;

            // Combines the accumulated yaw with the clamped pitch into the local rotation.
            transform.localRotation = _rotationX * _rotationY;
        }

        private void SetRotation(Vector3 rotation)
        {
            transform.eulerAngles = rotation;
        }
        
        private void SetCameraParent(object someObject)
        {
            var cameraParent = (Transform)someObject;
            Camera.main.transform.SetParent(cameraParent);
        }
        
        /// <summary>
        /// Turning the orbit off snaps the camera back onto its parent's origin.
        /// </summary>
        private void SetLateUpdateState(object someObject)
        {
            _activeLateUpdate = (bool)someObject;
            if (!_activeLateUpdate)
            {
                transform.localPosition = Vector3.zero;
            }
        }
        
        private void SetNearCamera(object someObject)
        {
            var nearCamera = (float)someObject;
            Camera.main.nearClipPlane = nearCamera;
        }

        private void LateUpdate()
        {
            if (_activeLateUpdate)
            {
                // Takes the current local pitch and yaw in radians. At pitch 0 and yaw 0 the
                // camera sits at (0, 0, -40). At yaw 90 it sits at (-40, 0, 0). Pitch reported in
                // the 0 to 360 range gives the same sine and cosine as the negative angle.
                var x = Mathf.Deg2Rad * transform.localEulerAngles.x;
                var y = Mathf.Deg2Rad * transform.localEulerAngles.y;

                var finalX = -Mathf.Abs(OffsetZ) * Mathf.Sin(y) * Mathf.Cos(x);
                var finalY = Mathf.Abs(OffsetZ) * Mathf.Sin(x);
                var finalZ = -Mathf.Abs(OffsetZ) * (Mathf.Cos(y) * Mathf.Cos(x));

                transform.localPosition = new Vector3(finalX, finalY, finalZ);
            }
        }
        
        public void OnDestroy()
        {
            // The null check covers a component destroyed before BinderInitialize ran.
            _binder?.Dispose();
        }
    }
}
