using System;
using System.Collections.Generic;
using System.Linq;
using Rewired;
using TellaDor.Configuration;
using TellaDor.SimulatorModes;
using UnityEngine;
using Xunit;
using Zenject;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Base of the tests that run the program: each starts from an empty engine.
    /// </summary>
    public abstract class EngineTest : IDisposable
    {
        /// <summary>
        /// The file of a Training Manager exercise in the streaming assets.
        /// </summary>
        protected static string TMExercise(string name)
        {
            return System.IO.Path.Combine(Application.streamingAssetsPath, "TrainingManager", name, name + ".tm");
        }

        /// <summary>
        /// A copy of a Training Manager exercise under another name, its scripts and locutions
        /// with it and its file changed by the edit.
        /// </summary>
        protected static string TMExerciseVariant(string source, string name, Func<string, string> edit)
        {
            var from = System.IO.Path.GetDirectoryName(TMExercise(source));
            var folder = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(from), name);
            foreach (var file in System.IO.Directory.GetFiles(from, "*", System.IO.SearchOption.AllDirectories).Where(f => !f.EndsWith(".tm")))
            {
                var target = System.IO.Path.Combine(folder, System.IO.Path.GetRelativePath(from, file).Replace(source + "_", name + "_"));
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(target));
                System.IO.File.Copy(file, target, true);
            }
            System.IO.File.WriteAllText(TMExercise(name), edit(System.IO.File.ReadAllText(TMExercise(source)).Replace("\"" + source + "\"", "\"" + name + "\"")));
            return TMExercise(name);
        }

        protected SceneContext Scene;

        /// <summary>
        /// Configuration values ("KEY=VALUE") the next start takes over Configuration.xml.
        /// </summary>
        protected string[] Config = new string[0];

        /// <summary>
        /// The mode the next menu start runs the exercise scene in.
        /// </summary>
        protected Mode MenuMode = Mode.Simulation;

        /// <summary>
        /// Whether the next start in the TrainingManager mode opens the editor.
        /// </summary>
        protected bool Editor;

        protected EngineTest()
        {
            EngineLoop.Reset();
        }

        protected SceneContext Start(Mode mode, params string[] parameters)
        {
            Scene = global::Program.Start(mode, Params(parameters), Params(Config), Editor);
            return Scene;
        }

        /// <summary>
        /// Starts the mode and runs until the orchestrator's load is complete.
        /// </summary>
        protected void StartLoaded(Mode mode, params string[] parameters)
        {
            Start(mode, parameters);
            bool loaded = false;
            Resolve<TellaDor.Services.IOrchestrator>().OnLoadComplete += () => loaded = true;
            RunUntil(() => loaded);
        }

        protected SceneContext StartMenu()
        {
            Scene = global::Program.StartMenu(Params(Config), MenuMode);
            return Scene;
        }

        /// <summary>
        /// A replay file recording an exercise with these parameters ("KEY=VALUE"), at its head.
        /// </summary>
        protected static string ReplayFile(params string[] parameters)
        {
            string path = System.IO.Path.GetTempFileName();
            var writer = new UnityEngine.Networking.NetworkWriter();
            var exercise = new TellaDor.ExerciseConfiguration(new TellaDor.ExerciseTemplate { Id = "FREE_PRACTICE" });
            new TellaDor.Services.Network.Messages.ExerciseParametersNetMessage(exercise, Params(parameters).ToDictionary(p => p.key, p => p.value)).Serialize(writer);
            System.IO.File.WriteAllBytes(path, writer.ToArray());
            return path;
        }

        private static List<Param> Params(string[] pairs)
        {
            return pairs.Select(p => p.Split('=')).Select(p => new Param { key = p[0], value = p[1] }).ToList();
        }

        protected T Resolve<T>()
        {
            return Scene.Container.Resolve<T>();
        }

        protected static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                EngineLoop.Step();
            }
        }

        protected static void RunUntil(Func<bool> condition, int maxFrames = 500)
        {
            for (int i = 0; i < maxFrames && !condition(); i++)
            {
                EngineLoop.Step();
            }
            Assert.True(condition(), "condition not met in " + maxFrames + " frames");
        }

        /// <summary>
        /// Sets the input action's value, then runs the frames.
        /// </summary>
        protected static void Set(string action, float value, int frames = 1)
        {
            ReInput.controllers.CustomControllers[0].SetAxisValue(ReInput.mapping.GetAction(action).id, value);
            Run(frames);
        }

        protected static void Press(string action)
        {
            Set(action, 1f);
            Set(action, 0f);
        }

        /// <summary>
        /// Places a 4 x 2 m trigger of the length given, tagged, at the position.
        /// </summary>
        protected static GameObject Trigger(string tag, Vector3 position, float length)
        {
            var trigger = new GameObject(tag) { tag = tag };
            var collider = trigger.AddComponent<BoxCollider>();
            collider.isTrigger = true;
            collider.size = new Vector3(4f, 2f, length);
            trigger.transform.position = position;
            return trigger;
        }

        public virtual void Dispose()
        {
            Scene?.Dispose();
            EngineLoop.Reset();
        }
    }
}
