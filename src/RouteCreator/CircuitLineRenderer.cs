/*
 * A clickable line segment of a circuit line. A left click on it asks the circuit-lines manager to
 * insert a route node at the point the pointer ray hit.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace RouteCreator
{
    public class CircuitLineRenderer : MonoBehaviour, IPointerClickHandler
    {
        [InjectOptional] private TellaDor.Services.TrainingManager.TrainingManagerEditorCircuitLinesManager _clManager;

        [SerializeField]
        public LineRenderer _unityEngineLineRender;

        [SerializeField]
        public MeshCollider _meshCollider;

        public void OnPointerClick(PointerEventData eventData)
        {
            //Check if click was primary button
            if (eventData.button != PointerEventData.InputButton.Left)
                return;

            //Insert route node betwin two existing
            var id = int.Parse(gameObject.name.Split('_')[3]);
            _clManager.insertNodeInPoint(_clManager.getLineFromLineId(id), eventData.pointerPressRaycast.worldPosition);
        }

        /// <summary>
        /// Zenject factory that creates CircuitLineRenderer instances.
        /// </summary>
        public class CircuitLineRendererFactory : Factory<CircuitLineRenderer>
        {
        }
    }
}
