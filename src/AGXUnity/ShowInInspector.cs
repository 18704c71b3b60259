using System;
using UnityEngine;
using UnityEngine.Events;

namespace AGXUnity
{
  /// <summary>
  /// Mark field with this attribute to show the field in the inspector, either
  /// as editable or read only (depending on field modifier private/public etc.)
  /// </summary>
  [AttributeUsage( AttributeTargets.Field |
                   AttributeTargets.Property,
                   AllowMultiple = false )]
  public class ShowInInspector : System.Attribute
  {
  }

  /// <summary>
  /// Properties that should not be synchronized with
  /// the native environment (in Play).
  /// </summary>
  [AttributeUsage( AttributeTargets.Property )]
  public class IgnoreSynchronization : System.Attribute
  {
  }

  /// <summary>
  /// Mark float field with this attribute to show it in the inspector as a
  /// slider with predefined min/max values.
  /// </summary>
  [AttributeUsage( AttributeTargets.Field |
                   AttributeTargets.Property,
                   AllowMultiple = false )]
  public class FloatSliderInInspector : System.Attribute
  {
    private float m_min = 0.0f;
    private float m_max = 1.0f;

    public float Min { get { return m_min; } }
    public float Max { get { return m_max; } }

    /// <summary>
    /// The only constructor, so Min and Max always come from its arguments and the 0..1 field
    /// defaults are never kept.
    /// </summary>
    public FloatSliderInInspector( float min, float max )
    {
      m_min = min;
      m_max = max;
    }
  }

  /// <summary>
  /// Mark function without parameters and no return value with this attribute
  /// to get a button in the inspector that invoke the function when pressed.
  /// </summary>
  [AttributeUsage( AttributeTargets.Method,
                   AllowMultiple = false )]
  public class InvokableInInspector : System.Attribute
  {
    public string Label = string.Empty;
    public bool OnlyInStatePlay = false;

    /// <summary>
    /// An empty label is the default.
    /// </summary>
    public InvokableInInspector( string label = "", bool onlyInStatePlay = false )
    {
      Label = label;
      OnlyInStatePlay = onlyInStatePlay;
    }
  }

  /// <summary>
  /// Mark numerical types, vectors (Vector2, Vector3) with this attribute to
  /// get a warning box in the inspector showing if the value is less or equal
  /// than zero, or below acceptZero. Note that the attribute aren't compatible
  /// with attributes MinMaxInInspector and FloatSliderInInspector.
  /// </summary>
  [AttributeUsage( AttributeTargets.Field |
                   AttributeTargets.Property,
                   AllowMultiple = false )]
  public class ClampAboveZeroInInspector : System.Attribute
  {
    /// <summary>
    /// When false, values must be strictly above zero. When true, exactly zero also passes.
    /// </summary>
    private bool m_acceptZero = false;

    public ClampAboveZeroInInspector( bool acceptZero = false )
    {
      m_acceptZero = acceptZero;
    }

    /// <summary>
    /// Dispatches on the runtime type. value must not be null, since GetType is called on it.
    /// </summary>
    public bool IsValid( object value )
    {
      var valueType = value.GetType();
      if ( valueType == typeof( Vector4 ) )
        return IsValid( (Vector4)value );
      else if ( valueType == typeof( Vector3 ) )
        return IsValid( (Vector3)value );
      else if ( valueType == typeof( Vector2 ) )
        return IsValid( (Vector2)value );
      else if ( valueType == typeof( DefaultAndUserValueFloat ) ) {
        // Only the current Value is checked.
        var val = (DefaultAndUserValueFloat)value;
        return ( val.Value > 0.0f || ( m_acceptZero && val.Value == 0.0f ) );
      }
      else if ( valueType == typeof( DefaultAndUserValueVector3 ) ) {
        var val = (DefaultAndUserValueVector3)value;
        return IsValid( val.Value );
      }
      else if ( valueType == typeof( int ) )
        return ( (int)value > 0 || m_acceptZero && (int)value == 0 );
      else if ( valueType == typeof( float ) )
        return ( (float)value > 0.0f || ( m_acceptZero && (float)value == 0.0f ) );
      else if ( valueType == typeof( double ) )
        return ( (double)value > 0.0 || ( m_acceptZero && (double)value == 0.0 ) );
      else if ( value is IComparable ) {
        // Compares against 0.0f. With acceptZero the threshold is -1, so a CompareTo result of 0
        // (equal to zero) passes. Without it the result must be 1 or more.
        int compValue = m_acceptZero ? -1 : 0;
        return ( value as IComparable ).CompareTo( 0.0f ) > compValue;
      }
      // Types not listed above are always reported valid.
      return true;
    }

    /// <summary>
    /// Every component must pass. For example (1, 0, 2, 3) fails unless acceptZero is set.
    /// </summary>
    public bool IsValid( Vector4 value )
    {
      return
        ( value[ 0 ] > 0.0f || ( m_acceptZero && value[ 0 ] == 0.0f ) ) &&
        ( value[ 1 ] > 0.0f || ( m_acceptZero && value[ 1 ] == 0.0f ) ) &&
        ( value[ 2 ] > 0.0f || ( m_acceptZero && value[ 2 ] == 0.0f ) ) &&
        ( value[ 3 ] > 0.0f || ( m_acceptZero && value[ 3 ] == 0.0f ) );
    }

    /// <summary>
    /// Same per-component rule over three components.
    /// </summary>
    public bool IsValid( Vector3 value )
    {
      return
        ( value[ 0 ] > 0.0f || ( m_acceptZero && value[ 0 ] == 0.0f ) ) &&
        ( value[ 1 ] > 0.0f || ( m_acceptZero && value[ 1 ] == 0.0f ) ) &&
        ( value[ 2 ] > 0.0f || ( m_acceptZero && value[ 2 ] == 0.0f ) );
    }

    /// <summary>
    /// Same per-component rule over two components.
    /// </summary>
    public bool IsValid( Vector2 value )
    {
      return
        ( value[ 0 ] > 0.0f || ( m_acceptZero && value[ 0 ] == 0.0f ) ) &&
        ( value[ 1 ] > 0.0f || ( m_acceptZero && value[ 1 ] == 0.0f ) );
    }
  }

  /// <summary>
  /// Marker attribute with no data.
  /// </summary>
  [AttributeUsage( AttributeTargets.Class,
                   AllowMultiple = false )]
  public class DoNotGenerateCustomEditor : System.Attribute
  {
  }

  /// <summary>
  /// Marker attribute with no data.
  /// </summary>
  [AttributeUsage( AttributeTargets.Field |
                   AttributeTargets.Property,
                   AllowMultiple = false )]
  public class AllowRecursiveEditing : System.Attribute
  {
  }
}
