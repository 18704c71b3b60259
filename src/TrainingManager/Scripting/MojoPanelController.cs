using System.Collections.Generic;
using System.IO;
using System.Linq;
using MojoSharp.Compilator;
using MojoSharp.IO;
using TellaDor.Services;
using TMPro;
using UnityEngine;
using Zenject;

namespace TrainingManager.Scripting
{
    /// <summary>
    /// Script tabs of an editor panel, one text field per script method, checked by compiling them.
    /// </summary>
    public class MojoPanelController : MonoBehaviour
    {
        [Inject] protected ITrainingManagerEditorGlobalService _tmGlobalService;

        public TMP_InputField tabPrefab;

        /// <summary>
        /// The methods whose tabs the panel has from the start.
        /// </summary>
        public string[] methods = new string[0];

        [System.NonSerialized]
        private readonly Dictionary<string, TMP_InputField> _tabs = new Dictionary<string, TMP_InputField>();
        [System.NonSerialized]
        private readonly List<string> _errors = new List<string>();

        public Dictionary<string, TMP_InputField> getTabs => _tabs;

        private void Awake()
        {
            foreach (var method in methods)
            {
                AddTab(method);
            }
        }

        /// <summary>
        /// Each script in the tab of its method; a script whose file is not written yet reads empty.
        /// </summary>
        public void ReadScripts(List<TMScript> scripts)
        {
            foreach (var script in scripts)
            {
                AddTab(script.MethodName).text = File.Exists(Path.Combine(_tmGlobalService.ExercisePath, "scripts", script.FileName)) ? FileIO.ReadScript(_tmGlobalService.ExercisePath, script.FileName) : string.Empty;
            }
        }

        public void ValidateScriptsInTabs()
        {
            _errors.Clear();
            foreach (var tab in _tabs.Where(t => !string.IsNullOrEmpty(t.Value.text)))
            {
                try
                {
                    new Compiler().Compile(tab.Value.text);
                }
                catch (Sprache.ParseException e)
                {
                    _errors.Add(tab.Key + ": " + e.Message);
                }
            }
        }

        public bool IsScriptsCodeOk()
        {
            ValidateScriptsInTabs();
            return _errors.Count == 0;
        }

        /// <summary>
        /// The exercise's scripts this panel edits, none for a panel of another object's scripts.
        /// </summary>
        protected virtual List<TMScript> ExerciseScripts => null;

        public void Restore()
        {
            ReadScripts(ExerciseScripts);
        }

        public void SaveScripts()
        {
            WriteScripts(ExerciseScripts);
        }

        /// <summary>
        /// Writes each tab's script into the exercise's scripts folder, as the file the exercise
        /// names for its method or as METHOD.mojo, and lists it in the exercise.
        /// </summary>
        protected void WriteScripts(List<TMScript> scripts)
        {
            var folder = _tmGlobalService.ExercisePath;
            foreach (var tab in _tabs)
            {
                var script = scripts.Find(s => s.MethodName == tab.Key) ?? new TMScript { FileName = tab.Key + ".mojo", MethodName = tab.Key };
                FileIO.WriteScript(tab.Value.text, folder, script.FileName);
                scripts.AddWithCheck(script);
            }
        }

        /// <summary>
        /// The tab for a script of the method, a new one empty until it is typed in.
        /// </summary>
        public TMP_InputField AddTab(string methodName)
        {
            if (_tabs.TryGetValue(methodName, out var open))
            {
                return open;
            }
            var tab = Instantiate(tabPrefab, transform);
            tab.name = methodName;
            _tabs[methodName] = tab;
            return tab;
        }
    }
}
