/*
 * Keeps one persistent debug text reached through Instance. SetDebuggerText replaces the text, and
 * AddDebuggerText appends to it with no separator.
 */
using UnityEngine;
using UnityEngine.UI;
public class Debugger : MonoBehaviour
{
    public static Debugger Instance;
    public Text text;

    private void MakeThisTheOnlyDebugger()
    {
        if (Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        MakeThisTheOnlyDebugger();
    }

    public void SetDebuggerText(string data)
    {
        text.text = data;
    }

    public void AddDebuggerText(string data)
    {
        text.text += data;
    }

}
