/*
 * Tracks which spawn point the instructor picked and keeps the spawn toggles showing it.
 * InitializeComponent hides the spawn buttons the current scenario does not offer and selects the
 * exercise's starting point. ShowComponent hooks the clicks of every spawn, front and back
 * selectable, plus network errors, and OnDisable removes those handlers. Each click is recorded in
 * a two-entry history. A SPAWN network error uses that history to put the toggle back on the
 * earlier choice.
 */
using System.Collections.Generic;
using System.Linq;
using TellaDor.Configuration;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_Spawn : InstructorHComponent
    {
        /// <summary>
        /// Holds at most the two latest selections, oldest first: clicking A, B, then C leaves [B,
        /// C], and RestorePreviousState treats the head as the choice to go back to.
        /// </summary>
        private readonly LinkedList<Selectable> selectables = new LinkedList<Selectable>();
        private HDES_PI_Spawn spawnDescriptor;

        [Inject] private IContextService _contextService;
        [Inject] private INetworkMessageService networkMessageService;
        [Inject] private IConfiguration _configuration;

        public override void ShowComponent(object screenData)
        {
            base.ShowComponent(screenData);

            if (!IsInstructorPositioningAvailable() && spawnDescriptor.InstructorPositionCategory != null)
            {
                spawnDescriptor.InstructorPositionCategory.gameObject.SetActive(false);
            }

            // Spawn buttons that carry an HCOM_PI_SpawnValue report through its event, and all
            // others through their HCOM_PI_Value. OnDisable must detach in the same way.
            foreach (var selectable in spawnDescriptor.SpawnButtons)
            {
                if (selectable.GetComponent<HCOM_PI_SpawnValue>().IsNotNull())
                {
                    selectable.GetComponent<HCOM_PI_SpawnValue>().OnClickPISelectable += OnClickPISelectable;
                }
                else
                {
                    selectable.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPISelectable;
                }
            }

            if (spawnDescriptor.SpawnFrontSelectable.IsNotNull())
            {
                spawnDescriptor.SpawnFrontSelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPISelectable;
            }

            if (spawnDescriptor.SpawnBackSelectable.IsNotNull())
            {
                spawnDescriptor.SpawnBackSelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPISelectable;
            }

            networkMessageService.onNetError += OnNetError;
        }

        /// <summary>
        /// spawnDescriptor is set here, so this must run before ShowComponent. SPAWN_POINT is
        /// 1-based: a value of "3" turns on the toggle of SpawnButtons[2].
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            spawnDescriptor = (HDES_PI_Spawn) descriptor;

            CheckItemsAvailability();

            string spawnPointStr = string.Empty;
            if (_contextService.OriginalExerciseParameteres.TryGetValue("SPAWN_POINT", out spawnPointStr))
            {
                int spawnPoint = int.Parse(spawnPointStr);
                Toggle toggle = spawnDescriptor.SpawnButtons[spawnPoint - 1].GetComponent<Toggle>();
                toggle.isOn = true;
            }
        }

        /// <summary>
        /// Only SPAWN errors roll the selection back, and only when something has been recorded.
        /// </summary>
        private void OnNetError(NetError obj)
        {
            if (obj == NetError.SPAWN)
            {
                if (selectables.Count > 0)
                    RestorePreviousState();
            }
        }

        /// <summary>
        /// With [B, C] stored, C is removed and B's toggle is set on again. With a single entry,
        /// first equals last, so nothing is removed and that entry's toggle is reasserted.
        /// </summary>
        private void RestorePreviousState()
        {
            var first = selectables.First();

            if (selectables.Last().IsNotNull() && first != selectables.Last())
            {
                selectables.RemoveLast();
            }

            if (first.GetComponent<Toggle>())
            {
                first.GetComponent<Toggle>().isOn = true;
            }
        }

        /// <summary>
        /// Null selections are ignored. Trimming before the append keeps the list at two entries or
        /// fewer.
        /// </summary>
        private void OnClickPISelectable(Selectable obj)
        {
            if (obj != null)
            {
                if (selectables.Count > 1)
                {
                    selectables.RemoveFirst();
                }

                selectables.AddLast(obj);

                if (obj.GetComponent<Toggle>())
                {
                    obj.GetComponent<Toggle>().isOn = true;
                }
            }
        }
        /// <summary>
        /// Each SPAWN_POINT value whose Reference equals the scenario names a 1-based button.
        /// Button i's parent is active only if some value equals i+1, so values "1" and "3" show
        /// buttons 0 and 2 and hide button 1. Without a SCENARIO parameter, visibility is left
        /// unchanged.
        /// </summary>
        private void CheckItemsAvailability()
        {
            string scene = string.Empty;

            if (_contextService.OriginalExerciseParameteres.TryGetValue("SCENARIO", out scene))
            {
                List<ExerciseParamValue> exerciseParamValuesByScenario = _configuration.OriginalSimParametersDB.GetParamByID("SPAWN_POINT").Values.ToList().FindAll(x => x.Reference.Equals(scene));

                for (int i = 0; i < spawnDescriptor.SpawnButtons.Count; i++)
                {
                    spawnDescriptor.SpawnButtons[i].transform.parent.gameObject.SetActive(exerciseParamValuesByScenario.Any(x => int.Parse(x.Value) == i+1));
                }
            }
        }
        private bool IsInstructorPositioningAvailable()
        {
            return _configuration.ProductModel.InstructorPositioningAvailable;
        }
        void OnDisable()
        {
            foreach (var selectable in spawnDescriptor.SpawnButtons)
            {
                if (selectable.GetComponent<HCOM_PI_SpawnValue>().IsNotNull())
                {
                    selectable.GetComponent<HCOM_PI_SpawnValue>().OnClickPISelectable -= OnClickPISelectable;
                }
                else
                {
                    selectable.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPISelectable;
                }
            }

            if (spawnDescriptor.SpawnFrontSelectable.IsNotNull())
            {
                spawnDescriptor.SpawnFrontSelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPISelectable;
            }

            if (spawnDescriptor.SpawnBackSelectable.IsNotNull())
            {
                spawnDescriptor.SpawnBackSelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPISelectable;
            }

            if (networkMessageService.IsNotNull())
            {
                networkMessageService.onNetError -= OnNetError;
            }
        }
    }
}
