/*
 * Sets up VR once per run and serves per-piece calibration offsets read from a text file.
 * GlobalInitialization runs a coroutine that creates the tracked-devices debug object, switches
 * SteamVR to seated tracking and reports ready after half a second. LoadCalibration fills the
 * position and rotation tables that the two getters read. SetDebugCenter and DebugBaseStations
 * place and show the debug object. DummyGlobalVRService implements the same interface without VR:
 * it is ready at once and returns false and zero vectors.
 */
using TellaDor.Configuration;
using System;
using System.Collections.Generic;
using System.IO;
using Valve.VR;
using Zenject;

namespace TellaDor.Services.VR
{
    public class GlobalVRService : IGlobalVRService
    {
        private IConfiguration _configuration;
        private ICoroutineService _coroutine;
        private UnityEngine.GameObject _debugVr = null;
        private UnityEngine.Transform _debugVrPosition = null;
        private UnityEngine.GameObject _rootTrackedDevices;

        /// <summary>
        /// Both tables are keyed by piece and are cleared and filled together by
        /// LoadCalibratedValues.
        /// </summary>
        private Dictionary<CalibrableObject.CalibrablePiece, UnityEngine.Vector3> _calibratedPositions = new Dictionary<CalibrableObject.CalibrablePiece, UnityEngine.Vector3>();
        private Dictionary<CalibrableObject.CalibrablePiece, UnityEngine.Vector3> _calibratedRotations = new Dictionary<CalibrableObject.CalibrablePiece, UnityEngine.Vector3>();

        public string ServiceName { get; private set; }
        public bool IsServiceReady { get; private set; }


        public event ServiceReady OnServiceReady;

        public event ServiceInitializationFailed OnServiceFailed;

        /// <summary>
        /// rootTrackedDevices is the object bound in Zenject with Id "TrackedDevices", and
        /// SetDebugCenter falls back to it.
        /// </summary>
        public GlobalVRService(IConfiguration configuration, ICoroutineService coroutine, [Inject(Id = "TrackedDevices")] UnityEngine.GameObject rootTrackedDevices)
        {
            _configuration = configuration;
            _coroutine = coroutine;
            _rootTrackedDevices = rootTrackedDevices;
        }

        public void GlobalInitialization()
        {
            _coroutine.StartCoroutine(this, Initialize());
        }

        IEnumerator<float> Initialize()
        {
            _debugVr = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<UnityEngine.GameObject>("TrackedDevices"));
            SteamVR_Render.instance.trackingSpace = ETrackingUniverseOrigin.TrackingUniverseSeated;

            yield return CoroutineUtils.WaitForSeconds(0.5f);

            DebugBaseStations(false);
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        public void LoadCalibration()
        {
            LoadCalibratedValues();
        }

        public void LoadCalibration(string vehicle)
        {
            LoadCalibratedValues(vehicle);
        }

        private void LoadCalibratedValues(string vehicle = "")
        {
            // Clearing first means a missing file leaves no calibration at all, so the getters
            // return INVALID_POSITION instead of values from a previous vehicle.
            _calibratedPositions.Clear();
            _calibratedRotations.Clear();
            // An empty vehicle name reads "calibration.vrc" and "Bus" reads "Bus_calibration.vrc",
            // both in a Temp folder one level above Application.dataPath.
            string calibrationFile = vehicle == string.Empty ? "calibration.vrc" : vehicle + "_calibration.vrc";

            if (!File.Exists(UnityEngine.Application.dataPath + "/../Temp/" + calibrationFile))
            {
                return;
            }

            //Read Calibration Values (0: Piece - 1:X - 2:Y - 3:Z - 4:RX - 5:RY - 6:RZ)
            using (var reader = new StreamReader(UnityEngine.Application.dataPath + "/../Temp/" + calibrationFile))
            {
                while (!reader.EndOfStream)
                {
                    var line = reader.ReadLine().Split(';');
                    // For the line "3;0.1;1.2;0.5;0;90;0", piece 3 gets position (0.1, 1.2, 0.5)
                    // and rotation (0, 90, 0). float.Parse follows the current culture's decimal
                    // separator, and a later line for the same piece overwrites it. A line with
                    // fewer than seven fields or a non-number throws out of the load, keeping the
                    // lines read before it.
                    _calibratedPositions[(CalibrableObject.CalibrablePiece)int.Parse(line[0])] = new UnityEngine.Vector3(float.Parse(line[1]), float.Parse(line[2]), float.Parse(line[3]));
                    _calibratedRotations[(CalibrableObject.CalibrablePiece)int.Parse(line[0])] = new UnityEngine.Vector3(float.Parse(line[4]), float.Parse(line[5]), float.Parse(line[6]));
                }
            }

        }

        public bool UsesLeapMotion()
        {
            return ConfigUsesLeapMotion();
        }


        public bool IsVR()
        {
            return UnityEngine.XR.XRDevice.isPresent;
        }

        public void DebugBaseStations(bool debug)
        {
            try //NO PETA EN EL SIMULATOR
            {
                // The debug object is moved under the debug center with its local transform reset
                // before being shown or hidden. Any exception, including a null debug object
                // before initialization, is swallowed by the empty catch.
                if (_debugVrPosition != null)
                {
                    _debugVr.transform.parent = _debugVrPosition;
                    TransformUtils.ResetLocalTransform(_debugVr.transform);
                }

                _debugVr.SetActive(debug);
            }
            catch { }
        }

        public void SetDebugCenter(UnityEngine.Transform parent)
        {
            // A null parent moves the debug object back to the tracked-devices root and hides it;
            // a real parent keeps it visible only if it already was.
            _debugVrPosition = (parent == null) ? _rootTrackedDevices.transform : parent;
            DebugBaseStations((parent != null) && _debugVr.activeInHierarchy);
        }

        public UnityEngine.Vector3 GetCalibratedPosition(CalibrableObject.CalibrablePiece piece)
        {
            if(_calibratedPositions.ContainsKey(piece))
            {
                return _calibratedPositions[piece];
            }

            return CalibrableObject.INVALID_POSITION;
        }

        public UnityEngine.Vector3 GetCalibratedRotation(CalibrableObject.CalibrablePiece piece)
        {
            if (_calibratedRotations.ContainsKey(piece))
            {
                return _calibratedRotations[piece];
            }

            return CalibrableObject.INVALID_POSITION;
        }

        private bool ConfigUsesLeapMotion()
        {
            try
            {
                // Any non-zero value enables Leap Motion, and an exception from the configuration,
                // such as a missing key, counts as disabled.
                return _configuration.GetIntValue("Configuration_Uses_LeapMotion") != 0;

            }
            catch (Exception)
            {
                return false;
            }
        }
    }



    public class DummyGlobalVRService : IGlobalVRService
    {
        public string ServiceName { get { return "DummyGlobalVRService"; } }
        public bool IsServiceReady { get { return true; } }

        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;

        public void GlobalInitialization()
        {
            // Raised synchronously, so subscribers must be attached before GlobalInitialization is
            // called.
            OnServiceReady?.Invoke(this);
        }

        public bool IsVR()
        {
            return false;
        }

        public bool UsesLeapMotion()
        {
            return false;
        }

        public void LoadCalibration()
        {
            //NO-OP
        }

        public void LoadCalibration(string vehicle)
        {
            //NO-OP
        }

        public UnityEngine.Vector3 GetCalibratedPosition(CalibrableObject.CalibrablePiece piece)
        {
            return UnityEngine.Vector3.zero;
        }

        public UnityEngine.Vector3 GetCalibratedRotation(CalibrableObject.CalibrablePiece piece)
        {
            return UnityEngine.Vector3.zero;
        }

        public void DebugBaseStations(bool debug)
        {
            //No-OP
        }

        public void SetDebugCenter(UnityEngine.Transform parent)
        {
            // No-OP
        }
    }
}
