/*
 * Plays the "Bord" animation on this object's Animator at random intervals counted in frames.
 */
using UnityEngine;

public class PlayerBehaviourShop : MonoBehaviour {

    private Animator anim;
    private int nextAnim;
    private int nextAnimDelta;
    // Use this for initialization
    void Start () {
        anim = GetComponent<Animator>();
        nextAnim = Random.Range(2, 10);
    }

    // Update is called once per frame
    void Update () {
        // The first wait is 400 to 1800 frames; adding 64 makes later waits 13200 to 14600 frames.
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
