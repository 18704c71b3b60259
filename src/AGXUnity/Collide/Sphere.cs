using System;
using UnityEngine;
using AGXUnity.Utils;

namespace AGXUnity.Collide
{
  /// <summary>
  /// Geometry representing a sphere - often used for ball-like objects.
  /// </summary>
  [AddComponentMenu( "AGXUnity/Shapes/Sphere" )]
  public sealed class Sphere : Shape
  {
    /// <summary>
    /// Sphere radius - clamped above zero.
    /// </summary>
    [ClampAboveZeroInInspector( false )]
    public float Radius
    {
      get { return m_radius; }
      set
      {
        // Values below MinimumLength are raised to it, so the radius is never zero or negative.
        m_radius = Utils.Math.ClampAbove( value, MinimumLength );
        // Before CreateNative runs, only the serialized field changes; the native sphere takes
        // Radius when it is created.
        if ( Native != null )
          Native.setRadius( Radius );
        SizeUpdated();
      }
    }

    /// <summary>
    /// Native agxCollide.Sphere instance - null if this instance haven't been created yet.
    /// </summary>
    public agxCollide.Sphere Native { get { return m_shape as agxCollide.Sphere; } }

    /// <summary> 
    /// Gets the scale of the shape. The scale is 2.0f * Radius for X, Y and Z axes.
    /// </summary>
    public override Vector3 GetScale()
    {
      // Radius 0.5 gives scale (1, 1, 1).
      return new Vector3( 2.0f * Radius,
                          2.0f * Radius,
                          2.0f * Radius );
    }

    [SerializeField]
    private float m_radius = 0.5f;

    /// <summary>
    /// Creates the native agxCollide.Sphere instance.
    /// </summary>
    protected override agxCollide.Shape CreateNative() { return new agxCollide.Sphere( Radius ); }
  }
}
