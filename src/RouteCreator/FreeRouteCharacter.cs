/*
 * Wraps one object placed on a free route and drives how it looks each frame: position, wheel spin
 * and steering, pedestrian or bicycle animator, ball roll, and vehicle light shader values. The
 * constructor strips a trailing "(Clone)" from the object name and matches it against the
 * settings' character options to find the asset type. charConstructSettings then caches the parts
 * each type needs, such as animators, wheel transforms and radii, mesh extents and a re-pivoted
 * root. After that the caller sets speed and calls move with a floor position, and move dispatches
 * on type to the wheel, animation or ball update. Those updates read the shared speed and carry
 * lastYRot between frames, while the light methods write into one MaterialPropertyBlock that only
 * road vehicles create.
 */
using static FreeRoutesInstaller;
using TellaDor;
using TellaDor.Graphics;
using TellaDor.SimulatorModes;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace RouteCreator
{
    public partial class FreeRouteCharacter : IAttributesExposable
    {
        /// <summary>
        /// Divisor that turns linear speed into wheel spin; SetWheelRadius sets it to the common or
        /// mean half-height of the wheel meshes.
        /// </summary>
        float _wheelRadius = 0;
        /// <summary>
        /// Half-height of the ball mesh bounds, set by setBallRadius and used by updateBallRot to
        /// turn speed into roll.
        /// </summary>
        float _ballRadius = 0;
        /// <summary>
        /// Holds four nulls until SetWheelRadius replaces it with the pivots listed in
        /// WheelsPivotDescriptor; updateWheelsMovement spins child 0 of each entry.
        /// </summary>
        Transform[] vehicleWheelTransforms = new Transform[4];

        /// <summary>
        /// Yaw in degrees from the previous wheel update; the change from it to the current yaw
        /// sets how far the steering wheels turn, so it is reset after every update.
        /// </summary>
        public float lastYRot = 0;
        /// <summary>
        /// Z offset that SetVehiclePivot adds to the root when it moves the origin toward the back
        /// axle.
        /// </summary>
        public float PivotZTranslation
        {
            get;
            private set;
        }

        Animator _charAnimator;
        float _distanceTraveled;
        Transform _characterTransf;

        /// <summary>
        /// Maps an option key to a prefab name and asset type; the name is matched against the
        /// object name and the key is parsed as a vehicle id.
        /// </summary>
        Dictionary<string,Tuple<string,AssetType>> _charOptions;
         
        /// <summary>
        /// First child of DipLightPivot, switched off at setup and toggled by setLights.
        /// </summary>
        GameObject lightsGO;
        FreeRoutesInstaller.FreeRouteSettings _settings;

        Vector3 _characterSpeed;
        Vector3 _characterAccel;
        Vector3 _meshExtents;
        bool _isVehicle;
        bool _isBicycle;
        /// <summary>
        /// Created only in the road vehicle branch of setup, so setLights and the brake methods do
        /// nothing to the renderer for other types.
        /// </summary>
        private MaterialPropertyBlock _block;
        private JALTALORTrafficVehicleGraphicsDescriptor _graphicsDescriptor;
        private const string brakesShaderProperty = "_Brakes";
        private const string posDipsShaderProperty = "_PositionDips";

        /// <summary>
        /// Wheels that both spin and steer; which group this is depends on isThreeWheelsForkLift.
        /// </summary>
        private Transform[] logSimVehicleDirectionWheels;
        private float logSimDirWheelRadius;
        /// <summary>
        /// Wheels that only spin around their local X axis.
        /// </summary>
        private Transform[] logSimVehicleForwardOnlyWheels;
        private float logSimForwardOnlyWheelRadius;
        /// <summary>
        /// Empty parents inserted above each steering wheel, so yaw is set on the helper while spin
        /// builds up on the wheel itself.
        /// </summary>
        private GameObject[] yawRotHelpers;
        /// <summary>
        /// Cleared when logsim wheel setup throws, which makes move skip wheel updates for that
        /// object.
        /// </summary>
        private bool isWheelTransformGetOK = true;
        /// <summary>
        /// True when at most one front wheel mesh is visible; this picks the steering group, the
        /// yaw sign and the pivot offset.
        /// </summary>
        private bool isThreeWheelsForkLift;

        public Transform transform { get { return _characterTransf; } set { _characterTransf = value; } }
        public GameObject gameObject { get { return this.transform.gameObject; } }
        public Vector3 eulerAngles { get { return _characterTransf.eulerAngles; } set { this._characterTransf.eulerAngles = value; } }
        public Vector3 speed { get { return this._characterSpeed; } set { this._characterSpeed = value; } }
        public Vector3 accel { get { return this._characterAccel; } set { this._characterAccel = value; } }
        public AssetType type { get; }
        public bool isPedestrian { get { return this.type == AssetType.pedrestrian; } }
        public bool isVehicle { get { return this._isVehicle; } }
        public bool isBall { get { return this.type == AssetType.ball; } }
        public bool isBicycle { get { return this._isBicycle; } }
        public bool isLogsimVehicle { get { return this.type == AssetType.logsimVehicle; } }


        public Animator animator { get { return _charAnimator; } set { _charAnimator = value; } }
        public bool lights { get { return this.lightsGO.activeSelf; } set { this.setLights(value); } }
        public float distanceTraveled { get { return this._distanceTraveled; } set { this._distanceTraveled = value; } }
        public JALTALORTrafficVehicleGraphicsDescriptor graphicsDescriptor { get { return _graphicsDescriptor; } }
        public Vector3 meshExtents { get => _meshExtents; set => _meshExtents = value; }
        public int accelSign { get => _accelSign; set => _accelSign = value; }

        private int _accelSign = 1;

        public TransformSync transformSync { get; private set; }

        /// <summary>
        /// Constructor used for objects already in the scene; the order matters because
        /// charConstructSettings reads type, the vehicle flags and _settings.
        /// </summary>
        public FreeRouteCharacter(Transform characterTransform, FreeRouteSettings settings)
        {
            this._characterSpeed = Vector3.zero;
            this._characterAccel = Vector3.zero;

            this.transform = characterTransform;
            this._charOptions = settings.characterOptions;
            if (ObjectUtil.IsNull(this.type))
            {
                Debug.LogError("character type not found");
            }

            string _n = this.transform.gameObject.name;
            // Instantiated objects get "(Clone)" appended, so "Car(Clone)" becomes "Car" to match
            // the prefab names in the options.
            string correctedRuntimeEntityName = _n.Substring(_n.Length - 7, 7) == "(Clone)"
                                               ? _n.Substring(0, _n.Length - 7)
                                               : _n;

            // The type comes from the first option whose prefab name equals the corrected object
            // name.
            this.type = _charOptions
                        .FirstOrDefault(character => character.Value.Item1 == correctedRuntimeEntityName)
                        .Value.Item2;

            _settings = settings;
            // Bicycles are vehicle assets told apart only by their parsed id, so the wheel logic
            // runs for other vehicles and the animator logic runs for bicycles.
            if (this.type == AssetType.vehicle)
            {
                this._isVehicle = this.type == AssetType.vehicle && vehicleCharacterId() != VehicleFactory.TrafficVehicleInfo.Id.Bicycle;
                this._isBicycle = this.type == AssetType.vehicle && vehicleCharacterId() == VehicleFactory.TrafficVehicleInfo.Id.Bicycle;
            }
            this.charConstructSettings();
            this.transformSync = this.gameObject.GetComponent<TransformSync>();
            if (ObjectUtil.IsNull(transformSync)) { Debug.LogError("Null transform sync"); }
        }

        /// <summary>
        /// Parameterless constructor for Zenject injection; it sets only speed and acceleration, so
        /// transform, type and settings keep their defaults.
        /// </summary>
        [Inject]
        public FreeRouteCharacter()
        {
            this._characterSpeed = Vector3.zero;
            this._characterAccel = Vector3.zero;
        }

        /// <summary>
        /// Caches per-type parts; the checks are independent ifs, and at most one of them matches
        /// for a given type.
        /// </summary>
        void charConstructSettings()
        {
            if (this.isPedestrian)
            {
                // Looks on the root first and falls back to the children; root motion is turned
                // off only when the root has the animator.
                this.animator = this.transform.GetComponent<Animator>();
                if (ObjectUtil.IsNull(this.animator))
                {
                    // animator needs prefab construct and cached
                    this.animator = this.transform.GetComponentInChildren<Animator>();
                    if (ObjectUtil.IsNull(animator))
                    {
                        Debug.LogError("Pedestrian with no animator");
                    }
                }
                else
                {
                    if (!this.animator.enabled)
                    {
                        this.animator.enabled = true;
                    }
                    animator.applyRootMotion = false;
                }

                // construct wheel chair because it doesn't have graphics descriptor
                if (this.gameObject.name == _settings.wheelChair.name)
                {
                    foreach (MaterialDescriptor matDesc in this.gameObject.GetComponentsInChildren<MaterialDescriptor>())
                    {
                        CreatorTemplates.Instantiate(matDesc.gameObject, Mode.Simulation);
                    }
                }

                // Pedestrians use fixed extents instead of mesh bounds.
                this.meshExtents = new Vector3(0.15f, 0.75f, 0.15f);
            }
            if (this.isVehicle)
            {
                // Wheel radius and starting yaw must exist before the first move, or the first
                // steering difference would be measured from zero.
                this.SetWheelRadius();
                this.lastYRot = this.eulerAngles.y;

                // If the descriptor or its light pivot is missing, the error is logged and
                // lightsGO stays null; setLights uses the null-conditional call on it.
                try
                {
                    this._graphicsDescriptor = this.transform.GetComponent<JALTALORTrafficVehicleGraphicsDescriptor>();
                    this.lightsGO = _graphicsDescriptor.DipLightPivot.GetChild(0).gameObject;
                    this.lightsGO.SetActive(false);
                }
                catch (Exception ex)
                {
                    Debug.LogError($"Error with the JALTALORTrafficVehicleGraphicsDescriptor DipLightPivot: \n {ex}");
                }

                this._block = new MaterialPropertyBlock();

                Renderer rend = graphicsDescriptor.ChasisRenderer;
                if (ObjectUtil.IsNull(rend))
                {
                    Debug.LogError("Vehicle mesh filter cannot be null");
                }

                // Extents are the world-space half sizes of the chassis renderer bounds.
                this.meshExtents = rend.bounds.extents;
                // Runs after SetWheelRadius; it detaches and reattaches children but leaves the
                // cached wheel transforms in place.
                this.SetVehiclePivot();
            }
            if (this.isBall)
            {
                this.setBallRadius();
                // construct because ball is does not have graphics descriptor 
                foreach (MaterialDescriptor matDesc in this.gameObject.GetComponentsInChildren<MaterialDescriptor>())
                {
                    CreatorTemplates.Instantiate(matDesc.gameObject, Mode.Simulation);
                }

                this.meshExtents = new Vector3(0.106f, 0.106f, 0.106f);
            }
            if (this.isBicycle)
            {
                // animator needs to be fetched on demand cause its not our prefab
                this.animator = this.transform.GetComponentInChildren<Animator>();
                if (ObjectUtil.IsNull(this.animator))
                {
                    Debug.LogError("No animator found in bicicle");
                }
                else
                {
                    // Starts the bicycle in its stopped state until move sets a speed.
                    animator.SetBool("StopWalking", true);
                }
                this.meshExtents = new Vector3(0.15f, 0.75f, 0.75f);
            }
            if (this.isLogsimVehicle)
            {
                try
                {
                    // Must run before SetVehiclePivot, which reads isThreeWheelsForkLift to choose
                    // the offset.
                    this.SetForkLiftWheelsRadius();
                    this.SetVehiclePivot();
                }
                catch (Exception ex)
                {
                    this.isWheelTransformGetOK = false;
                    Debug.LogError($"error trying to get the logsim vehicle's wheel transforms for the wheel tunrn animation: \n {ex}");
                }
            }
        }

        /// <summary>
        /// Freezes the animator without changing the position: pedestrians get Speed 0 and bicycles
        /// the StopWalking flag.
        /// </summary>
        public void stopAnimation()
        {
            if (isPedestrian)
            {
                this.animator.SetFloat("Speed", 0);
            }
            if (isBicycle)
            {
                this.animator.SetBool("StopWalking", true);
            }
        }

        /// <summary>
        /// Called per step with the route position; isBackwards reverses the wheel spin and the
        /// steering sign, and isRoutePlaying controls the pedestrian Speed parameter.
        /// </summary>
        public void move(Vector3 floorPosition, bool isBackwards, bool isRoutePlaying)
        {
            // just move the character to all spots, bc sometimes object clipped in the floor
            this.transform.position = new Vector3(floorPosition.x, floorPosition.y, floorPosition.z);

            switch (this.type)
            {
                case AssetType.vehicle:
                    if (!this.isBicycle)
                    { updateWheelsMovement(isBackwards); }
                    else
                    { this.animator.speed = _characterSpeed.magnitude / 3.958407f ; }
                    break;
                case AssetType.pedrestrian:
                    this.updatePedestrianAnimation(isRoutePlaying);
                    break;
                case AssetType.ball:
                    updateBallRot();
                    break;
                case AssetType.logsimVehicle:
                    // Skipped when logsim wheel setup failed, so a half-built wheel rig is never
                    // rotated.
                    if (this.isWheelTransformGetOK)
                    updateWheelsMovement(isBackwards);
                    break;
            }
        }

        /// <summary>
        /// Finds the option key for this object's name and converts it to a vehicle id; the key
        /// must be the name of an Id enum member for Enum.Parse to succeed.
        /// </summary>
        VehicleFactory.TrafficVehicleInfo.Id vehicleCharacterId()
        {
            string _n = this.transform.gameObject.name;
            string correctedRuntimeEntityName = _n.Substring(_n.Length - 7, 7) == "(Clone)"
                                               ? _n.Substring(0, _n.Length - 7)
                                               : _n;
            string key = this._charOptions.FirstOrDefault(opt => opt.Value.Item1 == correctedRuntimeEntityName).Key;
            return (VehicleFactory.TrafficVehicleInfo.Id)Enum.Parse(typeof(VehicleFactory.TrafficVehicleInfo.Id), key);
        }

        /// <summary>
        /// Splits forklift wheels into steering and spin-only groups and wraps each steering wheel
        /// in a yaw helper.
        /// </summary>
        void SetForkLiftWheelsRadius()
        {
            WheelsPivotDescriptor wheels = transform.GetComponent<WheelsPivotDescriptor>();
            // Example: two front wheels with only one renderer enabled counts 1, so the model is
            // treated as three-wheeled and that visible front wheel steers; otherwise the back
            // wheels steer.
            this.isThreeWheelsForkLift = wheels.FrontWheels.Where(obj => obj.GetComponent<MeshRenderer>().enabled).Count() <= 1;

            if (this.isThreeWheelsForkLift)
            {
                this.logSimVehicleDirectionWheels = wheels.FrontWheels.Where(obj => obj.GetComponent<MeshRenderer>().enabled).ToArray();
                this.logSimVehicleForwardOnlyWheels = wheels.BackWheels.ToArray();
            }
            else
            {
                this.logSimVehicleDirectionWheels = wheels.BackWheels.ToArray();
                this.logSimVehicleForwardOnlyWheels = wheels.FrontWheels.ToArray();
            }

            // Each group's radius is the bounds half-height of its first wheel, so the wheels in a
            // group are taken to be the same size.
            this.logSimDirWheelRadius = this.logSimVehicleDirectionWheels[0].GetComponent<MeshRenderer>().bounds.extents.y;
            this.logSimForwardOnlyWheelRadius = this.logSimVehicleForwardOnlyWheels[0].GetComponent<MeshRenderer>().bounds.extents.y;

            this.yawRotHelpers = new GameObject[this.logSimVehicleDirectionWheels.Length];

            int counter = 0;
            this.logSimVehicleDirectionWheels.ToList().ForEach(delegate (Transform transf)
            {
                this.yawRotHelpers[counter] = new GameObject("YawHelper");
                // The helper goes under the wheel's old parent at the wheel's position, and
                // SetParent keeps the wheel's world pose by default, so nothing visibly moves.
                TransformUtils.AddChild(transf.parent, this.yawRotHelpers[counter].transform);
                // keep position of the wheel so don't touch it!
                this.yawRotHelpers[counter].transform.position = transf.position;
                transf.SetParent(this.yawRotHelpers[counter].transform);
                counter++;
            });
        }

        /// <summary>
        /// Reads the wheel pivots and radii when the graphics descriptor is present; bicycles are
        /// skipped because they are animated instead.
        /// </summary>
        public void SetWheelRadius()
        {
            if (!this.isBicycle)
            {
                bool hasWheelDescriptor = ObjectUtil.IsNotNull(transform.GetComponent<JALTALORTrafficVehicleGraphicsDescriptor>());

                bool wheelsHaveSameDiameter = true;
                List<float> wheelRadius = new List<float>();

                if (hasWheelDescriptor)
                {
                    List<VehicleTextureDescriptor.MyList> transfPivots = this.transform.GetComponent<WheelsPivotDescriptor>().TransformPivots;

                    List<Transform> transfList = new List<Transform>();
                    foreach (VehicleTextureDescriptor.MyList transf in transfPivots)
                    {
                        // Each radius is the half-height of the first MeshRenderer under the
                        // pivot.
                        wheelRadius.Add(transf.TransformPivot.GetComponentInChildren<MeshRenderer>().bounds.extents.y);
                        transfList.Add(transf.TransformPivot);
                    }
                    this.vehicleWheelTransforms =  transfList.ToArray();

                    wheelRadius.ForEach(delegate (float diameter)
                    {
                        if (diameter != wheelRadius[0])
                        {
                            wheelsHaveSameDiameter = false;
                        }
                    });
                }

                // Example: radii 0.3, 0.3, 0.35, 0.35 differ, so the mean 0.325 is used; four
                // radii of 0.3 give 0.3 directly.
                float computedWheelRadius = wheelsHaveSameDiameter ? wheelRadius[0] : wheelRadius.Sum(delegate (float radius) { return radius; })
                                                                                    / wheelRadius.Count();

                _wheelRadius = computedWheelRadius;
            }
        }
        /// <summary>
        /// Returns radians per second, e.g. 10 m/s on a 0.5 m wheel gives 20.
        /// </summary>
        public float getVehicleWheelAngularSpeed(float vehicleLinearSpeed, float wheelRadius)
        {
            return vehicleLinearSpeed / wheelRadius;
        }

        void UpdateWheelsMovementLogSim(bool isBackwards)
        {
            int dirMultiplier = isBackwards ? -1 : 1;

            for (int i = 0; i < this.logSimVehicleForwardOnlyWheels.Length; i++)
            {
                // Spin per frame is the distance divided by the radius, in degrees: dt 0.02 s,
                // speed 5 m/s and radius 0.25 m give 0.4 rad, about 22.9°, added to the current
                // rotation.
                float angle360 = Time.deltaTime * (_characterSpeed.magnitude / this.logSimForwardOnlyWheelRadius) * (180 / Mathf.PI);
                this.logSimVehicleForwardOnlyWheels[i].localRotation *= Quaternion.Euler(angle360 * dirMultiplier, 0, 0);
            }

            for (int i = 0; i < this.logSimVehicleDirectionWheels.Length; i++)
            {
                float angle360 = Time.deltaTime * (_characterSpeed.magnitude / this.logSimDirWheelRadius) * (180 / Mathf.PI);
                // player doesn't turn fast enough for wheels to refelct the rotation at high speeds

                float yDiff = (this.eulerAngles.y - this.lastYRot);

                this.logSimVehicleDirectionWheels[i].localRotation *= Quaternion.Euler(angle360 * dirMultiplier, 0, 0);

                int yawMultiplier = this.isThreeWheelsForkLift ? 1 : -1;
                // multiply yaw rot by accelSign stopped cause eviline is now odd number of wheels and the yaw object was
                // rotating the point, not the wheel

                yawMultiplier *= isBackwards ? -1 : 1;
                // Helper yaw is set absolutely to the body rotation plus ten times this frame's
                // yaw change; for example a change of 2° gives 20°, and the sign flips for rear
                // steering and for reversing.
                this.logSimVehicleDirectionWheels[i].parent.rotation = this.transform.rotation * Quaternion.Euler(0, yawMultiplier * yDiff * 10, 0);
            }
            // Updated once after all wheels, so each steering wheel uses the same yDiff.
            this.lastYRot = this.eulerAngles.y;
        }

        public void updateWheelsMovement(bool isBackwards)
        {
            if (this.isVehicle)
            {
                // Spin angle is computed once per frame and applied to every wheel, using the
                // single radius from SetWheelRadius.
                float angle360 = Time.deltaTime * (_characterSpeed.magnitude / _wheelRadius) * (180 / Mathf.PI);
                float yDiff = (this.eulerAngles.y - this.lastYRot);

                for (int i = 0; i < this.vehicleWheelTransforms.Length; i++)
                {
                    int dirMultiplier = isBackwards ? -1 : 1;
                    vehicleWheelTransforms[i].GetChild(0).localRotation *= Quaternion.Euler(angle360 * dirMultiplier, 0, 0);
                    // Front wheels are found by name: a pivot whose name contains FL or FR is also
                    // steered.
                    if (vehicleWheelTransforms[i].gameObject.name.Contains("FL") ||
                        vehicleWheelTransforms[i].gameObject.name.Contains("FR"))
                    {
                        // limit in the angleYaw to 60 degrees because of blockage
                        if (Mathf.Abs(yDiff * 10) < 60)
                        {
                            // Steering is applied only when the amplified yaw stays under 60°,
                            // i.e. a yaw change under 6° per frame; otherwise the wheel keeps its
                            // last steering rotation.
                            vehicleWheelTransforms[i].rotation = this.transform.rotation * Quaternion.Euler(0, yDiff * 10, 0);
                        }
                    }
                }
                lastYRot = eulerAngles.y;
            }
            else if (this.isLogsimVehicle)
            {
                // Logsim vehicles use their own wheel groups and helper parents.
                this.UpdateWheelsMovementLogSim(isBackwards);
            }
        }

        /// <summary>
        /// Reads the renderer's current property block and writes it back so other values already
        /// in it, such as the brake value, carry over; only the dips value changes, between 8 and
        /// 0.
        /// </summary>
        public void setLights(bool value)
        {
            if (this._block is null)
            {
                Debug.LogError("MaterialPropertyBlock cannot be null");
                return;
            }
            this.lightsGO?.SetActive(value);
            if (value)
            {
                this._graphicsDescriptor.ChasisRenderer.GetPropertyBlock(_block);
                _block.SetFloat(posDipsShaderProperty, 8.0f);
                this._graphicsDescriptor.ChasisRenderer.SetPropertyBlock(_block);
            }
            else
            {
                this._graphicsDescriptor.ChasisRenderer.GetPropertyBlock(_block);
                _block.SetFloat(posDipsShaderProperty, 0.0f);
                this._graphicsDescriptor.ChasisRenderer.SetPropertyBlock(_block);
            }
        }
        /// <summary>
        /// Sets the brakes shader value to 8 with the same read-modify-write on the chassis
        /// renderer; does nothing without a property block.
        /// </summary>
        public void brakingLightsOn()
        {
            if (this._block != null)
            {
                this._graphicsDescriptor.ChasisRenderer.GetPropertyBlock(_block);
                _block.SetFloat(brakesShaderProperty, 8.0f);
                this._graphicsDescriptor.ChasisRenderer.SetPropertyBlock(_block);
            }
        }
        /// <summary>
        /// Sets the brakes shader value back to 0 in the same way.
        /// </summary>
        public void brakingLightsOff()
        {
            if (this._block != null)
            {
                this._graphicsDescriptor.ChasisRenderer.GetPropertyBlock(_block);
                _block.SetFloat(brakesShaderProperty, 0.0f);
                this._graphicsDescriptor.ChasisRenderer.SetPropertyBlock(_block);
            }
        }

        /// <summary>
        /// Converts speed to km/h rounded to one decimal and keeps it if strictly inside the range,
        /// else snaps to the nearer end. With 5 and 22 the midpoint is 13.5: 2 m/s (7.2) stays 7.2,
        /// 1 m/s (3.6) becomes 5, 10 m/s (36) becomes 22, and exactly 5.0 becomes 5.
        /// </summary>
        float avoidAnimTranstionSpeed(float lowerValueInKmh, float upperValueInKmh)
        {
            decimal characterSpeedInKmh = (decimal)this._characterSpeed.magnitude * 3.6m;
            characterSpeedInKmh = decimal.Round(characterSpeedInKmh, 1);

            decimal animationMidPoint = decimal.Round((decimal)(lowerValueInKmh + upperValueInKmh) / 2, 1);

            if (characterSpeedInKmh > (decimal)lowerValueInKmh && characterSpeedInKmh < (decimal)upperValueInKmh)
            {
                return (float)characterSpeedInKmh;
            }
            return characterSpeedInKmh <= animationMidPoint ? lowerValueInKmh : upperValueInKmh;
        }

        void updatePedestrianAnimation(bool isRoutePlaying)
        {
            if (isRoutePlaying)
            {
                // The Speed parameter gets a km/h value kept inside or at the ends of the 5 to 22
                // range.
                this.animator.SetFloat("Speed", this.avoidAnimTranstionSpeed(lowerValueInKmh: 5.0f, upperValueInKmh: 22.0f));

                if (this.gameObject.name == this._settings.wheelChair.name)
                {
                    // don't use speed because animation can't be faster than the calm anim
                    this.animator.speed = this._characterSpeed.magnitude * 3.6f;
                }
            }
            else
            {
                // While the route is not playing the animator parameter is zeroed, but the
                // playback speed is left unchanged.
                this.animator.SetFloat("Speed", 0);
            }
        }

        void updateBallRot()
        {
            // Roll angle in degrees is the distance over the radius: dt 0.02 s, 2 m/s and radius
            // 0.106 m give about 21.6°.
            float angle360 = Time.deltaTime * (_characterSpeed.magnitude / _ballRadius) * (180 / Mathf.PI);

            // roll the child ball around the center of its mesh
            Transform ball = this.transform.GetChild(0);
            Vector3 meshCenter = ball.GetComponent<MeshRenderer>().bounds.center;
            // Rotating around the bounds center instead of the pivot keeps the ball spinning in
            // place while the parent carries the position.
            ball.RotateAround(meshCenter, ball.right, angle360);
        }
        void setBallRadius()
        {
            // The radius comes from the first renderer under the first child, the same child that
            // updateBallRot rotates.
            MeshRenderer ballMesh = this.transform.GetChild(0).GetComponentInChildren<MeshRenderer>();

            this._ballRadius = ballMesh.bounds.extents.y;
        }

        /// <summary>
        /// Moves the root origin along Z relative to the back wheel while keeping every visible
        /// child at its world pose.
        /// </summary>
        void SetVehiclePivot()
        {
            WheelsPivotDescriptor wheels = transform.GetComponent<WheelsPivotDescriptor>();
            
            if (this.isVehicle)
            {
                // Road vehicles offset by the back wheel's Z plus its parent's Z, both local
                // values.
                this.PivotZTranslation = wheels.BackWheels[0].localPosition.z + wheels.BackWheels[0].parent.localPosition.z;
            }
            else if (this.isLogsimVehicle)
            {
                // Three-wheel forklifts offset by the negative back wheel Z; four-wheel ones keep
                // their origin.
                this.PivotZTranslation = this.isThreeWheelsForkLift ? ( -wheels.BackWheels[0].localPosition.z) : 0; 
            }

            // seteo la posi de la pivoteada en relacion al pivot de atras segun cuanto distan los ejes del medio con el de atras
            Vector3 offset = new Vector3(0, 0, this.PivotZTranslation);

            List<Transform> childs = new List<Transform>();

            foreach (Transform child in this._characterTransf)
            {
                childs.Add(child);
            }

            // Children are detached first so that parenting the root to a back wheel doesn't make
            // the root its own ancestor.
            this._characterTransf.DetachChildren();

            Transform newParent = this.isVehicle ? wheels.BackWheels[0].parent : wheels.BackWheels[0];

            // Briefly parenting to the wheel or its parent makes the offset apply in that
            // transform's local axes; unparenting afterwards keeps the new world position.
            this._characterTransf.SetParent(newParent);
            this._characterTransf.localPosition += offset;
            this._characterTransf.parent = null;

            // Reattaching keeps the children's world poses, so only the root origin has moved.
            foreach (Transform child in childs)
            {
                child.SetParent(this._characterTransf);
            }
        }
    }
}
