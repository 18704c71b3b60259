// Stand-in for the QP culling systems: the tree system keeps the cameras it culls for, and the deformable-surface (snow) system tells of the deformable surfaces it finds and closes.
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

        public void Init()
        {
        }

        public void ClearSystem(bool keepRearviews)
        {
            Cameras.Clear();
        }

        public void SetCullingGroupForCamera(Camera camera) => Cameras.Add(camera);

        public void SetCullingGroupForRearview(Camera camera)
        {
        }
    }
}

namespace QP.DeformableSurfaceCulling
{
    public class SnowSystemController : MonoBehaviour
    {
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

        public void ClearSystemPivotChanged()
        {
        }

        public void SetCullingGroupForCamera(Camera camera)
        {
        }

        public void SetCullingGroupForRearview(Camera camera)
        {
        }

        public void SetCullingGroupForAdditional(Camera camera)
        {
        }

        public void Close()
        {
            _surfaces.ForEach(s => OnDestroy?.Invoke(s));
            _surfaces.Clear();
        }
    }
}
