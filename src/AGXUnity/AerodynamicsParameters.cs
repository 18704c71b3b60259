using GUI = UnityEngine.GUILayout;
using UnityEngine;
using AGXUnity.Edit;

namespace AGXUnity
{
  /// <summary>
  /// Aerodynamics parameters - component that encapsulates parameters
  /// for aerodynamics effects like drag.
  /// </summary>
  public class AerodynamicsParameters : WindAndWaterParameters<agxModel.AerodynamicsParameters>
  {
    /// <summary>
    /// Aerodynamics is enabled by default.
    /// </summary>
    [SerializeField]
    private bool m_aerodynamicsEnabled = true;

    /// <summary>
    /// If true and wind enabled in wind and water controller, the shapes, wires
    /// and cables that is added to the collection will have wind/drag applied.
    /// </summary>
    public bool AerodynamicsEnabled
    {
      get { return m_aerodynamicsEnabled; }
      set
      {
        // The value is always stored. It is pushed to the native controller only when objects and
        // a WindAndWaterManager both exist.
        m_aerodynamicsEnabled = value;
        if ( m_objects != null &&
             UniqueGameObject<WindAndWaterManager>.HasInstance ) {
          // GetInitialized makes sure the manager has been initialized before its Native is used.
          var controller = UniqueGameObject<WindAndWaterManager>.Instance.GetInitialized<WindAndWaterManager>().Native;
          foreach ( var shape in m_objects.Shapes ) {
            // Objects whose initialization yields null have no native counterpart to update, so
            // they are skipped.
            if ( shape.GetInitialized<Collide.Shape>() == null )
              continue;
            controller.setEnableAerodynamics( shape.NativeGeometry, m_aerodynamicsEnabled );
          }
          foreach ( var wire in m_objects.Wires ) {
            if ( wire.GetInitialized<Wire>() == null )
              continue;
            controller.setEnableAerodynamics( wire.Native, m_aerodynamicsEnabled );
          }
          foreach ( var cable in m_objects.Cables ) {
            if ( cable.GetInitialized<Cable>() == null )
              continue;
            controller.setEnableAerodynamics( cable.Native, m_aerodynamicsEnabled );
          }
        }
      }
    }
  }

  /// <summary>
  /// Only one Assembly is allowed per GameObject.
  /// </summary>
  [AddComponentMenu( "AGXUnity/Assembly" )]
  [DisallowMultipleComponent]  
  public class Assembly : ScriptComponent
  {
  }
}
