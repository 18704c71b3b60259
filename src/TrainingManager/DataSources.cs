/*
 * Holds the observable lists for infractions, goals and selected goals. Initialize fills
 * Infractions with localized copies of the values of two results parameters, sorted by numeric ID,
 * and resets Goals to an empty list. It does this at once, or later in a handler if the
 * localization service is not ready yet. InitializeDebug builds the same infraction list from an
 * XML file without localizing it. Static helpers list exercise media files under the streaming
 * assets folder and supply the sort comparers.
 */
using System;
using System.Collections.Generic;
using TellaDor;
using TellaDor.Configuration;
using TellaDor.Services;
using UIWidgets;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.IO;
using TMPro;
using static TrainingManager.Exercise.TableGoals;
using UnityEngine.Video;
using TrainingManager;
namespace TrainingManager
{
    public class DataSources
    {
        #region Data sources

        public ObservableList<ResultsParamValue> Infractions;

        public ObservableList<TMGoal> Goals;

        public ObservableList<TMGoal> SelectedGoals;



        #endregion
        #region Debug methods         

        public void InitializeDebug()
        {
            // Reads the results parameters from a fixed XML path under the application data folder
            // rather than from the configuration, and adds the values unlocalized.
            ResultDB resDb = ResultDB.LoadConfigFile(Application.dataPath + "/configuration/data/ResultsParameters.xml");
            ResultsParam p1 = resDb.GetParamByID("RESULTS_SECURITY_ERROR");
            ResultsParam p2 = resDb.GetParamByID("RESULTS_EFFICIENCY_ERROR");

            Infractions = new ObservableList<ResultsParamValue>(true);
            Infractions.AddRange(p1.Values);
            Infractions.AddRange(p2.Values);

            Infractions.Sort(_funcResultParamValueComparer);

        }
        /// <summary>
        /// Delegate fields that wrap the static comparers below; they are passed to
        /// ObservableList.Sort.
        /// </summary>
        readonly System.Comparison<ResultsParamValue> _funcResultParamValueComparer = ResultParamValueFuncComparer;

        readonly System.Comparison<TMGoal> _funcGoalComparer = GoalFuncComparer;

        #endregion

        #region Initialization methods
        /// <summary>
        /// Inicialización de los datos (traduccion) cuando este datasource se construye
        /// </summary>
        public void Initialize(IConfiguration configuration, ILocalizationService localization)
        {

            // If localization is not ready, both init steps are deferred to an OnServiceReady
            // handler. Until it fires, Infractions and Goals keep their previous values, which are
            // null on a fresh instance.
            if (localization.IsServiceReady)
            {
                InitInfractions(configuration, localization);
                InitGoals(localization);
            }
            else
            {
                localization.OnServiceReady += delegate (IService service)
                {
                    InitInfractions(configuration, localization);
                    InitGoals(localization);
                };
            }

        }

        /// <summary>
        /// Inicializar las infracciones para poderlas mostrar en el editor
        /// </summary>
        private void InitInfractions(IConfiguration configuration, ILocalizationService localization)
        {
            ResultDB resDb = configuration.ResultsParametersDB;
            ResultsParam p1 = resDb.GetParamByID("RESULTS_SECURITY_ERROR");
            ResultsParam p2 = resDb.GetParamByID("RESULTS_EFFICIENCY_ERROR");

            // A new list is built on every call, so earlier infractions are replaced rather than
            // appended to.
            Infractions = new ObservableList<ResultsParamValue>(true);
            // Security-error values are added first, then efficiency-error values, each as a
            // localized clone; the Sort below then interleaves them by ID.
            Infractions.AddRange(LocalizeValues(Infractions, p1, localization));
            Infractions.AddRange(LocalizeValues(Infractions, p2, localization));

            Infractions.Sort(_funcResultParamValueComparer);
        }

        /// <summary>
        /// Inicializar los goals para poderlos mostrar en el editor
        /// </summary>
        private void InitGoals(ILocalizationService localization)
        {
            // Goals starts empty each time, so any earlier goal list is dropped.
            Goals = new ObservableList<TMGoal>(false); //Se inicializan vacíos y se cargan posteriormente
        }
        #endregion

        /// <summary>
        /// Cargar listas a partir de recursos locales a la carpeta del ejercicio actual
        /// </summary>
        public ObservableList<string> GetVideosForExercise(string exerciseId)
        {
            return GetListFromPath(exerciseId, "videos", "*.ogv");
        }

        public ObservableList<string> GetImagesForExercise(string exerciseId)
        {
            return GetListFromPath(exerciseId, "images", "*.png");
        }

        /// <summary>
        /// Carga el contenido de una carpeta en forma de lista
        /// </summary>
        /// <param name="exerciseId">Id del ejercicio</param>
        /// <param name="searchInExerciseLocalFolder">Carpeta local que tiene que contener</param>
        /// <param name="fileMask">Extensión de los ficheros a cargar</param>
        static ObservableList<string> GetListFromPath(string exerciseId, string searchInExerciseLocalFolder, string fileMask)
        {
            ObservableList<string> list;

            // For example, exercise "ex01" and folder "videos" give
            // <streamingAssetsPath>/TrainingManager/ex01/videos.
            string folderPath = string.Format("{0}/{1}/{2}/{3}", Application.streamingAssetsPath, "TrainingManager", exerciseId, searchInExerciseLocalFolder);
            if (Directory.Exists(folderPath))
            {
                // Directory.GetFiles returns full paths that match the mask in the top folder
                // only; a missing folder yields an empty list instead of an exception.
                list = new ObservableList<string>(Directory.GetFiles(folderPath, fileMask), true);
            }
            else
            {
                list = new ObservableList<string>();
            }
            return list;
        }

        /// <summary>
        /// Returns an array the same length as rp.Values and in the same order, each entry produced
        /// by CloneLocalized on the matching value.
        /// </summary>
        private static ResultsParamValue[] LocalizeValues(ObservableList<ResultsParamValue> l, ResultsParam rp, ILocalizationService localization)
        {
            ResultsParamValue[] data = new ResultsParamValue[rp.Values.Length];
            for (int j = 0; j < rp.Values.Length; j++)
            {
                ResultsParamValue rpv = rp.Values[j];
                data[j] = rpv.CloneLocalized(localization);
            }

            return data;

        }

        /// <summary>
        /// Compara dos Resultados (infracciones) valores enteros para poder ordenarlos convenientemente.
        /// </summary>
        static int ResultParamValueFuncComparer(ResultsParamValue x, ResultsParamValue y)
        {
            // IDs are parsed as integers so sorting is numeric: "9" comes before "10", which a
            // string comparison would reverse. A non-numeric ID makes int.Parse throw during Sort.
            var idx = int.Parse(x.ID);
            var idy = int.Parse(y.ID);
            if (idx > idy)
                return 1;
            if (idx < idy)
                return -1;
            else
                return 0;
        }

        static int GoalFuncComparer(TMGoal x, TMGoal y)
        {
            // Orders goals by alias with an ordinal, case-insensitive comparison, so "b" and "B"
            // compare equal and "a" sorts before "B".
            return String.Compare(x.Alias, y.Alias, StringComparison.OrdinalIgnoreCase);
        }
    }
}
