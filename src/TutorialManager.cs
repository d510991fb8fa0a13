using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    public GameObject Tutorial;
    public GameObject[] steps;
    private int step;

    void Start()
    {
        // A "Tutorial" value of 0 or a missing key means the first game: the tutorial starts at
        // step one.
        if (PlayerPrefs.GetInt("Tutorial") == 0)
        {
            Tutorial.SetActive(true);
            step = 0;
            RenewStep();
        }
        else
        {
            Tutorial.SetActive(false);
        }
    }

    public void RenewStep()
    {
        for (int i = 0; i < steps.Length; i++)
        {
            steps[i].SetActive(i == step);
        }
    }

    /// <summary>
    /// Each trigger on the track moves to the next step; passing the last one ends the tutorial
    /// for good.
    /// </summary>
    public void FinalStepCheck()
    {
        step++;
        if (step < steps.Length)
        {
            RenewStep();
        }
        else
        {
            PlayerPrefs.SetInt("Tutorial", 1);
            Tutorial.SetActive(false);
        }
    }
}
