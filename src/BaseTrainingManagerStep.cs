/*
 * Defines what every exercise setup step must do in a scene: InitializeInScene, Update and
 * FinalizeInScene are overridden by each step. GetOrder and ShouldAddStep let a caller sort and
 * filter the steps. LoadScripts compiles script files from the exercise folder given by the
 * injected TmService and attaches each one as a named method on a smart object.
 */
using MojoSharp.Compilator;
using MojoSharp.IO;
using MojoSharp.SmartObjects;
using TellaDor;
using TellaDor.Services;
using Sirenix.Serialization;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using TrainingManager;

public abstract class BaseTrainingManagerStep {

    #region VARIABLES

    [Inject] protected ITrainingManagerSceneService TmService;

    #endregion

    #region INITIALIZATION

    public abstract void InitializeInScene(IExerciseConfiguration exerciseConfiguration);
    public abstract void Update();    
    public abstract void FinalizeInScene();
    
    /// <summary>
    /// The base order value is 0; overrides return a different number, such as -1 in
    /// SpawnpointTMStep.
    /// </summary>
    public virtual int GetOrder() {
        return 0;
    }

    public virtual bool ShouldAddStep(IExerciseConfiguration exerciseConfiguration)
    {
        return true;
    }

    /// <summary>
    /// Reads the script file from the exercise folder and compiles it with a fresh Compiler on each
    /// call; exceptions are not caught here, and LoadScripts handles the parse errors.
    /// </summary>
    protected ByteCode GetCompiledCode(TMScript script) {
        var compiler = new Compiler();
        return compiler.Compile(FileIO.ReadScript(TmService.GetExerciseFolder(), script.FileName));
    }

    /// <summary>
    /// A script that fails to parse is logged and skipped, so the remaining scripts are still
    /// added; other exception types are not caught and stop the loop. The message names only the
    /// file when the smart object has no parent object, and adds the method and parent name
    /// otherwise.
    /// </summary>
    protected virtual void LoadScripts(SmartObject smartGo, List<TMScript> scripts, object optionalArgInOverride = null) {

        foreach (var script in scripts) {
            try {
                smartGo.AddMethod(script.MethodName, GetCompiledCode(script));
            } catch (Sprache.ParseException e) {
                string errorMessage="TM exercise parsing error in script ";
                string subMessage = smartGo.ParentObject == null? script.FileName : script.MethodName + " of " + smartGo.ParentObject.name + ".\nScript file name: " + script.FileName;
                Debug.LogError(errorMessage + subMessage);
            }
        }
    }

    #endregion

}
