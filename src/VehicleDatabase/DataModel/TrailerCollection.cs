/*
 * A serializable database collection of Trailer entries that adds no members.
 */
using System;
using UnityEngine;
using Sirenix.Serialization;
using VehicleDatabase.DataModel;

namespace VehicleDatabase.DataModel
{
	[Serializable]
	public class TrailerCollection : DatabaseCollection<Trailer>
	{
	}
}
