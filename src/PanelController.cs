using System.Linq;
using TellaDor.Services;
using UnityEngine;
using Zenject;

/// <summary>
/// An options panel of the Training Manager editor: its window (the panel object, this one when
/// none is set), shown or hidden alone or with the panels inside it.
/// </summary>
public class PanelController : MonoBehaviour
{
    [InjectOptional] protected ITrainingManagerEditorSceneService _tmSceneService;
    [InjectOptional] private IInputMapService _inputMapService;

    public GameObject panel;

    private GameObject Window => panel != null ? panel : gameObject;

    public Transform GetPanelTransform()
    {
        return Window.transform;
    }

    public RectTransform GetPanelRectTransform()
    {
        return Window.transform as RectTransform;
    }

    public void EnablePanel(bool enable)
    {
        Window.SetActive(enable);
    }

    public bool PanelEnabled()
    {
        return Window.activeInHierarchy;
    }

    public void EnablePanelRecursively(bool enable)
    {
        foreach (var inner in Window.GetComponentsInChildren<PanelController>(true).Where(p => p != this))
        {
            inner.EnablePanel(enable);
        }
        EnablePanel(enable);
    }

    protected void SetKeyboardMapEnabled(bool enable)
    {
        _inputMapService.SetKeyboardMapEnabled(enable);
    }

    public void SetInputMapsEnabled(bool enable)
    {
        _inputMapService.SetKeyboardMapEnabled(enable);
        _inputMapService.SetMouseMapEnabled(enable);
    }
}
