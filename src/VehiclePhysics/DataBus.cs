/*
 * Stores a vehicle's integer values in three arrays, one per component type, read and written by
 * channel and value index.
 */
using UnityEngine;

namespace VehiclePhysics {
	public class DataBus {
		private int[][] m_data;
		
		public DataBus() {
			m_data = new int [3][];
			m_data[(int)VehicleBase.ComponentType.Chassis] = new int[10];
			m_data[(int)VehicleBase.ComponentType.Engine] = new int[26];
			m_data[(int)VehicleBase.ComponentType.Transmission] = new int[10];
		}
		
		/// <summary>
		/// The engine channel holds 26 values and the others hold 10; an index outside these
		/// throws.
		/// </summary>
		public int Get( int idChannel, int idValue ) {
			return m_data[idChannel][idValue];
		}

		public void Set( int idChannel, int idValue, int value ) {
			m_data[idChannel][idValue] = value;
		}

		public int[] Get( int idChannel ) {
			return m_data[idChannel];
		}

		public int[][] bus {
			get { return m_data; }
		}
	}
}
