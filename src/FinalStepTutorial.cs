/*
 * Tells the tagged TutorialManager that the final step is reached whenever any collider enters
 * this trigger.
 */
using UnityEngine;

public class FinalStepTutorial : MonoBehaviour
{
    private TutorialManager tutorialManager;
    // Use this for initialization
    void Start ()
    {
        tutorialManager = GameObject.FindGameObjectWithTag("TutorialManager").GetComponent<TutorialManager>();
    }

    private void OnTriggerEnter(Collider obj)
    {
        tutorialManager.FinalStepCheck();
    }
}
