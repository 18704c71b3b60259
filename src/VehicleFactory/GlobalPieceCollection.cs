/*
 * Holds a vehicle's pieces, gathered by reflection from every VehiclePiece field of the concrete
 * class and of each base class, keyed by field name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace VehicleFactory
{
    /// <summary>
    /// The pieces a vehicle is assembled from: every VehiclePiece field of the collection.
    /// </summary>
    [Serializable]
    public class GlobalPieceCollection
    {
        protected Dictionary<string, VehiclePiece> allPieces = new Dictionary<string, VehiclePiece>();
        protected List<VehiclePiece> remainingPiecesToBeLoaded = new List<VehiclePiece>();

        protected void RegisterAllPieces()
        {
            allPieces.Clear();
            // DeclaredOnly returns only the fields declared on that exact type, so the loop climbs
            // the base types to reach their private fields too.
            for (Type type = GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Matches the exact type only, so null fields and fields typed as a
                    // VehiclePiece subclass are skipped.
                    if (field.FieldType == typeof(VehiclePiece) && field.GetValue(this) is VehiclePiece piece)
                    {
                        // Base classes are visited last, so when a derived and a base field share
                        // a name, the base's piece wins.
                        allPieces[field.Name] = piece;
                    }
                }
            }
        }

        public void Dispose()
        {
            allPieces.Clear();
            remainingPiecesToBeLoaded.Clear();
        }
    }
}
