// Stand-in for the QP culling systems: the tree system and the deformable-surface (snow) system keep the cameras they cull for, and the snow system tells of the deformable surfaces it finds and closes.
using System;
using System.Collections.Generic;
using UnityEngine;

public class DeformableSurface : MonoBehaviour
{
}

namespace QP.TreeSystem
{
    public class TreeSystemController : MonoBehaviour
    {
        public readonly List<Camera> Cameras = new List<Camera>();
        public readonly List<Camera> Rearviews = new List<Camera>();

        public bool Initialized { get; private set; }

        public void Init() => Initialized = true;

        public void ClearSystem(bool keepRearviews)
        {
            Cameras.Clear();
            if (!keepRearviews)
            {
                Rearviews.Clear();
            }
        }

        public void SetCullingGroupForCamera(Camera camera) => Cameras.Add(camera);

        public void SetCullingGroupForRearview(Camera camera) => Rearviews.Add(camera);
    }
}

namespace QP.DeformableSurfaceCulling
{
    public class SnowSystemController : MonoBehaviour
    {
        public readonly List<Camera> Cameras = new List<Camera>();
        public readonly List<Camera> Rearviews = new List<Camera>();
        public readonly List<Camera> Additional = new List<Camera>();
        private readonly List<DeformableSurface> _surfaces = new List<DeformableSurface>();

        public event Action<DeformableSurface> OnSpawn;
        public event Action<DeformableSurface> OnDestroy;

        public void Init(TellaDor.Services.IBundleService bundleService)
        {
            foreach (var surface in FindObjectsOfType<DeformableSurface>())
            {
                _surfaces.Add(surface);
                OnSpawn?.Invoke(surface);
            }
        }

        public void ClearSystemPivotChanged() => Cameras.Clear();

        public void SetCullingGroupForCamera(Camera camera) => Cameras.Add(camera);

        public void SetCullingGroupForRearview(Camera camera) => Rearviews.Add(camera);

        public void SetCullingGroupForAdditional(Camera camera) => Additional.Add(camera);

        public void Close()
        {
            _surfaces.ForEach(s => OnDestroy?.Invoke(s));
            _surfaces.Clear();
        }
    }
}
