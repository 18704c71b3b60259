using TellaDor.Services.TrainingManager;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TellaDor.Services;
using Zenject;
using UIWidgets;
using RouteCreator;
using TrainingManager.UI;

namespace TrainingManager
{
    public class CircuitLinePanelController : PanelController, IInitializable
    {
        #region variables privadas
        [Inject] private TrainingManagerEditorCircuitLinesManager _lineManager;

        [Inject] ITrainingManagerEditorGlobalService tmGlobalService;

        [Inject] ILocalizationService _localization;

        private bool _panelAdjusted = false; //We want to adjust the panel position so it fits into the screen. This flag will tell if the panel has been adjusted

        private CircuitLineController _underEditionLine ;
        #endregion

        #region variables privadas de inspector

        [SerializeField]
        private TMP_InputField lineWidthInputField;

        [SerializeField]
        private Slider slider;

        [SerializeField]
        private TMP_InputField alphaInputField;

        [SerializeField]
        private List<GameObject> _dynamicButtons;

        public List<GameObject> dynamicButtons {
            get {
                return _dynamicButtons;
            }
        }
        [SerializeField]
        private RectTransform _verticalLayoutRectTransf;

        public RectTransform verticalLayoutRextTransf {
            get {
                return _verticalLayoutRectTransf;
            }
        }
        #endregion

        /// <summary>
        /// Marked both as an inject method and as IInitializable, so it can run more than once.
        /// </summary>
        [Inject]
        public void Initialize()
        {
            _underEditionLine = _lineManager.getUnderEditModeLine();
            _tmSceneService.ItemOptionsPanel = this;

        }

        private void Start()
        {
            SetKeyboardMapEnabled(false);
            alphaInputField.text = 0.ToString();
            // Extension buttons are shown only for end nodes of the line.
            bool isFirstOrLast = _lineManager._selectedNode.isTheFirst() || _lineManager._selectedNode.isTheLast();
            _dynamicButtons.ForEach(button => {
                button.SetActive(isFirstOrLast);
            });


        }

        #region panel options button handlers
        /// <summary>
        /// Mostrar las flechas direccionales para mover el nodo
        /// </summary>
        public virtual void ShowMoveGizmo()
        {
            _lineManager._selectedNode.setNodeUIClickable(false);
            _tmSceneService.ShowMoveGizmo(_lineManager._selectedNode.gameObject);
        }

        public void deleteLine()
        {
            _lineManager.deleteCircuitLine( _lineManager.getLineFromLineId(_lineManager.getLineIdFromSelectedNode()));
        }

        private void OnDestroy()
        {
            if( _lineManager.getUnderEditModeLine().IsNotNull())
            {
                _lineManager.getUnderEditModeLine().editionStatus = false;
            }
            
        }

       
        public void adjustEditItemPanelToScreen()
        {
            // Adjusts only once per panel; later calls return without moving it.
            if (_panelAdjusted)
                return;
            Vector3 pixelCoorsMousePosOnClick = _lineManager._selectedNode.pixelCoorsMousePosOnClick;
            Rect buttonRect = (transform as RectTransform).rect; //Siendo transform el EditPanel que aparece cuando se pulsa el boton derecho del raton, podemos obtener su rectangulo
            Rect panelRect = panel.GetComponent<RectTransform>().rect;//Panel es el boton en la parte inferior derecha de la pantalla. Hecho publico para asociar perfil de gabinete desde inspector
            //El ancho del rectangulo donde aparece el panel es la suma del ancho del panel sin escalar y el ancho escalado del panel
            float rectWidth = buttonRect.width + panelRect.width * panel.transform.localScale.y;
            float rectHeight = Mathf.Abs(panel.transform.localPosition.y) + panelRect.height * panel.transform.localScale.y;
            // If the panel would pass the right edge, it moves left by its full width.
            if (pixelCoorsMousePosOnClick.x + rectWidth > Screen.width)
            {
                panel.transform.localPosition -= new Vector3(rectWidth, 0, 0);
            }

            // If it would go below the bottom, it moves up by exactly the overflow.
            if (pixelCoorsMousePosOnClick.y - rectHeight < 0)
            {
                panel.transform.localPosition += new Vector3(0, rectHeight - pixelCoorsMousePosOnClick.y, 0);
            }
            _panelAdjusted = true;
           
        }

        public void SetLineWidth()
        {
            if (!string.IsNullOrEmpty(lineWidthInputField.text))
            {
                string textValue = lineWidthInputField.text;
                // The comma is turned into a point before float.Parse, which uses the invariant
                // culture so parsing does not depend on the current culture's decimal separator.
                if (textValue.Contains(","))
                {
                    textValue = lineWidthInputField.text.Replace(',','.');
                }
                SetLineWidth(float.Parse(textValue, System.Globalization.CultureInfo.InvariantCulture));
            }
        }


        /// <summary>
        /// Establece el ancho de la linea a la que pertenece el nodo seleccionado
        /// </summary>
        public void SetLineWidth(float width)
        {
            CircuitLineController lineController = _lineManager.getLineFromSelectedNodeTransform();
            _lineManager.setLineWidth(lineController, width);
        }

        public void UpdatealphaInputField()
        {
            alphaInputField.text = slider.value.ToString();
        }

        public void SetLineAlpha()
        {
            float alpha = slider.value;
            SetLineAlpha(alpha);
            
        }

        public void SetLineAlpha(float alpha)
        {
            CircuitLineController lineController = _lineManager.getLineFromSelectedNodeTransform();
            _lineManager.setLineAlpha(lineController, alpha);
           
        }
        public void UpdateSliderOnInputFieldUpdate()
        {
            // float.Parse throws on empty or non-numeric text; the value is clamped to 0..1 for
            // the slider.
            float alpha = float.Parse(alphaInputField.text);
            slider.value = Mathf.Clamp(alpha, 0, 1);
            
        }


        public void deleteNode()
        {
            CircuitLineController _selectedLine = _lineManager.getLineFromLineId(_lineManager.getLineIdFromSelectedNode());
            // A line must keep at least two nodes, so deletion is refused at two.
            if (_selectedLine.lineData.nodes.nodeCount == 2)
            {
                string title = _localization.Get("hud_not_available_title");
                string popupMessage = _localization.Get("locution_1931");
                _lineManager.showPopUp(title, popupMessage); //Si solo quedan dos nodos no es posible quitar ninguno
                return;
            }

            // Runs before the node is removed, so it still sees the node being deleted.
            _lineManager.allSelectedRouteNodesPartOfRenderPath(); //Para ubicación de los contenedores
            _selectedLine.deleteNode(_lineManager._selectedNode);
            // The node is removed from the line before its GameObject is destroyed, and the
            // selection is cleared afterwards.
            Destroy(_lineManager._selectedNode.gameObject);
            _lineManager._selectedNode = null;
            
        }

        #endregion

    }
}
