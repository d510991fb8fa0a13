/*
 * Drives a runner forward with a CharacterController: after an opening stretch of straight
 * movement it applies forward speed and gravity each frame, and stops moving once dead. Touching
 * an obstacle kills it, telling Score and playing the idle animation; touching a coin hides it and
 * adds one to the coin count kept in PlayerPrefs, shown through coinsManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerMotor : MonoBehaviour
{

    CharacterController controller;
    Vector3 moveVector;
    float speed = 10.0f;
    float verticalVelocity = 0.0f;
    float startSpeed = 10.0f;
    float gravity = 12.0f;
    bool isDead = false;
    Animator anim;

    public CoinsDisplayer coinsManager;

    private float animationDuration = 3.0f;


    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
        controller = GetComponent<CharacterController>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isDead)
        {
            return;
        }
        // Time.time counts from application start, so for the first 3 seconds the runner only
        // moves straight forward with no gravity.
        if (Time.time < animationDuration)
        {
            controller.Move(Vector3.forward * speed * Time.deltaTime);
            return;
        }
        moveVector = Vector3.zero;

        if (controller.isGrounded)
        {
            // A small constant downward push keeps the controller touching the ground so
            // isGrounded stays true.
            verticalVelocity = -0.5f;
        }
        else
        {
            // Falling speed grows by 12 per second, so after half a second in the air it is 6
            // units per second.
            verticalVelocity -= gravity * Time.deltaTime;
        }
        moveVector.y = verticalVelocity;
        moveVector.z = speed;
        controller.Move(moveVector * Time.deltaTime);
    }

    public void SetSpeed(float modifier)
    {
        // The modifier is added to the base speed of 10, so 2.5 gives 12.5.
        speed = startSpeed + modifier;
    }

    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if (hit.gameObject.tag == "Obstacle")
        {
            Death();
        }
    }
    void OnTriggerEnter(Collider obj)
    {
        if (obj.gameObject.tag == "Coin")
        {
            CoinPlus();
            obj.gameObject.SetActive(false);
        }
    }

    void Death()
    {
        isDead = true;
        GetComponent<Score>().OnDeath();
        anim.Play("Idle");
    }

    void CoinPlus()
    {
        // The coin count in PlayerPrefs starts at 1 on the first coin and grows by one after that.
        if (PlayerPrefs.HasKey("Coins"))
        {
            int currentCoins = PlayerPrefs.GetInt("Coins");
            currentCoins += 1;

            coinsManager.ChangeCoinsValue(currentCoins);
            PlayerPrefs.SetInt("Coins", currentCoins);
        }
        else
        {
            int currentCoins = 1;
            PlayerPrefs.SetInt("Coins", currentCoins);
            coinsManager.ChangeCoinsValue(currentCoins);
        }
    }
}
