/*
 * Popup data whose title and message come from the exercise template when both the configuration
 * and its template are non-null. Otherwise they fall back to the values last given to the setters.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.HUD
{
public class ExerciseParamsPopupData : PopUpData
{
    public Dictionary<string, string> Params;
    public IExerciseConfiguration ExerciseConfiguration;
    private string _title;
    public override string title 
    {
        get {
            if(ObjectUtil.IsNotNull(ExerciseConfiguration) && ObjectUtil.IsNotNull(ExerciseConfiguration.ExerciseTemplate))
                return ExerciseConfiguration.ExerciseTemplate.Title;
            else
                return _title;
        }
        // The setter always stores the value, but the getter returns it only while no exercise
        // template is reachable.
        set {
            _title = value;
        }
    }
    private string _message;
    public override string message 
    {
        get {
            if(ObjectUtil.IsNotNull(ExerciseConfiguration) && ObjectUtil.IsNotNull(ExerciseConfiguration.ExerciseTemplate))
                return ExerciseConfiguration.ExerciseTemplate.Description;
            else
                return _message;
        }
        set {
            _message = value;
        }
    }
}
}
