/*
 * Rebuilds the circuit lines stored in the exercise template when the exercise starts in the
 * scene. For each line it injects dependencies through the container and creates one hidden node
 * for each serialized node setting through the node factory. It also toggles the line's edition
 * and serialized-route flags around the node setup. Update and FinalizeInScene do nothing.
 */
using Newtonsoft.Json;
using RouteCreator;
using TellaDor;
using TellaDor.Services;
using System.Linq;
using UnityEngine;
using Zenject;
using static FreeRoutesInstaller;

public partial class CircuitLineTMStep : BaseTrainingManagerStep
{
    #region VARIABLES

    [Inject] private IGameObjectCreationService _goCreationService;
    [Inject] private DiContainer _container;
    [Inject] private FreeRouteSettings _settings;
    [Inject] private TmCircuitLineNode.Factory _nodeFactory;

    #endregion VARIABLES

    #region INITIALIZING

    public override void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
    {
        InitCircuitLines(exerciseConfiguration);
    }

    private void InitCircuitLines(IExerciseConfiguration exerciseConfiguration)
    {
        InitCircuitLinesInSimulationScene(exerciseConfiguration);
    }

    public void InitCircuitLinesInSimulationScene(IExerciseConfiguration exerciseConfiguration)
    {
        foreach (CircuitLineController line in exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise.CircuitLines)
        {
            //NOTE: see TrainingManager class to see from where are taken the values of the following methods
            line.editionStatus = true; // we need data container initialization...
            _container.Inject(line);
            // nodes set up
            line.lineData.nodeSettingsSerializable.ForEach(nodeSettings => initializeCircuitLineNode(nodeSettings, line));
           
            //finalization
            line._isRouteSetFromSerialized = true; // this is just to avoid the visibility of the routes
            line.editionStatus = false; // we need line drawing
            // The flag is cleared only after editionStatus has gone false, so the edition change
            // runs while the flag is still set; swapping these two lines would lose that.
            line._isRouteSetFromSerialized = false;
        }
    }

    public void initializeCircuitLineNode(RouteCreator.Settings settings, CircuitLineController line)
    {
        Vector3 pos = settings.nodepos;
        int id = settings.id;
        int belongingLineId = settings.belongingLineId;

        TmCircuitLineNode circuitLineNode = _nodeFactory.Create(pos, id, belongingLineId);
        // The position is also written directly to the transform after the factory has created the
        // node.
        circuitLineNode.transform.position = pos;
        circuitLineNode.name = $"tmCircuitLineNode_{settings.id}_fromLine_{settings.belongingLineId}";
        circuitLineNode.settings = settings;
        line.lineData.nodes.Add(circuitLineNode);
        circuitLineNode.gameObject.SetActive(false);
    }

    public override void Update() { }

    public override void FinalizeInScene()
    {
    }
    
    #endregion INITIALIZING
}
