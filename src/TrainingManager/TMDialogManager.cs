/*
 * Runs file selection and the goal and locution input dialogs. OpenFileList shows a blocking file
 * picker for an exercise or an image. A chosen exercise is checked against the configured
 * scenarios and product, then loaded into the wizard, after a confirmation when the product
 * differs. A chosen image is copied into the exercise resources and loaded as the preview sprite
 * by a coroutine. The input dialogs are shown and hidden by toggling their GameObjects, and
 * StoreGoal refreshes the goals controller registered through SetGoalsController.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.IO;
using System.Collections;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using TellaDor;
using UIWidgets;
using VehicleDynamics;
using TellaDor.Fidelity;
using Zenject;
using TellaDor.Configuration;
using System.Collections.Generic;
using TrainingManager.Exercise;
using TrainingManager.UI;
using TMPro;
using System.Linq;
using SFB;


namespace TrainingManager {

    public class TMDialogManager : MonoBehaviour {
        public WizardPagesController _wizardPagesController;
        public GlobalExerciseParamsController _globalExerciseParams;
        private bool _isVideotutorial;
        private bool _isAvatar;
        private TMGoalsComponentController _goalsController;
        /// <summary>
        /// Must be called before StoreGoal, which calls Refresh on this controller.
        /// </summary>
        public void SetGoalsController(TMGoalsComponentController gc)
        {
            _goalsController = gc;
        }

        [Header("Goal Dialog")]
        public GameObject GoalsDialogInstance;
        public TMP_InputField GoalText;
        public TMP_InputField GoalAlias;
        public TMP_InputField GoalCount;


        [Header("Locution Dialog")]
        public GameObject LocutionsDialogInstance;
        public TMP_InputField LocutionText;
        public TMP_InputField LocutionAlias;


        private IConfiguration _configuration;
        private TrainingManagerEditorGlobalService _tmGlobalService;
        private TMRuntimeDialog _runtimeDialog;
        private TMConfigMenu _configMenu;

        /// <summary>
        /// Raised only after the user accepts loading an exercise whose product differs from the
        /// configured base product.
        /// </summary>
        public event Action ExerciseConverted;

        private void Awake()
        {
           
        }
        [Inject]
        void Construct(ITrainingManagerEditorGlobalService tmGlobalService, IConfiguration configuration, TMRuntimeDialog runtimeDialog, TMConfigMenu configMenu)
        {
            // Stored as the concrete TrainingManagerEditorGlobalService; the 'as' cast yields null
            // for any other implementation.
            _tmGlobalService = tmGlobalService as TrainingManagerEditorGlobalService;
            _configuration = configuration;
            _runtimeDialog = runtimeDialog;
            _configMenu = configMenu;
        }

        private void SelectVideoFile()
        {

        }

        /// <summary>
        /// Selecciona un fichero mostrando un cuadro de diálogo. Operacion bloqueante en lugar de asincrona.
        /// </summary>
        private string SelectFile(string title, string directory, ExtensionFilter[] extensions)
        {
            var path = StandaloneFileBrowser.OpenFilePanel(title, directory, extensions, false);
            // With multiselect off, only the first returned path is used. A null or empty result
            // maps to String.Empty, which callers test for before loading anything.
            if (path != null && path.Length > 0)
            {
                return path[0];
            }
            else
            {
                return String.Empty;
            }
            
        }

        /// <summary>
        /// mediaType is compared with MediaType values cast to int; only Exercise and Image are
        /// handled, and any other value does nothing.
        /// </summary>
        public void OpenFileList(int mediaType)
        {
            ExtensionFilter[] extensions;

            switch (mediaType)
            {
                case (int)MediaType.Exercise:
                    extensions = new ExtensionFilter[] { new ExtensionFilter("TrainingManager Files", new string[] { "tm" }) };
                    string exercisePath = SelectFile(title: "Open Exercise", directory: TrainingManagerEditorGlobalService.SystemExercisePath(), extensions: extensions);

                    if (exercisePath != String.Empty)
                    {
                        CheckExerciseCompatibility(exercisePath);
                    }


                    break;
                case (int)MediaType.Image:
                    extensions = new ExtensionFilter[] { new ExtensionFilter("Image Files", new string[] { "png", "jpg", "bmp" }) };
                    string imagePath = SelectFile(title: "Select Image", directory: "", extensions: extensions);

                    if (imagePath != String.Empty)
                    {
                        //Copiar a carpeta imagenes de ejercicio
                        _tmGlobalService.CopyResource(imagePath, ResourceType.Image, true);
                        // The preview is loaded from the originally chosen path, not from the
                        // copy, and the sprite is assigned only after the coroutine's request
                        // finishes.
                        StartCoroutine(LoadSprite(imagePath));
                    }
                    break;


                default:
                    break;
            }
        }

        private void CheckExerciseCompatibility(string path)
        {
            // The template file is parsed before any check. The scenario test runs first, so an
            // unsupported scenario is reported even if the product also differs.
            ExerciseTemplate details = ExerciseTemplateDB.LoadExerciseTemplateFile(path, true).GetTemplate();
            Color errColor = _runtimeDialog.ErrorColor;
            Sprite errSprite = _runtimeDialog.ErrorSprite;
            string header = _tmGlobalService.Localization.Get("hud_not_available_title");
            string message, buttonOk;
            if (!CheckScenario(details))
            {
                message = _tmGlobalService.Localization.Get("locution_1939");
                buttonOk = _tmGlobalService.Localization.Get("locution_1940");
                _runtimeDialog.ShowPopup(header, message, buttonOk, errColor, errSprite);
                return;
            }
            // If the product matches, ignoring case, the exercise loads at once with SaveWarning
            // off. Otherwise a confirm dialog asks first: accepting loads with SaveWarning on and
            // raises ExerciseConverted, and declining does nothing.
            if (this._configuration.TMBaseProduct.Equals(details.TrainingManagerExercise.Product, StringComparison.OrdinalIgnoreCase))
            {
                _configMenu.SaveWarning = false;
                LoadExercise(path);
            }
            else
            {
                message = _tmGlobalService.Localization.Get("locution_1936");
                buttonOk = _tmGlobalService.Localization.Get("locution_1938");
                _runtimeDialog.ShowDialog(header, message, buttonOk, () =>
                {
                    _configMenu.SaveWarning = true;
                    LoadExercise(path);
                    ExerciseConverted();
                }, () =>
                {

                    return;
                });


            }



        }

        private void LoadExercise(string path)
        {
            _tmGlobalService.LoadExerciseTemplate(path);
            _wizardPagesController.Activate();
            _wizardPagesController.Advance();
            _configMenu.FoldersCreated = true;
        }

        private bool CheckScenario(ExerciseTemplate exerciseTemplate)
        {
            string key = "SCENARIO";
            // First throws InvalidOperationException if the template has no SCENARIO parameter, so
            // such a file ends the compatibility check with an exception.
            string scenario = exerciseTemplate.Parameters.First(p => p.key == key).value;
            // The allowed scenarios come from the template of the first configured product
            // exercise, and the loaded exercise's scenario must appear among that template's
            // SCENARIO values. For example, scenario "city" passes only if that template lists
            // "city".
            if (this._configuration.ProductExercises.Count() > 0)
            {
                string id = _configuration.ProductExercises[0];
                if (this._configuration.ExerciseTemplatesDB.ContainsKey(id))
                {
                    ExerciseTemplate data = this._configuration.ExerciseTemplatesDB[id];

                    return data.Parameters.First(p => p.key == key).values.Contains(scenario);
                }
            }

            // No product exercises, or a first ID missing from the template database, counts as an
            // incompatible scenario.
            return false;

        }
        public void OpenGoalDialog()
        {
            GoalsDialogInstance.SetActive(true);
        }
        public void OpenLocutionDialog()
        {
            LocutionsDialogInstance.SetActive(true);
        }
        /// <summary>
        /// Hides the goal dialog and empties its three fields so the next opening starts blank; the
        /// locution close below does the same for its two fields.
        /// </summary>
        public void CloseGoalsDialog()
        {
            GoalsDialogInstance.SetActive(false);
            GoalAlias.text = "";
            GoalText.text = "";
            GoalCount.text = "";
        }
        public void CloseLocutionsDialog()
        {
            LocutionsDialogInstance.SetActive(false);
            LocutionText.text = "";
            LocutionAlias.text = "";
        }
        
        /// <summary>
        /// Cargar imagen de portada desde un path absoluto que apunta a la imagen
        /// </summary>
        public IEnumerator LoadSprite(string absoluteImagePath)
        {
            string url = "file://" + absoluteImagePath;
            var www = new WWW(url);
            yield return www;
            _globalExerciseParams.PreviewImage.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
            _globalExerciseParams.PreviewImage.gameObject.SetActive(true);
            _globalExerciseParams.PreviewImagePlaceholder.SetActive(false);
        }

        /// <summary>
        /// Keeps only the values of the pairs, in order, and drops the keys.
        /// </summary>
        private List<string> ConvertItems(List<KeyValuePair<string, string>> items)
        {
            List<string> ret = new List<string>();
            foreach (var item in items)
            {
                ret.Add(item.Value);
            }
            return ret;
        }
        public void IsAvatar(bool isAvatar)
        {
            _isAvatar = isAvatar;
        }

        public void IsVideotutorial(bool isVideotutorial)
        {
            _isVideotutorial = isVideotutorial;
        }

        public void StoreLocution()
        {
            // The final argument is false here and true for goals in StoreGoal. The alias and text
            // are passed as typed, including empty strings.
            _tmGlobalService.AddOrModifyExerciseLocution(LocutionAlias.text, LocutionText.text, false);
            
        }

        public void StoreGoal()
        {
            // GoalCount must hold an integer; otherwise nothing is stored.
            int count;
            if (!int.TryParse(GoalCount.text, out count))
            {
                return;
            }
            // The goal text is stored as a locution under the goal's alias before the count is
            // registered, and the table is then reloaded through Refresh.
            _tmGlobalService.AddOrModifyExerciseLocution(GoalAlias.text, GoalText.text, true);
            _tmGlobalService.TMGoalsManager.AddOrModify(GoalAlias.text, count );
            _goalsController.Refresh();
        }
    }
}
