using TellaDor.Services;
using UnityEngine;
using Zenject;

/// <summary>
/// An options panel of the Training Manager editor: its rect, shown or hidden with its children.
/// </summary>
public class PanelController : MonoBehaviour
{
    [InjectOptional] protected ITrainingManagerEditorSceneService _tmSceneService;
    [InjectOptional] private IInputMapService _inputMapService;

    public GameObject panel;

    public Transform GetPanelTransform()
    {
        return transform;
    }

    public RectTransform GetPanelRectTransform()
    {
        return transform as RectTransform;
    }

    public void EnablePanelRecursively(bool enable)
    {
        gameObject.SetActive(enable);
    }

    protected void SetKeyboardMapEnabled(bool enable)
    {
        _inputMapService.SetKeyboardMapEnabled(enable);
    }
}
