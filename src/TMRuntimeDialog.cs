/*
 * Shows one popup panel in four forms: validation and save results, a generic message, and a
 * confirm/cancel dialog, each passing a localized title, texts, colour and icon to
 * InfoPopupController. Construct must run first, because it stores the services the show methods
 * use and calls Close, so the object starts hidden. Every show method reactivates the object
 * before showing its popup. ShowDialog swaps the close button for the option buttons, and Close
 * restores that default layout.
 */
using TrainingManager.UI;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using TellaDor.Services;
using System;
using UnityEngine.Events;


public partial class TMRuntimeDialog : MonoBehaviour
{
    [SerializeField]
    private InfoPopupController infoPopupController;
    [SerializeField] 
    private string okTitleText;
    [SerializeField]
    private string errorTitleText;
    [SerializeField]
    private string savedTitleText;
    [SerializeField]
    private Color okColor;
    [SerializeField]
    private Color errorColor;
    [SerializeField] 
    private Sprite okSprite;
    [SerializeField] 
    private Sprite errorSprite;
    [SerializeField] 
    private Sprite savedOkSprite;
    [SerializeField] 
    private Sprite savedErrorSprite;

    private ITrainingManagerEditorGlobalService _tmGlobalService;
    private ILocalizationService _localization;

    [SerializeField] 
    private GameObject options;
    [SerializeField] 
    private Button confirmButton;
    [SerializeField] 
    private Button cancelButton;
    [SerializeField] 
    private Button closeButton;

    public string OkTitleText => okTitleText;
    public string ErrorTitleText => errorTitleText;
    public Color OkColor => okColor;
    public Color ErrorColor => errorColor;
    public Sprite OkSprite => okSprite;
    public Sprite ErrorSprite => errorSprite;

    private UnityEvent ConfirmEvent => confirmButton.onClick;
    private UnityEvent CancelEvent => cancelButton.onClick;
    
    /// <summary>
    /// Zenject calls this on injection. The close button is wired once here. Calling Close leaves
    /// the panel hidden and in its plain, single-button layout.
    /// </summary>
    [Inject]
    public void Construct(ITrainingManagerEditorGlobalService globalService, ILocalizationService localizationService)
    {
        _tmGlobalService = globalService;
        _localization = localizationService;

        closeButton.onClick.AddListener(Close);
        Close();
    }

    /// <summary>
    /// The title is localized from the serialized key. Subtitle and content are empty, so only the
    /// title, the ok colour and the ok sprite appear.
    /// </summary>
    public void ShowValidationOkMessage()
    {
        gameObject.SetActive(true);
        var title = _localization.Get(okTitleText);
        infoPopupController.ShowPopup(title , "", "",  okColor, okSprite);
    }

    /// <summary>
    /// errorText is shown as given, without localization, as the subtitle.
    /// </summary>
    public void ShowValidationErrorMessage(string errorText)
    {
        gameObject.SetActive(true);
        var title = _localization.Get(errorTitleText);
        infoPopupController.ShowPopup(title, errorText, "",  errorColor, errorSprite);
    }

    /// <summary>
    /// The subtitle is the current exercise name in quotes, so the saved title is followed by, for
    /// example, "Route A".
    /// </summary>
    public void ShowExerciseSavedOk()
    {
        gameObject.SetActive(true);
        infoPopupController.ShowPopup( _localization.Get(savedTitleText), GetExerciseName(), "", okColor, savedOkSprite );
    }

    /// <summary>
    /// Uses the same saved title as the success case. The error goes in the content line, and the
    /// exercise name stays as the subtitle.
    /// </summary>
    public void ShowExerciseSavedError(string errorText)
    {
        gameObject.SetActive(true);
        infoPopupController.ShowPopup(_localization.Get(savedTitleText), GetExerciseName(), errorText,  errorColor, savedErrorSprite);
    }

    /// <summary>
    /// Resolves the exercise's title through the global service's locution lookup and wraps its
    /// Text in double quotes. A title whose text is Route A becomes "Route A" with the quotes
    /// included.
    /// </summary>
    private string GetExerciseName()
    {
        string exerciseName = "\"" + _tmGlobalService.GetLocution(_tmGlobalService.Exercise.Title).Text + "\"";
        return  exerciseName;
    }

    /// <summary>
    /// Generic entry point. A null titleColor or iconSprite is passed through unchanged to the
    /// popup controller.
    /// </summary>
    public void ShowPopup(string title, string subtitle, string content, Color? titleColor = null, Sprite iconSprite = null)
    {
        gameObject.SetActive(true);
        infoPopupController.ShowPopup(title, subtitle, content, titleColor, iconSprite);
    }

    /// <summary>
    /// RemoveAllListeners drops the callbacks from any earlier ShowDialog call, so old actions
    /// cannot fire again. Close is added before each callback, so the panel is hidden and reset
    /// before confirm or cancel runs. A callback that opens another popup therefore shows it on a
    /// freshly reset panel. The dialog always uses the error colour and sprite.
    /// </summary>
    public void ShowDialog(string title, string subtitle, string content, Action confirm, Action cancel)
    {
        gameObject.SetActive(true);
        
        closeButton.gameObject.SetActive(false);
        options.SetActive(true);
        
        ConfirmEvent.RemoveAllListeners();
        ConfirmEvent.AddListener(Close);
        ConfirmEvent.AddListener(confirm.Invoke);

        CancelEvent.RemoveAllListeners();
        CancelEvent.AddListener(Close);
        CancelEvent.AddListener(cancel.Invoke);

        infoPopupController.ShowPopup(title, subtitle, content,  errorColor, errorSprite);
    }

    /// <summary>
    /// Hides the popup, then brings back the single close button layout used by every non-dialog
    /// popup.
    /// </summary>
    public void Close()
    {
        infoPopupController.ClosePopup();
        
        options.SetActive(false);
        closeButton.gameObject.SetActive(true);
        gameObject.SetActive(false);
    }
}
