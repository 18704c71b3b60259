/*
 * Recolors the line the manager reports as selected whenever the picker's color changes; the
 * handler is attached in Start and detached on destroy.
 */
using TellaDor.Services.TrainingManager;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class ColorPreview : MonoBehaviour 
{
    public Graphic previewGraphic;
    public ColorPickerTM colorPicker;
    [Inject] TrainingManagerEditorCircuitLinesManager _lineManager;

    void Start () 
    {
        colorPicker.onColorChanged += OnColorChanged;
    }

    public void OnColorChanged(Color c)
    {
        _lineManager.setLineRendererColor(_lineManager.getSelectedLine(), c);
    }

    void OnDestroy()
    {
        // Skips unsubscribing if the picker has already been destroyed.
        if(colorPicker != null)
        {
            colorPicker.onColorChanged -= OnColorChanged;
        }
    }
}
