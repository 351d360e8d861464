/*
 * Shakes the view by enabling a Cinemachine virtual camera for 300 ms, then disabling it and
 * snapping the camera back to (0, 0, -10) with no rotation.
 */
using System.Threading.Tasks;
using Cinemachine;
using RD.Utility;
using UnityEngine;

public class CameraShakeController : Exposed<CameraShakeController>
{
    [SerializeField] private Transform _camera;
    [SerializeField] private CinemachineVirtualCamera _virtualCamera;

    public async void PlayShake()
    {
        _virtualCamera.enabled = true;

        await Task.Delay(300);

        _virtualCamera.enabled = false;

        _camera.SetPositionAndRotation(new Vector3(0f, 0f, -10f), Quaternion.Euler(0f, 0f, 0f));
    }
}
