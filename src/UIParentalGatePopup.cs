/*
 * Parental gate: it shows four random digits spelled as localized words, and the user must press
 * the matching digit buttons in order. A wrong sequence draws new digits, up to three questions in
 * all, and then the popup fails. Success or failure sets result and closes, so the opener reads
 * result in its close callback.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class UIParentalGatePopup : UIPopup
{
    public Text QuestionNumberText;
    public List<Text> NumberTexts = new List<Text>();

    private int _currentButtonId = 0;
    private List<int> RandomNumbers = new List<int>();
    private bool _correct = true;
    private int _numReset = 0;

    public bool result { get; protected set; }

    public override void OnOpened()
    {
        result = false;
    }

    public void Succeed()
    {
        result = true;
        Close();
    }

    public void Fail()
    {
        result = false;
        Close();
    }

    public override void Init(string[] parameters)
    {
        ResetQuestion();
    }

    /// <summary>
    /// _numReset counts questions shown, so Init's call makes it 1. NumberTexts needs at least four
    /// entries, one per digit.
    /// </summary>
    private void ResetQuestion()
    {
        _numReset++;

        QuestionNumberText.text = string.Empty;
        RandomNumbers.Clear();

        for (int i = 0; i < 4; ++i)
        {
            if (i > 0)
            {
                QuestionNumberText.text += ", ";
            }

            int r = UnityEngine.Random.Range(0, 10);
            RandomNumbers.Add(r);
            string localizationID = "ID_GENERIC_" + r;
            localizationID = Lorrorio.Localization.Localization.GetString(localizationID).ToUpper();
            QuestionNumberText.text += localizationID;
        }

        foreach (Text t in NumberTexts)
        {
            t.text = "_";
        }
        _currentButtonId = 0;
        _correct = true;
    }

    public void OnButton(int number)
    {
        // Correctness accumulates, so one wrong digit fails the sequence while entry still
        // continues to the fourth digit. Example: wrong first and second questions bring _numReset
        // to 3, and a wrong third answer calls Fail.
        _correct &= (number == RandomNumbers[_currentButtonId]);
        NumberTexts[_currentButtonId++].text = number.ToString();

        if (_currentButtonId >= RandomNumbers.Count)
        {
            if (_correct)
            {
                Succeed();
            }
            else
            {
                if (_numReset >= 3)
                {
                    Fail();
                }
                else
                {
                    ResetQuestion();
                }
            }
        }
    }
}
