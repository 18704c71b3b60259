/*
 * Steps a repetition count shown as text up or down by one, keeping it between 1 and
 * maxRepetitions; the displayed text is the only place the value is stored.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class GoalConfController : MonoBehaviour
{
    public TMP_InputField Title;
    public TextMeshProUGUI Repetitions;
    public TextMeshProUGUI InternVariable;
    public Button IncreaseButton;
    public Button DecreaseButton;
    public Button DeleteButton;

    [SerializeField] private int maxRepetitions = 99;
    public void IncreaseRepetitions()
    {
        // Convert.ToInt32 throws a FormatException when the text is not a whole number.
        int currentValue = Convert.ToInt32(Repetitions.text);
        if (currentValue < maxRepetitions)
        {
            currentValue++;
            Repetitions.text = currentValue.ToString();
        }
    }

    public void DecreaseRepetitions()
    {
        int currentValue = Convert.ToInt32(Repetitions.text);
        if (currentValue > 1)
        {
            currentValue--;
            Repetitions.text = currentValue.ToString();
        }
    }
}
