/*
 * Runs a free-flying 3D camera as a PlayMaker state. OnEnter resets the tracked yaw and pitch,
 * seeds the target position and tilts the owner 45 degrees down. Each frame, Update accumulates
 * clamped angles and a target position from input and eases the transform toward both. Rotation
 * and movement respond only while the right mouse button is held. The 2D-mode signal is listened
 * to only while the state is active and fires To2DStateEvent.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using TellaDor.Services.AWSCamera;
using TrainingManager.Signals;
using UnityEngine;
using Zenject;

[ActionCategory("JALTALOR Camera")]
public partial class Fly3DCameraAction : FsmStateAction
{
    public FsmFloat ShiftAdd = 4f;
    public FsmFloat CamSens = 0.25f;
    public FsmFloat MinVerticalAngle = -80f;
    public FsmFloat MaxVerticalAngle = 80f;
    public FsmFloat MinHorizontalAngle = -180f;
    public FsmFloat MaxHorizontalAngle = 180f;
    public FsmFloat DampingHorizontal = 4f;
    public FsmFloat DampingVertical = 4f;
    public FsmFloat MoveSpeed = 50f;
    public FsmFloat MoveDamping = 5f;
    public FsmEvent To2DStateEvent;

    private Transform _cachedTransform;
    private float _mRotH = 0.0f;
    private float _mRotV = 0.0f;
    private Vector3 _mPos;
    private Camera2DModeSignal _camera2DModeSignal;
    private IInputService _inputService;

    public override void Awake()
    {
        _cachedTransform = Owner.transform;
    }
    
    [Inject]
    void Construct(IInputService inputService, Camera2DModeSignal camera2DModeSignal)
    {
        _inputService = inputService;
        _camera2DModeSignal = camera2DModeSignal;
    }

    public override void OnUpdate()
    {
        Update();
    }

    public override void OnEnter()
    {
        // Angles are tracked apart from the transform. The target position is seeded from the
        // current one so that entering the state does not jump.
        _mRotH = _mRotV = 0;
        _mPos = _cachedTransform.transform.position;
        _cachedTransform.transform.rotation = Quaternion.Euler(45, 0, 0);
        _camera2DModeSignal.Listen(HandleOnCameraOrthoModePressed);
    }

    public override void OnExit()
    {
        _camera2DModeSignal.Unlisten(HandleOnCameraOrthoModePressed);
    }

    private void HandleOnCameraOrthoModePressed()
    {
        Fsm.Event(To2DStateEvent);
    }

    #region Controller Logic
    void Update()
    {
        if (_inputService == null) return;

        // --------------------------------------------------
        // Handle rotation
        float inputVertical = 0;
        float inputHorizontal = 0;
        if (_inputService.GetButton(InputAction.RightMouse))
        {
            inputVertical = _inputService.GetAxis(InputAction.Vertical);
            inputHorizontal = _inputService.GetAxis(InputAction.Horizontal);
        }

        // Angles accumulate input times CamSens each frame before clamping; for example, a
        // horizontal axis value of 2 at CamSens 0.25 adds 0.5 degrees.
        _mRotH += inputHorizontal * CamSens.Value;
        _mRotV += inputVertical * CamSens.Value;
        _mRotH = BaseCameraBehaviourAction.ClampAngle(_mRotH, MinHorizontalAngle.Value, MaxHorizontalAngle.Value);
        _mRotV = BaseCameraBehaviourAction.ClampAngle(_mRotV, MinVerticalAngle.Value, MaxVerticalAngle.Value);

        // LerpAngle takes the shorter way around 360 degrees, easing the current angles toward the
        // targets by Damping * deltaTime while roll is kept unchanged.
        float h = Mathf.LerpAngle(_cachedTransform.localEulerAngles.y, _mRotH, DampingHorizontal.Value * Time.deltaTime);
        float v = Mathf.LerpAngle(_cachedTransform.localEulerAngles.x, _mRotV, DampingVertical.Value * Time.deltaTime);
        _cachedTransform.localRotation = Quaternion.Euler(v, h, _cachedTransform.localEulerAngles.z);

        // --------------------------------------------------
        // Handle position
        if (MoveSpeed.Value > 0f)
        {
            // The per-frame step is MoveSpeed * deltaTime, for example 50 * 0.02 = 1, or 4 with
            // Shift held at ShiftAdd 4.
            var distance = MoveSpeed.Value * Time.deltaTime;
            if (_inputService.GetButton(InputAction.Shift))
                distance *= ShiftAdd.Value;

            // move right & left
            if (_inputService.GetButton(InputAction.RightMouse))
                _mPos += _inputService.GetAxis(InputAction.Horizontal2) * _cachedTransform.right * distance;
            // move front & back
            var forward = new Vector3(_cachedTransform.forward.x, _cachedTransform.forward.y, _cachedTransform.forward.z);
            // Moving along the full forward vector lets pitch carry the camera up or down, unlike
            // the 2D action's flat panning.
            if (_inputService.GetButton(InputAction.RightMouse))
                _mPos += _inputService.GetAxis(InputAction.Vertical2) * forward.normalized * distance;
        }

        // Easing runs every frame even without input, so the camera keeps settling onto the target
        // position.
        _cachedTransform.localPosition = Vector3.Lerp(_cachedTransform.localPosition, _mPos, MoveDamping.Value * Time.deltaTime);
    }
    #endregion
}
