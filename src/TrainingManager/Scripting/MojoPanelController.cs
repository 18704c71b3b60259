using System.Collections.Generic;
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
        [Inject] private ITrainingManagerEditorGlobalService _tmGlobalService;

        public TMP_InputField tabPrefab;

        private readonly Dictionary<string, TMP_InputField> _tabs = new Dictionary<string, TMP_InputField>();
        private readonly List<string> _errors = new List<string>();

        public Dictionary<string, TMP_InputField> getTabs => _tabs;

        public void ReadScripts(List<TMScript> scripts)
        {
            foreach (var script in scripts)
            {
                var tab = Instantiate(tabPrefab, transform);
                tab.text = FileIO.ReadScript(System.IO.Path.GetDirectoryName(_tmGlobalService.ExercisePath), script.FileName);
                _tabs[script.MethodName] = tab;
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
            return _errors.Count == 0;
        }
    }
}
