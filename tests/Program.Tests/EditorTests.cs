using System.Collections.Generic;
using System.IO;
using TellaDor.Services;
using TellaDor.Services.Orchestrator;
using TellaDor.Services.Orchestrator.Plugins;
using TellaDor.SimulatorModes;
using TMCommand;
using TrainingManager;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class EditorTests : EngineTest
    {
        private List<TMTrigger> _triggers;
        private CommandManager _commands;

        /// <summary>
        /// The demo exercise loaded, and an item made for its gate trigger, kept in its trigger list.
        /// </summary>
        private GameObject LoadGate()
        {
            Start(Mode.TrainingManager, "TMFilePath=" + Path.Combine(Application.streamingAssetsPath, "TrainingManager", "Demo", "Demo.tm"), "SCENARIO=Circuit", "VEHICLE_TYPE=Car");
            bool loaded = false;
            Resolve<IOrchestrator>().OnLoadComplete += () => loaded = true;
            RunUntil(() => loaded);
            _triggers = Resolve<IExerciseConfigurationPlugin>().ExerciseConfiguration.ExerciseTemplate.TrainingManagerExercise.Triggers;
            _commands = new GameObject("Commands").AddComponent<CommandManager>();
            var item = new GameObject("GateItem");
            var controller = item.AddComponent<ItemController>();
            controller.Items = _triggers;
            controller.Item = _triggers[0];
            item.transform.position = _triggers[0].Position;
            return item;
        }

        [Fact]
        public void AMovedAndDeletedItemIsUndoneAndRedoneInTheExercise()
        {
            var item = LoadGate();
            var gate = _triggers[0];

            _commands.Execute(new MoveItemCommand(item, gate.Position, new Vector3(4, 1, 10)));
            Assert.Equal(new Vector3(4, 1, 10), gate.Position);
            _commands.Execute(new DeleteItemCommand(item));
            Assert.Empty(_triggers);
            Assert.False(item.activeSelf);

            _commands.Undo();
            Assert.Same(gate, Assert.Single(_triggers));
            _commands.Undo();
            Assert.Equal(new Vector3(0, 1, 10), gate.Position);
            _commands.Redo();
            Assert.Equal(new Vector3(4, 1, 10), gate.Position);
        }

        [Fact]
        public void ANewEditDropsTheUndoneOnesAndAnEmptyStackDoesNothing()
        {
            var item = LoadGate();
            var gate = _triggers[0];
            _commands.Undo();
            _commands.Redo();

            _commands.Execute(new ScaleItemCommand(item, item.transform.localScale, new Vector3(2, 2, 2)));
            _commands.Undo();
            _commands.Execute(new RotateItemCommand(item, item.transform.rotation, Quaternion.Euler(0, 90, 0)));
            _commands.Redo();
            Assert.Equal(new Vector3(1, 1, 1), gate.Size);
            Assert.Equal(90f, gate.Angle.y, 3);
        }
    }
}
