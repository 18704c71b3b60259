/*
 * Drives a top-down camera as a PlayMaker state. Entering the state pitches the owner straight
 * down and seeds a target position. Each frame, Update moves that target from input and eases the
 * transform toward it. Pan speed scales with the average raycast distance around the mouse, so
 * panning covers more ground when the scene is far away. The slider signal sets the target height,
 * the movement signal can freeze input, and the 3D-mode signal fires To3DStateEvent.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using System.Collections.Generic;
using System.Linq;
using TrainingManager.Signals;
using UnityEngine;
using Zenject;

[ActionCategory("JALTALOR Camera")]
public partial class Fly2DCameraAction : FsmStateAction
{
    public FsmFloat ShiftAdd = 4f;
    public FsmFloat CamSens = 0.25f;
    public FsmFloat DampingHorizontal = 4f;
    public FsmFloat DampingVertical = 4f;
    public FsmFloat MoveSpeed = 50f;
    public FsmFloat MoveDamping = 5f;
    public FsmEvent To3DStateEvent;

    private Transform _cachedTransform;
    private IInputService _inputService;
    private IAWSCameraService cameraService;
    private Camera camera;
    private Camera3DModeSignal _camera3DModeSignal;
    private CameraSliderZoom _cameraSliderZoom;
    private CameraEnableMovement _cameraEnableMovement;

    private float _valueFromSlider = 0.5f;
    private bool _enableMovement = true;
    private TMRuntimeMenu runtimeMenu;
    private Vector3 _mPos;

    /// <summary>
    /// Pixel offset of the four diagonal rays from the mouse position in MouseMultiRayDistance.
    /// </summary>
    private FsmFloat distanceBetweenRays = 300;
    private float minCamSens;
    private float maxCamSens = 4;
    /// <summary>
    /// Divisor that turns average hit distance into sensitivity: an average of 575 units gives 575
    /// / 1150 = 0.5.
    /// </summary>
    private int distanceCamsensRatio = 1150;
    private int camSensKeyboardMultiplier = 5;

    public override void Awake()
    {
        _cachedTransform = Owner.transform;
    }

    [Inject]
    void Construct(IInputService inputService, IAWSCameraService cameraService, Camera3DModeSignal camera3DModeSignal, CameraSliderZoom cameraSliderZoom, CameraEnableMovement cameraEnableMovement, TMRuntimeMenu runtimeMenu)
    {
        _inputService = inputService;
        this.cameraService = cameraService;
        // The camera used for rays is only assigned in HandleOnCameraServiceReady, once the
        // service raises this event.
        cameraService.OnServiceReady += HandleOnCameraServiceReady;
        _camera3DModeSignal = camera3DModeSignal;
        _cameraSliderZoom = cameraSliderZoom;
        _cameraEnableMovement = cameraEnableMovement;
        this.runtimeMenu = runtimeMenu;
        runtimeMenu.CameraToDefault += HandleOnCameraToDefault;
    }

    void HandleOnCameraToDefault()
    {
        // Only the target changes here; Update then eases the transform back to the default
        // position over the following frames.
        _mPos = runtimeMenu.defaultCameraPosition;
    }

    private void HandleOnChangeCameraSpeed(float value)
    {
        CamSens = (FsmFloat)value;
    }

    public override void OnUpdate()
    {
        Update();
    }

    private void HandleOnCameraServiceReady(IService service)
    {
        camera = cameraService.MainCamera.GetComponent<Camera>();
    }

    public override void OnEnter()
    {

        // Seeding the target from the current position keeps the camera from jumping on entry.
        _mPos = _cachedTransform.transform.position;
        _cachedTransform.transform.rotation = Quaternion.Euler(90, 0, 0);

        // These listeners live only while this state is active; OnExit removes each one.
        _camera3DModeSignal.Listen(HandleOnCameraOrthoModePressed);
        _cameraSliderZoom.Listen(HandleOnCameraSliderZoom);
        _cameraEnableMovement.Listen(HandleOnCameraEnableMovement);
    }

    public override void OnExit()
    {
        _camera3DModeSignal.Unlisten(HandleOnCameraOrthoModePressed);
        _cameraSliderZoom.Unlisten(HandleOnCameraSliderZoom);
        _cameraEnableMovement.Unlisten(HandleOnCameraEnableMovement);
    }

    private void HandleOnCameraOrthoModePressed()
    {
        Fsm.Event(To3DStateEvent);
    }

    private void HandleOnCameraSliderZoom(float value)
    {
        _valueFromSlider = value;
    }

    private void HandleOnCameraEnableMovement(bool value)
    {
        _enableMovement = value;
    }

    void Update()
    {
        if (_inputService == null) return;

        if (MoveSpeed.Value > 0f)
        {
            var distance = MoveSpeed.Value * Time.deltaTime;
            if (_inputService.GetButton(InputAction.Shift))
                distance *= ShiftAdd.Value;

            float inputVertical = 0;
            float inputHorizontal = 0;

            if (_inputService.GetButton(InputAction.RightMouse) && _enableMovement)
            {
                // Mouse drag uses the raw distance ratio with horizontal inverted, so the view
                // follows the drag. The keyboard path below multiplies the ratio by 5, so 0.5
                // becomes 2.5. CamSens is overwritten here every frame, and with no ray hits it is
                // 0, so neither path moves.
                CamSens.Value = MouseMultiRayDistance() / distanceCamsensRatio;
                inputVertical = _inputService.GetAxis(InputAction.Vertical) * CamSens.Value;
                inputHorizontal = -_inputService.GetAxis(InputAction.Horizontal) * CamSens.Value;
            }
            else if (_enableMovement)
            {
                CamSens.Value = (MouseMultiRayDistance() / distanceCamsensRatio) * camSensKeyboardMultiplier;
                inputVertical = _inputService.GetAxis(InputAction.Vertical2) * CamSens.Value;
                inputHorizontal = _inputService.GetAxis(InputAction.Horizontal2) * CamSens.Value;
            }

            // While the rotation set in OnEnter holds, the right vector points along world X.
            _mPos += inputHorizontal * _cachedTransform.right * distance;

            // Height eases toward the slider value with t = distance. At MoveSpeed 50 and 0.02 s,
            // t is 1, and because Mathf.Lerp clamps t, Y snaps straight to the slider value.
            _mPos = new Vector3(_mPos.x, Mathf.Lerp(_mPos.y, _valueFromSlider, distance), _mPos.z);


            // With the downward pitch from OnEnter, up points along world +Z, so vertical input
            // pans across the map instead of changing height.
            var up = new Vector3(_cachedTransform.up.x, _cachedTransform.up.y, _cachedTransform.up.z);
            _mPos += inputVertical * up.normalized * distance;
        }
        // This runs even when MoveSpeed is zero, so the camera still settles onto the target. With
        // MoveDamping 5 at 0.02 s, it covers 10% of the remaining gap each frame.
        _cachedTransform.localPosition = Vector3.Lerp(_cachedTransform.localPosition, _mPos, MoveDamping.Value * Time.deltaTime);
    }

    /// <summary>
    /// Casts the mouse ray plus four rays offset diagonally by distanceBetweenRays pixels, then
    /// averages only the rays that hit; returns 0 when none hit.
    /// </summary>
    private float MouseMultiRayDistance()
    {
        List<Vector3> screenPoints = new List<Vector3>();
        screenPoints.Add(Input.mousePosition);
        screenPoints.Add(Input.mousePosition + new Vector3(-distanceBetweenRays.Value, distanceBetweenRays.Value, 0));
        screenPoints.Add(Input.mousePosition + new Vector3(distanceBetweenRays.Value, distanceBetweenRays.Value, 0));
        screenPoints.Add(Input.mousePosition + new Vector3(-distanceBetweenRays.Value, -distanceBetweenRays.Value, 0));
        screenPoints.Add(Input.mousePosition + new Vector3(distanceBetweenRays.Value, -distanceBetweenRays.Value, 0));

        List<float> distances = new List<float>();
        foreach (Vector3 point in screenPoints)
        {
            if (ShootRay(point, out RaycastHit hitResult))
                distances.Add(hitResult.distance);
        }
        if (distances.Count > 0)
            return distances.Average();
        return 0;
    }

    private bool ShootRay(Vector3 screenPoint, out RaycastHit hitResult)
    {
        Ray ray = camera.ScreenPointToRay(screenPoint);
        // A mask of -1 includes every layer; trigger colliders are ignored.
        int layerMask = -1;
        QueryTriggerInteraction triggerInteraction = QueryTriggerInteraction.Ignore;

        if (Physics.Raycast(ray, out hitResult, Mathf.Infinity, layerMask, triggerInteraction))
            return true;

        return false;
    }

    private bool ShootRay(Vector3 screenPoint)
    {
        return ShootRay(screenPoint, out RaycastHit hitResult);
    }

    private RaycastHit GetRaycastHit(Vector3 screenPoint)
    {
        ShootRay(screenPoint, out RaycastHit hitResult);
        return hitResult;
    }

    private float InterpolateCameraSpeed(float distance)
    {
        return MathUtils.Scale(distance, 0, camera.farClipPlane, minCamSens, maxCamSens);
    }
}
