using System;
using UnityEngine;

namespace RouteCreator
{
    /// <summary>
    /// A node of a circuit line as its node list sees it.
    /// </summary>
    public interface INodeType
    {
        bool isPartOfLineRenderPath { get; }
        Transform transform { get; }
        Settings settings { get; }
        event OnNodeToRenderPathEvent onNodeToRendererPathEvent;
    }

    public delegate void OnNodeToRenderPathEvent();

    /// <summary>
    /// A node list that hands out the transforms of its control path and line renderer path.
    /// </summary>
    public interface ICustomArrayProvidable
    {
        Transform[] controlPath { get; }
        Transform[] lineRendererPath { get; }
    }

    public interface ICustomArrayProvidable1 : ICustomArrayProvidable
    {
    }

    /// <summary>
    /// A free route node whose saved settings can be read and replaced.
    /// </summary>
    public interface INodeSettingsAccesible
    {
        FreeRouteNode.Settings settings { get; set; }
    }

    /// <summary>
    /// A free route character whose state is exposed to the route's scripts.
    /// </summary>
    public interface IAttributesExposable
    {
        Vector3 speed { get; set; }
        bool lights { get; set; }
    }

    public enum AssetType
    {
        vehicle,
        pedrestrian,
        ball,
        logsimVehicle
    }

    /// <summary>
    /// The sprites of a route node button: first, inner and last node, normal, hovered and pressed.
    /// </summary>
    [Serializable]
    public class NodeSprites
    {
        public Sprite initialNormal, initialHover, initialPressed;
        public Sprite middleNormal, middleHover, middlePressed;
        public Sprite finalNormal, finalHover, finalPressed;
        public Sprite onNodeCreation;
    }

    /// <summary>
    /// The settings a new free route node starts with in the editor.
    /// </summary>
    [Serializable]
    public class NodeDefaultSettings
    {
        public bool lights;
        public bool backwards;
        public bool forceVehicleSpeed;
        public float forcedSpeedinKmh;
        public float maxSpeedInKmh = 20f;
        public float accelerationInms2 = 1f;
        public float brakeIntensity = 1f;
        public bool isPasiveNode = true;
    }
}
