/*
 * In-game goals panel: a root object and a list of goal rows that show or hide, set their name and
 * display progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_IG_GoalsPanel : AbstractHComponentDescriptor
    {
        public const int MaxObjectives = 10;
        public GameObject panel;
        public List<UIGoal> goals = new List<UIGoal>();
    }

    [Serializable]
    public class UIGoal
    {
        public GameObject root;
        public Text goalName;
        public Text goalValue;
        public Image check;

        public void SetActive(bool set)
        {
            root.SetActive(set);
        }

        public void SetGoalName(string name)
        {
            goalName.text = name;
        }

        public void SetGoalValue(int currentValue, int goal)
        {
            // Both numbers are zero-padded to two digits, so 3 of 10 shows as 03/10, and the check
            // appears once current reaches or passes the goal.
            goalValue.text = string.Format("{0:00}/{1:00}", currentValue, goal);
            check.gameObject.SetActive(currentValue >= goal);
        }
    }
}
