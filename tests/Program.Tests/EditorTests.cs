/*
 * Drives the training-manager exercise editor through its own UI and checks the results. Each test
 * starts the engine in TrainingManager mode with the editor flag on. It then simulates clicks,
 * typed text and mouse drags, advancing frames with EngineLoop.Step, and checks the TmExercise
 * model, the scene objects and the .tm files written to disk. Most placements follow one pattern:
 * ClickAt picks a spot in the view, a named button places or edits an item there, and
 * Press("EndEdit") or another click closes the edit. Tests that reopen a file dispose the Scene
 * and reset EngineLoop before starting again. Tests that set the static
 * StandaloneFileBrowser.ChosenPath put it back to null in a finally block so it cannot leak into
 * later tests.
 */
using System.IO;
using System.Linq;
using RouteCreator;
using TellaDor;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using TellaDor.Services.Orchestrator;
using TellaDor.Services.TrainingManager;
using TellaDor.SimulatorModes;
using TMCommand;
using TrainingManager;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Start, StartLoaded, Resolve, Run, RunUntil, Set, Press, Config, Editor, Scene and
    /// TMExerciseVariant are not declared in this non-partial class, so they come from EngineTest.
    /// Set and Press are called from static helpers, so they are static there.
    /// </summary>
    public class EditorTests : EngineTest
    {
        /// <summary>
        /// Resolved from the container on every access, so after a restart it gives the service of
        /// the scene that is running now, not one captured earlier.
        /// </summary>
        private TrainingManagerEditorGlobalService Editing => Resolve<TrainingManagerEditorGlobalService>();

        /// <summary>
        /// Read through the editing service each time, so after an Open it is the newly opened
        /// exercise. Tests keep item references such as a trigger to check with Assert.Same that
        /// undo and redo restore the same instance.
        /// </summary>
        private TmExercise Exercise => Editing.Exercise.TrainingManagerExercise;

        /// <summary>
        /// The file of a new exercise, in a folder of its own.
        /// </summary>
        private static string NewFile(string name)
        {
            // A fresh GUID folder keeps tests and runs from sharing files. The last folder and the
            // file share the name: NewFile("Saved") gives TMEditor/<guid>/Saved/Saved.tm under the
            // temp path. Nothing is created here. The editor derives the exercise id from this
            // name, which is why the Open test expects the id "Open".
            var folder = Path.Combine(Path.GetTempPath(), "TMEditor", System.Guid.NewGuid().ToString(), name);
            return Path.Combine(folder, name + ".tm");
        }

        private void StartEditor(string file)
        {
            // Set before StartLoaded. TheExerciseIsValidatedAndSavedThenPlayed clears it to start
            // the same file as a played exercise.
            Editor = true;
            // Every editor start uses this file, the Circuit scenario and a Car vehicle, given as
            // key=value settings.
            StartLoaded(Mode.TrainingManager, "TMFilePath=" + file, "SCENARIO=Circuit", "VEHICLE_TYPE=Car");
        }

        private static void Click(string name)
        {
            // The assert makes a button that is missing or cannot be clicked fail at this call.
            // Tests that expect a button to be absent call EventSystem.current.Click themselves
            // and assert false. One frame is then stepped so the click's handlers run.
            Assert.True(EventSystem.current.Click(name));
            EngineLoop.Step();
        }

        /// <summary>
        /// A click in the editor's view at the screen point.
        /// </summary>
        private static void ClickAt(float x, float y)
        {
            // Only x and y matter; z stays 0. The right-button axis is raised and then lowered.
            // Placement menus and free-route or line nodes all begin with this click. Left clicks
            // go through Click, Edit or ClickMarker.
            Input.SetMousePosition(new Vector3(x, y, 0));
            Set("RightMouseButton", 1f);
            Set("RightMouseButton", 0f);
        }

        private static void Type(string field, string text)
        {
            // The field is clicked to focus it, without asserting the result. The text is then
            // queued as the frame's input string, and one step lets the focused field take it.
            EventSystem.current.Click(field);
            Input.SetInputString(text);
            EngineLoop.Step();
        }

        private static string Shown(string name)
        {
            // Joins the texts of every legacy Text and TextMeshPro label under the object with
            // spaces. Contains checks can therefore find a message anywhere in a dialog. Equal
            // checks such as "gate_goal x3" need the row to hold exactly that text across its
            // labels. GameObject.Find sees only active objects, so the named object must be
            // showing.
            return string.Join(" ", GameObject.Find(name).GetComponentsInChildren<Text>().Select(t => t.text).Concat(GameObject.Find(name).GetComponentsInChildren<TMPro.TMP_Text>().Select(t => t.text)));
        }

        private GameObject PlaceTrigger()
        {
            // Places a trigger at the usual view point. It returns the object named Trigger1,
            // which is the new item only when it is the first trigger. Later calls in a test
            // ignore the result.
            ClickAt(1200, 540);
            Click("TriggerButton");
            return GameObject.Find("Trigger1");
        }

        /// <summary>
        /// The trigger lands away from the origin (x above 1), and the scene object and the
        /// exercise hold the same position. Undo removes the trigger from Triggers and only
        /// deactivates its object. Redo returns the same TmTrigger instance and reactivates the
        /// object.
        /// </summary>
        [Fact]
        public void AnItemPlacedWithAClickIsUndoneAndRedoneInTheExercise()
        {
            StartEditor(NewFile("Placed"));
            var item = PlaceTrigger();
            var trigger = Assert.Single(Exercise.Triggers);
            Assert.True(trigger.Position.x > 1f);
            Assert.Equal(item.transform.position, trigger.Position);

            Click("UndoButton");
            Assert.Empty(Exercise.Triggers);
            Assert.False(item.activeSelf);
            Click("RedoButton");
            Assert.Same(trigger, Assert.Single(Exercise.Triggers));
            Assert.True(item.activeSelf);
        }

        /// <summary>
        /// The model sits 5 m ahead of the asset's pivot. After AddComponents the BoxCollider is on
        /// the model object itself, with a zero center in the model's own space, so it is not
        /// shifted back by the offset. The component is instantiated through the DiContainer so its
        /// injected members are filled.
        /// </summary>
        [Fact]
        public void AnAssetsColliderFitsItsModelAwayFromItsPivot()
        {
            StartEditor(NewFile("Fitted"));
            var asset = Resolve<Zenject.DiContainer>().InstantiateComponent<TMSpecialComponents>(new GameObject("Asset"));
            asset.targetRendererObject = new GameObject("Model");
            asset.targetRendererObject.transform.SetParent(asset.transform, false);
            asset.targetRendererObject.transform.localPosition = new Vector3(0, 0, 5);
            asset.targetRendererObject.AddComponent<MeshRenderer>();

            asset.AddComponents();

            var box = asset.targetRendererObject.GetComponent<BoxCollider>();
            Assert.Equal((Vector3.zero, Vector3.one), (box.center, box.size));
        }

        /// <summary>
        /// Trace: moving to (4,1,10) and then deleting leaves no triggers. The first Undo restores
        /// the deleted trigger, the second returns it to the placed position, and Redo moves it to
        /// (4,1,10) again. Later, the undone scale stays on the redo stack until the rotate is
        /// executed. The rotate drops it, so the final Redo does nothing: size stays (1,1,1) and
        /// the angle stays at 90.
        /// </summary>
        [Fact]
        public void AMovedAndDeletedItemIsUndoneAndRedoneAndANewEditDropsTheUndoneOnes()
        {
            StartEditor(NewFile("Edited"));
            var item = PlaceTrigger();
            var trigger = Exercise.Triggers[0];
            var placed = trigger.Position;
            var editor = Resolve<ITrainingManagerEditorSceneService>();

            // The command carries both the old and the new position so that Undo can put the item
            // back.
            editor.Execute(new MoveItemCommand(item, placed, new Vector3(4, 1, 10)));
            Assert.Equal(new Vector3(4, 1, 10), trigger.Position);
            Click("Trigger1");
            Click("DeleteItemButton");
            Assert.Empty(Exercise.Triggers);
            Assert.False(item.activeSelf);
            editor.Undo();
            Assert.Same(trigger, Assert.Single(Exercise.Triggers));
            editor.Undo();
            Assert.Equal(placed, trigger.Position);
            editor.Redo();
            Assert.Equal(new Vector3(4, 1, 10), trigger.Position);

            editor.Execute(new ScaleItemCommand(item, item.transform.localScale, new Vector3(2, 2, 2)));
            editor.Undo();
            editor.Execute(new RotateItemCommand(item, item.transform.rotation, Quaternion.Euler(0, 90, 0)));
            editor.Redo();
            Assert.Equal(new Vector3(1, 1, 1), trigger.Size);
            Assert.Equal(90f, trigger.Angle.y, 3);
        }

        /// <summary>
        /// A 200-pixel drag to the right along screen x moves the trigger more than 5 m along world
        /// x. Its z stays equal to 3 decimals. One Undo returns it exactly to where it was placed.
        /// </summary>
        [Fact]
        public void AnItemDraggedWithTheMoveGizmoMovesInTheExerciseAsAnEditThatCanBeUndone()
        {
            StartEditor(NewFile("Dragged"));
            var item = PlaceTrigger();
            var placed = Exercise.Triggers[0].Position;
            Edit("Trigger1", "MoveItemButton", 200);

            Assert.True(Exercise.Triggers[0].Position.x > placed.x + 5f);
            Assert.Equal(placed.z, Exercise.Triggers[0].Position.z, 3);
            Click("UndoButton");
            Assert.Equal(placed, Exercise.Triggers[0].Position);
        }

        /// <summary>
        /// The item's option clicked, its gizmo dragged across by the pixels and the edit ended.
        /// </summary>
        private static void Edit(string item, string option, float pixels)
        {
            // Selects the item and picks the edit mode, then presses the left button at the view
            // point and steps so the gizmo grabs. It moves only along x by the pixels and steps
            // again, then releases the button and ends the edit with EndEdit.
            Click(item);
            Click(option);
            Input.SetMousePosition(new Vector3(1200, 540, 0));
            Input.SetMouseButton(0, true);
            EngineLoop.Step();
            Input.SetMousePosition(new Vector3(1200 + pixels, 540, 0));
            EngineLoop.Step();
            Input.SetMouseButton(0, false);
            Press("EndEdit");
        }

        /// <summary>
        /// Here a 90-pixel rotate drag comes out as 90 degrees about y, and a 100-pixel scale drag
        /// as size (2,2,2). Two Undo clicks reverse both edits, back to size 1 and angle 0.
        /// </summary>
        [Fact]
        public void AnItemIsTurnedAndScaledFromItsOptionsAsEditsThatCanBeUndone()
        {
            StartEditor(NewFile("Turned"));
            PlaceTrigger();
            var trigger = Exercise.Triggers[0];
            Edit("Trigger1", "RotateItemButton", 90);
            Edit("Trigger1", "ScaleItemButton", 100);

            Assert.Equal(90f, trigger.Angle.y, 3);
            Assert.Equal(new Vector3(2, 2, 2), trigger.Size);
            Click("UndoButton");
            Click("UndoButton");
            Assert.Equal(new Vector3(1, 1, 1), trigger.Size);
            Assert.Equal(0f, trigger.Angle.y, 3);
        }

        /// <summary>
        /// After Trigger1 is deleted, the freed name is not reused. The third trigger becomes
        /// Trigger3, so the remaining triggers are Trigger2 and Trigger3 in that order.
        /// </summary>
        [Fact]
        public void ANewItemTakesTheFirstNumberFromItsKindsCountThatNoneHolds()
        {
            StartEditor(NewFile("Named"));
            PlaceTrigger();
            PlaceTrigger();
            Click("Trigger1");
            Click("DeleteItemButton");
            PlaceTrigger();

            Assert.Equal(new[] { "Trigger2", "Trigger3" }, Exercise.Triggers.Select(t => t.Name));
        }

        /// <summary>
        /// Without a product root setting, PalletButton cannot be clicked. After Config is set to
        /// ProductRoot=LOGSIM, it stays set for both later starts in this test. The pallet is
        /// moved, deleted and brought back by Undo, so the save must write its moved position, and
        /// reopening finds Pallet1 there.
        /// </summary>
        [Fact]
        public void APalletPlacedInALogSimProductFollowsItsEditsAndComesBackWhenOpened()
        {
            var file = NewFile("Pallets");
            StartEditor(file);
            ClickAt(1200, 540);
            Assert.False(EventSystem.current.Click("PalletButton"));
            Scene.Dispose();
            EngineLoop.Reset();

            Config = new[] { "ProductRoot=LOGSIM" };
            StartEditor(file);
            ClickAt(1200, 540);
            Click("PalletButton");
            var pallet = Assert.Single(Exercise.Pallets);
            var placed = pallet.Position;
            Edit("Pallet1", "MoveItemButton", 200);
            var moved = pallet.Position;
            Assert.True(moved.x > placed.x + 3f);
            Click("DeleteItemButton");
            Assert.Empty(Exercise.Pallets);
            Click("UndoButton");
            Click("SaveButton");
            Scene.Dispose();
            EngineLoop.Reset();

            StartEditor(file);
            Assert.Equal("Pallet1", Assert.Single(Exercise.Pallets).Name);
            Assert.Equal(moved, GameObject.Find("Pallet1").transform.position);
        }

        [Fact]
        public void TheValidationNamesTheItemsWithAMissingScriptAndTheFreeRoutesThatBreakTheirRules()
        {
            // The script names a .mojo file that does not exist beside the exercise. It is put
            // into the spawn point just before its InitialSpawnPoint element. It is also put into
            // a new pallet P1, inserted before Triggers.
            var script = "<Scripts><TMScript><FileName>none.mojo</FileName><MethodName>OnEnter</MethodName></TMScript></Scripts>";
            StartEditor(TMExerciseVariant("Demo", "Validated", s => s.Replace("<InitialSpawnPoint>", script + "<InitialSpawnPoint>")
                .Replace("<Triggers>", "<Pallets><TMPallet><Name>P1</Name>" + script + "</TMPallet></Pallets><Triggers>")));
            Click("ValidateButton");
            Assert.Contains("A script file of a spawn point is missing: Start", Shown("TMRuntimeDialog"));
            // The spawn point's scripts are cleared directly in the model so that the next
            // validation is checked against the pallet's problem.
            Exercise.SpawnPoints[0].Scripts.Clear();
            Click("ValidateButton");
            Assert.Contains("A script file of a pallet is missing: P1", Shown("TMRuntimeDialog"));
            Exercise.Pallets[0].Scripts.Clear();

            // A free route drawn by two clicks, then renamed and given an unclosed call through
            // the manager's methods. Validation reports it by its route name, Walker.
            ClickAt(1000, 540);
            Click("FreeRouteButton");
            ClickAt(1000, 700);
            Press("EndEdit");
            var routes = Resolve<TrainingManagerEditorFreeRouteManager>();
            routes.setRouteName(Exercise.FreeRoutes[0], "Walker");
            routes.updateMojoScriptsInManager(Exercise.FreeRoutes[0], "Logger.Log(");
            Click("ValidateButton");
            Assert.Contains("A free route's script does not compile: Walker", Shown("TMRuntimeDialog"));
        }

        /// <summary>
        /// The typed count 2 becomes Repetitions 2. The table row shows the alias followed by "x"
        /// and the count, and storing the goal closes the goals dialog.
        /// </summary>
        [Fact]
        public void AGoalSetInTheGoalsDialogJoinsTheExerciseAndItsTable()
        {
            StartEditor(NewFile("Goals"));
            Click("GoalsButton");
            Type("GoalAliasField", "gate_goal");
            Type("GoalTextField", "Gate reached");
            Type("GoalCountField", "2");
            Click("StoreGoalButton");

            var goal = Assert.Single(Exercise.Goals);
            Assert.Equal(2, goal.Repetitions);
            Assert.Equal("gate_goal x2", Shown("GoalsTableItem0"));
            Assert.False(Resolve<TMDialogManager>().GoalsDialogInstance.activeSelf);
        }

        /// <summary>
        /// The count is typed as text, exactly as a user would enter it into the field.
        /// </summary>
        private static void StoreGoal(string alias, string count)
        {
            Click("GoalsButton");
            Type("GoalAliasField", alias);
            Type("GoalTextField", "Gate reached");
            Type("GoalCountField", count);
            Click("StoreGoalButton");
        }

        /// <summary>
        /// Counting starts from one. Trace: stored at 1, Decrease keeps 1, two Increase clicks give
        /// 3 (shown "x3"), and one Decrease gives 2 in the model. After Delete the row's buttons
        /// are gone, so IncreaseGoalButton cannot be clicked, and the exercise has no goals.
        /// </summary>
        [Fact]
        public void AGoalsRowCountsItsRepetitionsFromOneAndDeletesItFromTheExercise()
        {
            StartEditor(NewFile("GoalRow"));
            StoreGoal("gate_goal", "1");
            Click("GoalsTableItem0");
            Click("DecreaseGoalButton");
            Click("IncreaseGoalButton");
            Click("IncreaseGoalButton");
            Assert.Equal("gate_goal x3", Shown("GoalsTableItem0"));
            Click("DecreaseGoalButton");
            Assert.Equal(2, Assert.Single(Exercise.Goals).Repetitions);

            Click("DeleteGoalButton");
            Assert.False(EventSystem.current.Click("IncreaseGoalButton"));
            Click("ValidateButton");
            Assert.Empty(Exercise.Goals);
        }

        /// <summary>
        /// gate_goal (3) and cone_goal (1) are stored, and then the gate row is deleted. The goals
        /// dialog still lists gate_goal first. Choosing it adds it back with a count of 1, not 3,
        /// as the second row after cone_goal, and the saved file keeps that order.
        /// </summary>
        [Fact]
        public void AGoalDeletedFromTheTableIsChosenBackFromTheGoalsDialog()
        {
            var file = NewFile("Chosen");
            StartEditor(file);
            StoreGoal("gate_goal", "3");
            StoreGoal("cone_goal", "1");
            Click("GoalsTableItem0");
            Click("DeleteGoalButton");
            Click("GoalsButton");
            Assert.Equal("gate_goal", Shown("GoalsListItem0"));
            Click("GoalsListItem0");
            Click("ChooseGoalButton");
            Assert.False(Resolve<TMDialogManager>().GoalsDialogInstance.activeSelf);
            Assert.Equal("gate_goal x1", Shown("GoalsTableItem1"));
            Click("SaveButton");

            var saved = ExerciseTemplateDB.LoadExerciseTemplateFile(file, true).GetTemplate().TrainingManagerExercise;
            Assert.Equal(new[] { "cone_goal", "gate_goal" }, saved.Goals.Select(g => g.Alias));
        }

        [Fact]
        public void TheExerciseIsValidatedAndSavedThenPlayed()
        {
            var file = NewFile("Saved");
            StartEditor(file);
            // An empty exercise fails validation because it has no spawn point.
            Click("ValidateButton");
            Assert.Contains("The exercise has no spawn point", Shown("TMRuntimeDialog"));

            ClickAt(1200, 540);
            Click("SpawnPointButton");
            Click("GoalsButton");
            Type("GoalAliasField", "saved_goal");
            Type("GoalTextField", "Gate reached");
            Type("GoalCountField", "1");
            Click("StoreGoalButton");
            Click("SaveButton");
            // The save message quotes the exercise name, which comes from the file name.
            Assert.Contains("Exercise saved \"Saved\"", Shown("TMRuntimeDialog"));
            var spawn = Exercise.SpawnPoints[0].Position;

            Scene.Dispose();
            EngineLoop.Reset();
            // The same file is started as a played exercise, not in the editor, with a 60-second
            // session. The loaded goals must match what was saved, and the main vehicle's model
            // must stand at the saved spawn position.
            Editor = false;
            StartLoaded(Mode.TrainingManager, "TMFilePath=" + file, "SCENARIO=Circuit", "VEHICLE_TYPE=Car", "SESSION_TIME=60");
            var played = Resolve<IContextService>().CurrentExerciseConfiguration.ExerciseTemplate.TrainingManagerExercise;
            Assert.Equal("saved_goal", Assert.Single(played.Goals).Alias);
            Assert.Equal(spawn, Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Model3D.transform.position);
        }

        /// <summary>
        /// The circuit line's start click and one more click give 2 nodes. The free route's start
        /// click and two more clicks give 3. Drawing them records no collision infraction.
        /// </summary>
        [Fact]
        public void ACircuitLineAndAFreeRouteDrawnWithClicksAreSavedWithTheExercise()
        {
            var file = NewFile("Lines");
            StartEditor(file);
            ClickAt(1200, 540);
            Click("CircuitLineButton");
            ClickAt(1200, 700);
            Press("EndEdit");
            ClickAt(700, 540);
            Click("FreeRouteButton");
            ClickAt(700, 700);
            ClickAt(600, 800);
            Press("EndEdit");
            Click("SaveButton");

            var saved = ExerciseTemplateDB.LoadExerciseTemplateFile(file, true).GetTemplate().TrainingManagerExercise;
            Assert.Equal(2, Assert.Single(saved.CircuitLines).lineData.nodeSettingsSerializable.Count);
            Assert.Equal(3, Assert.Single(saved.FreeRoutes).routeData.nodeSettingsSerializable.Count);
            Assert.Equal(0, Resolve<IInfractionService>().Count(InfractionId.Collision));
        }

        /// <summary>
        /// A copy of the Routes exercise (its circuit line 1 and its walker's free route 7) under
        /// the name, changed by the edit.
        /// </summary>
        private static string RoutesVariant(string name, System.Func<string, string> edit)
        {
            // Passing tm => tm gives an unchanged copy under the new name.
            return TMExerciseVariant("Routes", name, edit);
        }

        /// <summary>
        /// A node's options panel closed as a click on the view closes it.
        /// </summary>
        private static void ClosePanel()
        {
            ClickAt(1200, 540);
        }

        /// <summary>
        /// Node 1 of route 7 opens the walker's panel with its name. Text typed into the OnHit
        /// field is taken up when the panel closes. The valid script is saved as a file in a
        /// "scripts" folder next to the .tm file, under the name the route's script entry records.
        /// The loop toggle is saved too.
        /// </summary>
        [Fact]
        public void AFreeRoutesScriptTypedInItsNodesPanelIsValidatedAndSavedInItsFolder()
        {
            var file = RoutesVariant("WalkerScript", tm => tm.Replace("<SpawnPoints>", "<Goals><TMGoal><Alias>walker_goal</Alias><Repetitions>1</Repetitions></TMGoal></Goals><SpawnPoints>"));
            StartEditor(file);
            Assert.Equal("FreeRoutePedestrian", Exercise.FreeRoutes[0]._character.gameObject.name);

            Click("tmFreeRouteNode_1_fromRoute_7");
            Assert.Equal("Walker", GameObject.Find("RouteNameField").GetComponent<TMPro.TMP_InputField>().text);
            Type("OnHit", "Logger.Log(");
            ClosePanel();
            Click("ValidateButton");
            Assert.Contains("A free route's script does not compile: Walker", Shown("TMRuntimeDialog"));

            Click("tmFreeRouteNode_1_fromRoute_7");
            Type("OnHit", "Logger.Log(\"Walker met\");");
            Click("LoopToggle");
            ClosePanel();
            Click("SaveButton");
            Assert.Contains("Exercise saved", Shown("TMRuntimeDialog"));
            Assert.DoesNotContain("does not compile", Shown("TMRuntimeDialog"));
            var saved = ExerciseTemplateDB.LoadExerciseTemplateFile(file, true).GetTemplate().TrainingManagerExercise.FreeRoutes[0].routeData;
            Assert.True(saved.loop);
            var script = Assert.Single(saved.Scripts);
            Assert.Equal("Logger.Log(\"Walker met\");", File.ReadAllText(Path.Combine(Path.GetDirectoryName(file), "scripts", script.FileName)));
        }

        /// <summary>
        /// Setting TMP_Dropdown.value raises its change event as a user's choice would. The int
        /// cast assumes the dropdown's option order matches the AssetType values. Each type swaps
        /// both the character and the route's prefab name: vehicle gives FreeRouteCRV and ball
        /// gives FreeRouteBall.
        /// </summary>
        [Fact]
        public void AFreeRoutesEntityTypeChangedInItsNodesPanelGivesTheRouteACharacterOfThatType()
        {
            StartEditor(RoutesVariant("EntityType", tm => tm));
            var route = Exercise.FreeRoutes[0];
            Click("tmFreeRouteNode_1_fromRoute_7");
            var type = GameObject.Find("EntityTypeDropdown").GetComponent<TMPro.TMP_Dropdown>();
            type.value = (int)AssetType.vehicle;
            Assert.Equal(AssetType.vehicle, route._character.type);
            Assert.Equal("FreeRouteCRV", route.routeData.prefab);
            type.value = (int)AssetType.ball;
            Assert.Equal(AssetType.ball, route._character.type);
            Assert.Equal("FreeRouteBall", route.routeData.prefab);
        }

        /// <summary>
        /// Node 1 of route 1 belongs to the circuit line, although it shares the free-route node
        /// prefix. Return is pressed and released around one step to submit the typed width. The
        /// renderer is found by the name ending _Route_1.
        /// </summary>
        [Fact]
        public void ALinesWidthAndColourAreSetFromItsNodeAndSaved()
        {
            var file = RoutesVariant("LineSettings", tm => tm);
            StartEditor(file);
            Click("tmFreeRouteNode_1_fromRoute_1");
            Type("LineWidthField", "0.5");
            Input.SetKey(KeyCode.Return, true);
            EngineLoop.Step();
            Input.SetKey(KeyCode.Return, false);
            Click("RedColorButton");

            var line = Object.FindObjectsOfType<CircuitLineRenderer>().Single(r => r.name.EndsWith("_Route_1"))._unityEngineLineRender;
            Assert.Equal(0.5f, line.startWidth);
            Assert.Equal(Color.red, line.material.color);
            Click("SaveButton");
            var saved = ExerciseTemplateDB.LoadExerciseTemplateFile(file, true).GetTemplate().TrainingManagerExercise.CircuitLines[0].lineData;
            Assert.Equal(0.5f, saved.lineWidth);
            Assert.Equal(Color.red, saved.lineColor);
        }

        /// <summary>
        /// A line drawn before the Open is gone afterwards: only the opened exercise's renderer
        /// exists, and its walker character is active. A line drawn after the Open is saved
        /// together with the opened one, giving 2 lines.
        /// </summary>
        [Fact]
        public void AnOpenedExercisesLinesAndFreeRoutesAreDrawnAndSavedWithNewOnes()
        {
            var file = NewFile("OpenLines");
            StartEditor(file);
            ClickAt(1200, 540);
            Click("CircuitLineButton");
            ClickAt(1200, 700);
            Press("EndEdit");
            try
            {
                SFB.StandaloneFileBrowser.ChosenPath = RoutesVariant("OpenedLines", tm => tm);
                Click("OpenButton");
            }
            finally
            {
                SFB.StandaloneFileBrowser.ChosenPath = null;
            }
            Assert.Equal(new[] { "CircuitLineRenderer(Clone)_Route_1" }, Object.FindObjectsOfType<CircuitLineRenderer>().Select(r => r.name));
            Assert.True(Exercise.FreeRoutes[0]._character.gameObject.activeInHierarchy);

            ClickAt(700, 540);
            Click("CircuitLineButton");
            ClickAt(700, 700);
            Press("EndEdit");
            Click("SaveButton");
            // The save goes to the editing service's ExercisePath under the opened exercise's
            // name, not to the path chosen in the browser.
            var saved = ExerciseTemplateDB.LoadExerciseTemplateFile(Editing.ExercisePath + "/OpenedLines.tm", true).GetTemplate().TrainingManagerExercise;
            Assert.Equal(2, saved.CircuitLines.Count);
            Assert.Equal("Walker", Assert.Single(saved.FreeRoutes).routeData.name);
        }

        /// <summary>
        /// The point (-3, 0, 19.5) is near the line's end. The inserted node takes index 1 between
        /// node 0 and node 2 and sits at (-3, 0, 20), not where the point was given.
        /// </summary>
        [Fact]
        public void AClickNearALinesEndInsertsANodeAtThatEnd()
        {
            StartEditor(RoutesVariant("LineEnd", tm => tm));
            Resolve<TrainingManagerEditorCircuitLinesManager>().insertNodeInPoint(Exercise.CircuitLines[0], new Vector3(-3f, 0f, 19.5f));

            var nodes = Exercise.CircuitLines[0].lineData.nodes;
            Assert.Equal(new[] { "tmFreeRouteNode_0_fromRoute_1", "InsertedNode_1_fromRoute_1", "tmFreeRouteNode_2_fromRoute_1" }, nodes.Select(n => n.name));
            Assert.Equal(new Vector3(-3f, 0f, 20f), nodes[1].transform.position);
        }

        /// <summary>
        /// Likewise, (5, 0, 0.2) near the route's start gives a node at (5, 0, 0), inserted at
        /// index 1.
        /// </summary>
        [Fact]
        public void AClickNearAFreeRoutesStartInsertsANodeAtThatStart()
        {
            StartEditor(RoutesVariant("RouteStart", tm => tm));
            Resolve<TrainingManagerEditorFreeRouteManager>().insertNodeInPoint(Exercise.FreeRoutes[0], new Vector3(5f, 0f, 0.2f));

            var nodes = Exercise.FreeRoutes[0].routeData.nodes;
            Assert.Equal(new[] { "tmFreeRouteNode_0_fromRoute_7", "InsertedNode_1_fromRoute_7", "tmFreeRouteNode_2_fromRoute_7" }, nodes.Select(n => n.name));
            Assert.Equal(new Vector3(5f, 0f, 0f), nodes[1].transform.position);
        }

        /// <summary>
        /// The Routes exercise with its line through the points instead.
        /// </summary>
        private static string LineThrough(string name, params Vector3[] points)
        {
            var nodes = string.Concat(points.Select((p, i) => System.FormattableString.Invariant($"<circuitLineNode><id>{i}</id><belongingLineId>1</belongingLineId><nodePos><x>{p.x}</x><y>0</y><z>{p.z}</z></nodePos><isPartOfLineRenderPath>true</isPartOfLineRenderPath></circuitLineNode>")));
            // Each segment gets 10 floor points at k/10 from its start, k from 0 to 9, and the
            // last point is appended once. Example: (-5,0,0) to (5,0,0) gives x = -5, -4, ..., 4
            // and then 5, 11 points in all.
            var floor = string.Concat(points.Skip(1).SelectMany((p, i) => Enumerable.Range(0, 10).Select(k => Vector3.Lerp(points[i], p, k / 10f))).Append(points.Last()).Select(p => System.FormattableString.Invariant($"<floorPoint><x>{p.x}</x><y>0</y><z>{p.z}</z></floorPoint>")));
            // Singleline lets .*? cross newlines. The lazy match replaces everything from the
            // first <circuitLineNodes> to the first </floorPoints>, so the file must list nodes
            // before floor points, and the replacement keeps that order.
            return RoutesVariant(name, tm => System.Text.RegularExpressions.Regex.Replace(tm, "<circuitLineNodes>.*?</floorPoints>", "<circuitLineNodes>" + nodes + "</circuitLineNodes><floorPoints>" + floor + "</floorPoints>", System.Text.RegularExpressions.RegexOptions.Singleline));
        }

        /// <summary>
        /// The straight line from x -5 to 5 passes through the origin and gives one collision. The
        /// bent line (5,-10) to (5,10) to (-10,10) has bounds from x -10 to 5 and z -10 to 10 that
        /// take in the origin. The line itself stays 5 away from the origin, and it gives none.
        /// </summary>
        [Theory]
        [InlineData(false, 0)]
        [InlineData(true, 1)]
        public void AnEditorsLineCollidesWithTheCarOnlyWhereItIsNotWhereItsBoundsAre(bool underTheCar, int collisions)
        {
            StartEditor(underTheCar ? LineThrough("LineUnderCar", new Vector3(-5, 0, 0), new Vector3(5, 0, 0)) : LineThrough("BentLine", new Vector3(5, 0, -10), new Vector3(5, 0, 10), new Vector3(-10, 0, 10)));
            Run(10);

            Assert.Equal(collisions, Resolve<IInfractionService>().Count(InfractionId.Collision));
        }

        [Fact]
        public void AnExerciseOfAScenarioTheProductDoesNotOfferIsNotOpened()
        {
            // Only the scenario attribute value is swapped, from Circuit to Quarry.
            var quarry = TMExerciseVariant("Demo", "OpenQuarry", s => s.Replace("value=\"Circuit\"", "value=\"Quarry\""));
            var circuit = TMExerciseVariant("Demo", "OpenCircuit", s => s);
            StartEditor(NewFile("Open"));
            try
            {
                SFB.StandaloneFileBrowser.ChosenPath = quarry;
                // Calls the dialog manager's file list directly for the exercise media type,
                // rather than through OpenButton.
                Resolve<TMDialogManager>().OpenFileList((int)MediaType.Exercise);
                EngineLoop.Step();
                Assert.Contains("The exercise's scenario is not offered by this product", Shown("TMRuntimeDialog"));
                // The refused file leaves the current exercise in place, still the one named Open.
                Assert.Equal("Open", Editing.Exercise.Id);

                SFB.StandaloneFileBrowser.ChosenPath = circuit;
                Resolve<TMDialogManager>().OpenFileList((int)MediaType.Exercise);
                EngineLoop.Step();
                Assert.Equal("OpenCircuit", Editing.Exercise.Id);
                Assert.Equal("tm_demo_goal_gate x1", Shown("GoalsTableItem0"));
            }
            finally
            {
                SFB.StandaloneFileBrowser.ChosenPath = null;
            }
        }

        [Fact]
        public void AnExerciseOfAnotherProductOpenedConvertedBecomesThisProducts()
        {
            // The product element is changed from ST to LOGSIM.
            var other = TMExerciseVariant("Demo", "OpenOther", s => s.Replace("<Product>ST<", "<Product>LOGSIM<"));
            StartEditor(NewFile("Convert"));
            try
            {
                SFB.StandaloneFileBrowser.ChosenPath = other;
                Click("OpenButton");
                // Opening a file of another product changes nothing until ConfirmButton is
                // clicked. It then opens with its product set to ST.
                Assert.Equal("Convert", Editing.Exercise.Id);
                Click("ConfirmButton");
                Assert.Equal("OpenOther", Editing.Exercise.Id);
                Assert.Equal("ST", Exercise.Product);
            }
            finally
            {
                SFB.StandaloneFileBrowser.ChosenPath = null;
            }
        }

        /// <summary>
        /// Two lanes: the first three points along z, its connector turning right into the second.
        /// </summary>
        private void StartWithLanes()
        {
            // Start is used in place of StartLoaded so that the lanes can be swapped in mid-load.
            Editor = true;
            Start(Mode.TrainingManager, "TMFilePath=" + NewFile("Route"), "SCENARIO=Circuit", "VEHICLE_TYPE=Car");
            bool loaded = false;
            // Subscribed before any frame runs, so the completion event cannot pass unseen.
            Resolve<IOrchestrator>().OnLoadComplete += () => loaded = true;
            RunUntil(() => Object.FindObjectOfType<TSMainManager>() != null);
            var first = new TSLaneInfo { points = Points(new Vector3(0, 0, 0), new Vector3(0, 0, 10), new Vector3(0, 0, 20)) };
            first.connectors = new[] { new TSLaneConnector { nextLane = 1, direction = TSLaneConnector.Direction.Right, points = Points(new Vector3(0, 0, 20), new Vector3(5, 0, 25)) } };
            var second = new TSLaneInfo { points = Points(new Vector3(5, 0, 25), new Vector3(15, 0, 25), new Vector3(25, 0, 25)) };
            // The lanes are replaced once TSMainManager exists but before loading completes. The
            // first lane runs from z 0 to 20, and its connector, to lane index 1, turns right from
            // its last point to (5,0,25), where the second lane starts and runs to x 25.
            Object.FindObjectOfType<TSMainManager>().lanes = new[] { first, second };
            RunUntil(() => loaded);
        }

        private void StartRoute()
        {
            StartWithLanes();
            ClickAt(1200, 540);
            // Begins a user-vehicle route, which shows a clickable leaf marker on the lane points.
            Click("UserRouteButton");
        }

        private static TSPoints[] Points(params Vector3[] points)
        {
            return points.Select(p => new TSPoints { point = p }).ToArray();
        }

        private static void ClickLeaf<T>(Vector3 at) where T : Leaf
        {
            // The exact type test keeps a plain Leaf from matching an AlignLeaf at the same spot
            // when T is Leaf. Vector3 == compares approximately. The button's onClick is invoked
            // directly, bypassing screen hit tests.
            Object.FindObjectsOfType<T>().Single(l => l.GetType() == typeof(T) && l.transform.position == at).GetComponent<Button>().onClick.Invoke();
            EngineLoop.Step();
        }

        [Fact]
        public void AUserVehicleRouteIsBuiltFromTheLanesAndStartsTheExercise()
        {
            StartRoute();
            // Six align markers, one for each point of the two three-point lanes.
            Assert.Equal(6, Object.FindObjectsOfType<AlignLeaf>().Length);

            ClickLeaf<AlignLeaf>(new Vector3(0, 0, 10));
            ClickLeaf<AlignLeaf>(new Vector3(5, 0, 25));
            ClickLeaf<Leaf>(new Vector3(25, 0, 25));
            Click("ConfirmRouteButton");

            var route = Exercise.Routes.userVehicle;
            // The route runs from the start point to the chosen end. Each join repeats its point:
            // (0,0,20) ends the lane and starts the connector, and (5,0,25) ends the connector and
            // starts the second lane.
            Assert.Equal(new[] { new Vector3(0, 0, 10), new Vector3(0, 0, 20), new Vector3(0, 0, 20), new Vector3(5, 0, 25), new Vector3(5, 0, 25), new Vector3(15, 0, 25), new Vector3(25, 0, 25) }, route.Select(p => p.position));
            // The first point of the connector carries its right turn.
            Assert.Equal(RoutePoint.Direction.Right, route[2].direction);
            var spawn = Assert.Single(Exercise.SpawnPoints);
            // Confirming makes the route's first point the exercise's only spawn point, marked as
            // the initial one, and removes every marker.
            Assert.Equal(new Vector3(0, 0, 10), spawn.Position);
            Assert.True(spawn.InitialSpawnPoint);
            Assert.Empty(Object.FindObjectsOfType<Leaf>());
        }

        /// <summary>
        /// A left click on the screen where the marker of the route's tree at the point is drawn.
        /// </summary>
        private static void ClickMarker(Vector3 at)
        {
            var marker = Object.FindObjectsOfType<Leaf>().Single(l => l.transform.position == at);
            // ScreenPoint returns a nullable; .Value throws if the marker has no screen point.
            // Each press and release gets its own step.
            Input.SetMousePosition(UIRenderer.ScreenPoint(marker.transform).Value);
            Input.SetMouseButton(0, true);
            EngineLoop.Step();
            Input.SetMouseButton(0, false);
            EngineLoop.Step();
        }

        [Fact]
        public void ARouteIsMadeByClickingItsMarkersWhereTheScreenShowsThem()
        {
            StartRoute();
            ClickMarker(new Vector3(0, 0, 0));
            ClickMarker(new Vector3(0, 0, 20));
            Click("ConfirmRouteButton");

            // Clicking the first lane's first and last markers gives all three of its points, and
            // the spawn point lands at the route's start.
            Assert.Equal(new[] { new Vector3(0, 0, 0), new Vector3(0, 0, 10), new Vector3(0, 0, 20) }, Exercise.Routes.userVehicle.Select(p => p.position));
            Assert.Equal(Vector3.zero, Assert.Single(Exercise.SpawnPoints).Position);
        }

        [Fact]
        public void TheRouteOfAnExerciseOpenedInTheEditorIsDrawn()
        {
            StartEditor(TMExerciseVariant("Demo", "DrawnRoute", tm => tm));
            AssertRouteDrawn();
            try
            {
                // The opened variant moves a point from x 200 to 180, so the redraw must follow
                // the new route.
                SFB.StandaloneFileBrowser.ChosenPath = TMExerciseVariant("Demo", "OpenedRoute", s => s.Replace("<x>200</x>", "<x>180</x>"));
                Click("OpenButton");
                AssertRouteDrawn();
            }
            finally
            {
                SFB.StandaloneFileBrowser.ChosenPath = null;
            }
        }

        private void AssertRouteDrawn()
        {
            var route = Exercise.Routes.userVehicle.Select(p => p.position).ToArray();
            // Exactly one active RouteVisor is expected. Its LineRenderer must hold the route's
            // points in order.
            var line = Object.FindObjectsOfType<RouteVisor>().Single(v => v.gameObject.activeInHierarchy).GetComponent<LineRenderer>();
            var drawn = new Vector3[line.positionCount];
            line.GetPositions(drawn);
            Assert.Equal(route, drawn);
            // Point markers stand only at the route's first and last points; they are sorted by
            // their index in the route before comparing.
            Assert.Equal(new[] { route.First(), route.Last() }, Object.FindObjectsOfType<PointLeaf>().Select(l => l.transform.position).OrderBy(p => System.Array.IndexOf(route, p)));
        }

        [Fact]
        public void ARouteStartedOnTheLastPointOfALaneGoesOnOnlyByItsConnectors()
        {
            StartRoute();
            // Starting on the lane's last point allows only the connector. One
            // LaneWithOnlyStartNode appears, with a single leaf at the connector's end.
            ClickLeaf<AlignLeaf>(new Vector3(0, 0, 20));

            Assert.Single(Object.FindObjectsOfType<LaneWithOnlyStartNode>());
            Assert.Equal(new Vector3(5, 0, 25), Assert.Single(Object.FindObjectsOfType<Leaf>()).transform.position);
            ClickLeaf<AlignLeaf>(new Vector3(5, 0, 25));
            Assert.Equal(new[] { new Vector3(15, 0, 25), new Vector3(25, 0, 25) }, Object.FindObjectsOfType<Leaf>().Select(l => l.transform.position).OrderBy(p => p.x));
            ClickLeaf<Leaf>(new Vector3(15, 0, 25));
            Click("ConfirmRouteButton");
            // The route repeats both join points, as before, and ends at the second lane's middle
            // point.
            Assert.Equal(new[] { new Vector3(0, 0, 20), new Vector3(0, 0, 20), new Vector3(5, 0, 25), new Vector3(5, 0, 25), new Vector3(15, 0, 25) }, Exercise.Routes.userVehicle.Select(p => p.position));
        }

        [Fact]
        public void ATrafficRouteJoinsTheExercisesTrafficForItsVehiclesAndLeavesTheUserVehicleRoute()
        {
            StartWithLanes();
            // A traffic route for an ambulance. Run(4) gives its markers time to appear before
            // they are clicked.
            Resolve<TrainingManagerEditorSceneService>().CreateTrafficRoute(new[] { VehicleFactory.TrafficVehicleInfo.Id.Ambulance });
            Run(4);
            ClickLeaf<AlignLeaf>(new Vector3(5, 0, 25));
            ClickLeaf<Leaf>(new Vector3(25, 0, 25));
            Click("ConfirmRouteButton");

            var traffic = Assert.Single(Exercise.Routes.traffic);
            // The route is stored among the exercise's traffic with its vehicle type ids, leaving
            // the user vehicle route empty and adding no spawn point.
            Assert.Equal(new[] { (int)VehicleFactory.TrafficVehicleInfo.Id.Ambulance }, traffic.info.vehicleType);
            Assert.Equal(new[] { new Vector3(5, 0, 25), new Vector3(15, 0, 25), new Vector3(25, 0, 25) }, traffic.Select(p => p.position));
            Assert.False(Exercise.Routes.userVehicle.HasPoints);
            Assert.Empty(Exercise.SpawnPoints);
        }
    }
}
