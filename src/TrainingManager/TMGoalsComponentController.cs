using TellaDor.Configuration;
using TellaDor.Services;
using TrainingManager.UI;
using UIWidgets;
using UnityEngine;
using Zenject;
using System.Linq;
using TellaDor.Services.TrainingManager;

namespace TrainingManager
{
    /// <summary>
    /// This class will manage all the Goals stuff inside an exercise, that is, keep track of all the selected goals
    /// </summary>
    public class TMGoalsComponentController : MonoBehaviour
    {

        #region Variables privadas

        private DataSources _dataSources;

        #endregion

        #region Propiedades inspector
        public GoalsDialog GoalsDialog;

        public TableExerciseGoals TableTmExerciseGoals;

        private TMGoal _currentSelectedGoal, _currentSourceGoal;

        private bool _dirty;

        private ITrainingManagerEditorGlobalService _tmGlobalService;

        private TMDialogManager _dialogManager;
        #endregion

        /// <summary>
        /// Registers itself with the dialog manager so that StoreGoal can trigger Refresh.
        /// </summary>
        [Inject]
        void Construct(ITrainingManagerEditorGlobalService tmGlobalService, TMDialogManager dialogManager)
        {
            _tmGlobalService = tmGlobalService;
            _dialogManager = dialogManager;
            _dialogManager.SetGoalsController(this);
            _dataSources = tmGlobalService.DataSources;
            InitGoals(tmGlobalService);
            TableTmExerciseGoals.DataSource = _dataSources.SelectedGoals;
            _tmGlobalService.OnLoadExerciseTemplateSuccess += HandleOnLoadExerciseTemplateSuccess;
        }

        private void OnDestroy()
        {
            _tmGlobalService.OnLoadExerciseTemplateSuccess -= HandleOnLoadExerciseTemplateSuccess;
        }

        private void InitGoals(ITrainingManagerEditorGlobalService tmGlobalService)
        {
            // Goals are copied from the loaded exercise if it has any; otherwise the list starts
            // empty.
            if (tmGlobalService.Exercise != null && tmGlobalService.Exercise.TrainingManagerExercise.Goals != null)
                _dataSources.SelectedGoals = new ObservableList<TMGoal>(tmGlobalService.Exercise.TrainingManagerExercise.Goals, true); //Se inicializan solo cuando se carga un Goals, en ese momento se mostraran los que estén seleccionado del ejercicio
            else
            {
                _dataSources.SelectedGoals = new ObservableList<TMGoal>(true);
            }
        }

        /// <summary>
        /// Recarga los goals del ejercicio, los localiza y los muestra en la tabla
        /// </summary>
        public void Refresh()
        {
            // The old list is cleared before replacement, so anything still bound to it sees it
            // empty.
            _dataSources.SelectedGoals.Clear();
            _dataSources.SelectedGoals = null;
            InitGoals(_tmGlobalService);
            (_tmGlobalService as TrainingManagerEditorGlobalService).LocalizeGoals(_dataSources.SelectedGoals.ToList());
            // The table must be rebound because SelectedGoals is now a new list object.
            TableTmExerciseGoals.DataSource = _dataSources.SelectedGoals;
        }

        #region TM Handlers

        /// <summary>
        /// Metodo llamado cuando el manager de globales de tm ha cargado las plantillas de ejercicio
        /// </summary>
        private void HandleOnLoadExerciseTemplateSuccess()
        {
            //Limpiamos la lista actual
            if (_dataSources.SelectedGoals != null)
                _dataSources.SelectedGoals.Clear();

            //Se establece el nuevo listado de goals
            TmExercise tmExercise = _tmGlobalService.Exercise.TrainingManagerExercise;
            // Replaces the list object rather than refilling it, so the table is rebound on the
            // next line.
            _dataSources.SelectedGoals = new ObservableList<TMGoal>(tmExercise.Goals, true);
            TableTmExerciseGoals.DataSource = _dataSources.SelectedGoals;
        }


        public void Save()
        {

        }

        #endregion

        #region Show panels
        //Mostrar el dialogo de seleccion de goals
        public void ShowGoalsPopup()
        {
            
            _dialogManager.OpenGoalDialog();

        }
        #endregion

        #region Handlers of GoalsDialog
        //Aceptar goal desde el dialog
        public void AcceptGoal()
        {
            if (_currentSourceGoal == null)
            {
                _dialogManager.CloseGoalsDialog();
                return;
            }
            //Comprobar si ya existía el goal en la lista cada una de las veces que se crea
            if (TableTmExerciseGoals.DataSource.Any(f => f.Alias != null && f.Alias == _currentSourceGoal.Alias))
            {
                Debug.Log("Ya existe!!!");
                _currentSelectedGoal = null;
            }
            else
            {
                _currentSelectedGoal = _currentSourceGoal;
           
                // A newly added goal starts with one repetition.
                _currentSelectedGoal.Repetitions = 1;
                _dataSources.SelectedGoals.Add(_currentSelectedGoal);
                // Selects the goal just added, which is at the end of the list.
                TableTmExerciseGoals.Select(_dataSources.SelectedGoals.Count - 1);
            }
            _dialogManager.CloseGoalsDialog();
        }

        //Cancelar goal desde el dialog 
        public void CancelGoal()
        {
            // Close dialogManagerPanel
            _dialogManager.CloseGoalsDialog();
        }
        #endregion

        #region Handlers of TabItems
        /// <summary>
        /// Handler for when a goal in the exercise goals table is selected
        /// </summary>
        public void HandleOnSelectGoal(int index, ListViewItem item)
        {
            _currentSelectedGoal = TableTmExerciseGoals.DataSource[index];
        }
        public void HandleOnDeSelectGoal(int index, ListViewItem item)
        {
            _currentSelectedGoal = null;
        }
        /// <summary>
        /// Handler delegado de la cabecera del dialog goal, que actualiza el contenido en base al goal seleccionado
        /// </summary>
        public void HandleOnSelectGoalFromDialog(int index, ListViewItem item)
        {
            // The item's owner must be a ListViewGoals; another list type throws an invalid cast
            // exception.
            ListViewGoals lv = (ListViewGoals)item.Owner;
            _currentSourceGoal = lv.DataSource[index];
        }
        public void HandleOnDeSelectGoalFromDialog(int index, ListViewItem item)
        {
            _currentSourceGoal = null;
        }

        /// <summary>
        /// Invocado si se desea eliminar un goal completo de la lista 
        /// </summary>
        public void HandleRemoveSelectedGoal(TMGoal goal)
        {
            if (goal.IsNull()) return;
            _dataSources.SelectedGoals.Remove(goal);
        }

        /// <summary>
        /// Invocado desde los controles asociados a la lista para eliminar un goal de manera concreta
        /// </summary>
        public void HandleDeleteGoal()
        {
            if (_currentSelectedGoal.IsNull()) { return; }
            DeleteGoal(_currentSelectedGoal);
        }

        #endregion

        /// <summary>
        /// Borra un goal en concreto de la lista de objetivos
        /// </summary>
        public void DeleteGoal(TMGoal value)
        {
            _dataSources.SelectedGoals.Remove(value);
        }

        /// <summary>
        /// Establece las repeticiones del goal seleccionado a partir del texto introducido
        /// </summary>
        public void SetRepetitions(string points)
        {
            if(_currentSelectedGoal == null)
            {
                return;
            }
                int currentRepetitions;
                // Text that does not parse leaves the repetitions unchanged.
                if (int.TryParse(points, out currentRepetitions))
                {
                _currentSelectedGoal.Repetitions = currentRepetitions;
                TableTmExerciseGoals.UpdateItems();
                }

           
        }


    }
}
