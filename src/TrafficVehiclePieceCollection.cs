/*
 * Loads every vehicle piece of one traffic vehicle and calls back once all of them have reported
 * as loaded.
 */
using TellaDor.Services;
using System;
using System.Collections.Generic;
using UnityEngine;
using VehicleFactory;

[Serializable]
public class TrafficVehiclePieceCollection : GlobalPieceCollection
{
    [SerializeField] private TrafficVehicleInfo.Id _id;
    [SerializeField] protected VehiclePiece _rootPrefab;
    [SerializeField] protected VehiclePiece _physicsPrefab;
    [SerializeField] protected VehiclePiece _model3DPrefab;

    private Action<TrafficVehiclePieceCollection> onVehicleLoaded;

    public TrafficVehicleInfo.Id Id => _id;
    public VehiclePiece RootPrefab => _rootPrefab;
    public VehiclePiece PhysicsPrefab => _physicsPrefab;
    public VehiclePiece Model3DPrefab => _model3DPrefab;

    public void Setup(IGameObjectCreationService gameObjectCreationService, Action<TrafficVehiclePieceCollection> onVehicleLoaded)
    {

        // The remaining list and the callback are set before any load starts, so pieces that
        // finish during the loop below are still counted.
        RegisterAllPieces();
        remainingPiecesToBeLoaded = new List<VehiclePiece>(allPieces.Values);
        this.onVehicleLoaded = onVehicleLoaded;

        foreach (VehiclePiece piece in allPieces.Values)
        {
            piece.SetSpawnServiceAndLoad(gameObjectCreationService, OnPieceLoaded);
        }
    }

    private void OnPieceLoaded(VehiclePiece piece)
    {
        // A report for a piece already removed changes nothing; the callback runs when the list
        // empties, so with no pieces registered it never runs.
        if (remainingPiecesToBeLoaded.Contains(piece)) remainingPiecesToBeLoaded.Remove(piece);
        if (remainingPiecesToBeLoaded.Count <= 0 && ObjectUtil.IsNotNull(onVehicleLoaded)) onVehicleLoaded(this);
    }
}
