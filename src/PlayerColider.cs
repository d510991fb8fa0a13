/*
 * Handles the player's collisions during a run: obstacle hits play a sound, set the page to Death
 * and stop the motor, jump obstacles are animated away and passed to the motor, and coins are
 * counted, hidden and sounded.
 */
using UnityEngine;
using Lean.Touch;

public class PlayerColider : MonoBehaviour
{
    Sounds soundManager;
    GameObject playerMotorObj;
    PlayerMotorTouch playerMotor;
    CharacterController controller;
    bool IsControllerGeted;

    void Start()
    {
        // Objects tagged PlayerMotor and SoundManager must exist in the scene, or these lookups
        // fail.
        playerMotorObj = GameObject.FindGameObjectWithTag("PlayerMotor");
        playerMotor = playerMotorObj.GetComponent<PlayerMotorTouch>();
        controller = GetComponent<CharacterController>();
        soundManager = GameObject.FindGameObjectWithTag("SoundManager").GetComponent<Sounds>();
    }

    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if (hit.gameObject.tag == "Obstacle")
        {
            soundManager.PlayHit();
            BackButton.manager.nowPage = "Death";
            playerMotor.Death();
        }
        if (hit.gameObject.tag == "ObstacleR")
        {
            // Contacts lower than the player's position plus the controller radius are ignored, so
            // only higher hits on this obstacle kill.
            if (hit.point.y < transform.position.y + controller.radius)
            {
                return;
            }
            soundManager.PlayHit();
            BackButton.manager.nowPage = "Death";
            playerMotor.Death();
        }
        return;
    }

    void OnTriggerEnter(Collider obj)
    {
        if (obj.gameObject.tag == "ObstacleJ")
        {
            obj.gameObject.GetComponent<Animator>().Play("JumpAway");
            playerMotor.ObstacleJumpIniciate();
        }
        if (obj.gameObject.tag == "Coin")
        {
            playerMotor.CoinPlus();
            obj.gameObject.SetActive(false);
            soundManager.PlayCoinCollect();
        }
    }
}
