/*
 * Stands in for a popup panel and builds the real one from a prefab through the GUI service when
 * it is first needed. Reading popupPanel creates the panel if none exists, so Show, Close and
 * firtSelectedObject all lead to creation. GoBack and GoFront read the field directly and do
 * nothing before creation. Close closes the panel, destroys its game object and clears the
 * reference, so the next use builds a fresh panel.
 */
using UnityEngine;
using TellaDor.Services;
using TellaDor.Singleton.Utils;
using UnityEngine.EventSystems;
using System;

namespace TellaDor.HUD
{
public class ProxyPopup : IPopupPanel, IStackable
{
    private IPopupPanel m_popupPanel;
    private string prefabName;
    public IGUIService guiManager { get; set; }

    public IPopupPanel popupPanel
    {
        get { return ObjectUtil.IsNotNull(m_popupPanel) ? m_popupPanel : CreatePopup(prefabName); }
        private set { m_popupPanel = value; }
    }

    public ProxyPopup(IGUIService guiManager, string prefabName)
    {
        this.guiManager = guiManager;
        this.prefabName = prefabName;
    }

    public void Show(IPopupData data)
    {
        if (!ObjectUtil.IsNotNull(popupPanel))
            popupPanel = CreatePopup(prefabName);
        popupPanel.Show(data);
    }

    public void Show(IPopupData data, Func<string, bool> callback)
    {
        if (!ObjectUtil.IsNotNull(popupPanel))
            popupPanel = CreatePopup(prefabName);
        popupPanel.Show(data, callback);
    }

    public void Close()
    {
        if (ObjectUtil.IsNotNull(popupPanel))
        {
            popupPanel.Close();
            // The cast requires the panel to be a MonoBehaviour component, which holds for panels
            // obtained through GetComponent in CreatePopup.
            GameObject _gameObject = ((MonoBehaviour)popupPanel).gameObject;
            HUDTools.DestroyImmediate(_gameObject);
        }
        popupPanel = null;
    }

    public void GoBack()
    {
        if (ObjectUtil.IsNotNull(m_popupPanel))
            m_popupPanel.GoBack();
    }

    public void GoFront()
    {
        if (ObjectUtil.IsNotNull(m_popupPanel))
            m_popupPanel.GoFront();
    }

    #region Propiedades
    public GameObject firtSelectedObject
    {
        get { return popupPanel.firtSelectedObject; }
    }
    #endregion

    #region métodos
    protected IPopupPanel CreatePopup(string prefabName)
    {
        // The prefab needs a component implementing IPopupPanel; otherwise popup is null and the
        // next line throws.
        IPopupPanel popup = guiManager.CreatePrefab(prefabName).GetComponent(typeof(IPopupPanel)) as IPopupPanel;
        popup.guiManager = guiManager;
        // Storing the panel here lets later reads of popupPanel reuse this instance instead of
        // building another.
        popupPanel = popup;
        return popup;
    }
    #endregion
}
}
