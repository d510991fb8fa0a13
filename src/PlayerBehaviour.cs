/*
 * Plays the "Bord" animation on the menu skin at random intervals once Enable has given it a skin.
 */
using UnityEngine;

public class PlayerBehaviour : MonoBehaviour {

    private GameObject player;
    private Animator anim;
    private int nextAnim;
    private int nextAnimDelta;
    private bool isEnabled;

    public void Enable(GameObject skin)
    {
        player = skin;
        anim = player.GetComponent<Animator>();
        nextAnim = Random.Range(2, 10);
        isEnabled = true;
    }
    // Update is called once per frame
    void Update () {

        if (isEnabled)
        {
            // The wait is counted in frames: the first is 2 to 9 times 200 frames, for example 5
            // gives 1000, and later waits are 66 to 73 times 200.
            if (nextAnimDelta >= nextAnim * 200)
            {
                anim.Play("Bord");
                nextAnimDelta = 0;
                nextAnim = Random.Range(2, 10);
                nextAnim += 64;
            }
            else { nextAnimDelta++; }
        }
    }
}
