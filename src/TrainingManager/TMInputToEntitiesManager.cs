using UnityEngine;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using VehicleDynamics;
using Zenject;
using UnityEngine.EventSystems;

namespace TrainingManager
{
    public partial class TMInputToEntitiesManager : MonoBehaviour, IInitializable
    {
        #region variables privadas --------
        /// <summary>
        /// This field is shadowed by a local in RaycastFromMousePosition, so the raycast hits every
        /// layer.
        /// </summary>
        public LayerMask layerMask;
        public float maxDistance = Mathf.Infinity;

        public event System.Action<Vector3, GameObject, int> OnClick;

        [Inject] private IInputService inputService;

        [Inject] private IAWSCameraService cameraService;

        [Inject] private IVehicleService vehicleService;


        //Indica si se está realizando alguna operacion de input
        private bool isPerformingOperations = false;

        //Indica si el componente ha sido inicializado para funcionar a cargo de los inputs
        private bool isInitialized = false;

        //Indica si estan listos los servicios y por tanto puede realizar el input en la escena
        private bool serviceReady = false;

        //Camara activa en modo trainingmanager
        private Camera _camera = null;


        [Inject] private TrainingManagerEditorFreeRouteManager _frManager;


        /// <summary>
        /// Camera and vehicle setup waits for each service's ready event, because the services may
        /// not be ready at injection time.
        /// </summary>
        public void Initialize()
        {
            cameraService.OnServiceReady += HandleOnCameraServiceReady;
            vehicleService.OnServiceReady += HandleOnVehicleServiceReady;
        }

        private void HandleOnCameraServiceReady(IService service)
        {
            // Input stays ignored in Update until this sets serviceReady.
            _camera = cameraService.MainCamera.transform.GetComponent<Camera>();
            serviceReady = true;
        }

        private void HandleOnVehicleServiceReady(IService service)
        {
            // Only the user-vehicle-layer colliders stay enabled, so the others do not block
            // clicks on the scene.
            EnableUserVehiclePerceptionColliders(false);
        }
        #endregion
        #region interfaz -------------
        /// <summary>
        /// Tratará de notificar el punto de la escena al que apunta el raton
        /// </summary>
        private void TryToNotify(int key)
        {
            // out of bounds
            Rect bounds = new Rect(0, 0, Screen.width, Screen.height);

            // Clicks outside the game window are ignored, since the mouse position can lie outside
            // the screen.
            if (!bounds.Contains(Input.mousePosition))
            {
                return;
            }
            // Clicks over UI elements are left to the UI and are not sent to the scene.
            if (EventSystem.current.IsPointerOverGameObject())
            {
                return;
            }
            // The flag makes Update skip new clicks while this one is being handled.
            this.isPerformingOperations = true;

            Vector3 mouseWorldPosition = Vector3.zero;
            if (RaycastFromMousePosition(ref mouseWorldPosition))
            {
                NotifyEvent(mouseWorldPosition, null, key);
            }

            this.isPerformingOperations = false;
        }

        public bool RaycastFromMousePosition(ref Vector3 mouseWorldPosition)
        {
            Ray ray = _camera.ScreenPointToRay(Input.mousePosition);
            int layerMask = -1;
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.Ignore;
            RaycastHit hit;

            // Trigger colliders are ignored, so only solid geometry gives a click point.
            if (Physics.Raycast(ray, out hit, maxDistance, layerMask, queryTriggerInteraction))
            {
                mouseWorldPosition = hit.point;
                return true;
            }

            return false;

        }

        #endregion
        #region Metodos privados ---------

        //Habilita o deshabilita los colliders del vehiculo que no están en la capa del vehiculo de usuario
        private void EnableUserVehiclePerceptionColliders(bool enable)
        {
            // Capturamos todos los componentes de tipo Collider del vehiculo.
            Collider[] colliders = vehicleService.MainVehicle.GetComponentsInVehicle<Collider>();
            foreach (Collider collider in colliders)
            {
                if (LayerMask.LayerToName(collider.gameObject.layer) != "P_UserVehicle") collider.enabled = enable;
            }

        }
        private bool IsTagged(Collider collider, Tags tag)
        {
            MultiTag component = collider.gameObject.GetComponent<MultiTag>();

            return component != null && component.ContainsTag(tag);
        }

        #endregion

        #region Eventos de unity y observer pattern -----------

        private void Update()
        {
            if (!serviceReady)
            {
                return;
            }
            // The busy check applies only while the component is enabled.
            if (isInitialized && isPerformingOperations)
            {
                return;
            }


            if (inputService.GetButtonDown(ButtonKey.RightMouseButton))
            {
                //Tratamos de notificar el evento con el punto de la escena bajo el raton
                TryToNotify((int)ButtonKey.RightMouseButton);
            }

        }
        private void NotifyEvent(Vector3 point, GameObject go, int key)
        {
            // Listeners receive the hit point, a null GameObject and the mouse button code.
            OnClick?.Invoke(point, go, key);
        }
        private void OnEnable()
        {
            isInitialized = true;
        }
        private void OnDisable()
        {
            isInitialized = false;
        }

        private void OnDestroy()
        {
            cameraService.OnServiceReady -= HandleOnCameraServiceReady;
            vehicleService.OnServiceReady -= HandleOnVehicleServiceReady;
        }

        #endregion
    }
}
