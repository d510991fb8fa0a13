/*
 * Moves the runner forward at a fixed speed through its CharacterController each frame, steering
 * it toward one of three lanes chosen by sideways swipes and letting gravity and jumps act on a
 * vertical velocity. Start caches the Player-tagged object's controller, animator and score, which
 * Update needs, and subscribes to swipes; OnDestroy unsubscribes. Both the swipe handler and
 * Update do nothing while isDead is set or the pause menu is shown. Death sets isDead and opens
 * the revive menu with the score, and ReviveToggle clears it again.
 */
using UnityEngine;

namespace Lean.Touch
{
    public class PlayerMotorTouch : MonoBehaviour
    {
        GameObject player;
        CharacterController controller;
        Animator anim;
        Score score;
        Vector3 moveVector;
        float speed = 10.0f;
        float verticalVelocity = 0.0f;
        float gravity = 12.0f;
        float jumpForce = 8.0f;
        // Three lanes, 0 to 2, laneDistance apart; the runner starts in the middle one.
        int lane = 1;
        float laneDistance = 2.0f;
        float laneSpeed = 15.0f;
        bool isDead = false;

        public CoinsDisplayer coinsManager;
        public ReviveMenu reviveMenu;
        public GameObject pauseMenu;

        void Start()
        {
            player = GameObject.FindGameObjectWithTag("Player");
            controller = player.GetComponent<CharacterController>();
            anim = player.GetComponent<Animator>();
            score = player.GetComponent<Score>();
            LeanTouch.OnFingerSwipe += OnFingerSwipe;
        }

        void OnDestroy()
        {
            LeanTouch.OnFingerSwipe -= OnFingerSwipe;
        }

        void OnFingerSwipe(LeanFinger finger)
        {
            if (isDead || pauseMenu.activeSelf)
            {
                return;
            }
            // Only sideways swipes change lane, one lane a swipe.
            Vector2 delta = finger.SwipeScreenDelta;
            if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
            {
                // The result is clamped to the three lanes. For example, in lane 0 a left swipe
                // gives Clamp(-1, 0, 2) = 0, so the runner stays put.
                lane = (int)Mathf.Clamp(lane + (delta.x < 0 ? -1 : 1), 0, 2);
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (isDead || pauseMenu.activeSelf)
            {
                return;
            }
            moveVector = Vector3.zero;

            // A jump lifts off the ground, so gravity acts until the runner lands again.
            if (controller.isGrounded && verticalVelocity <= 0)
            {
                // A small downward pull on every grounded frame keeps the controller touching the
                // ground, so isGrounded stays true on the next frame.
                verticalVelocity = -0.5f;
            }
            else
            {
                verticalVelocity -= gravity * Time.deltaTime;
            }
            // Sideways at up to laneSpeed, stopping on the lane's centre.
            float laneOffset = (lane - 1) * laneDistance - player.transform.position.x;
            // Dividing by deltaTime and later multiplying by it lets the last step land exactly on
            // the centre. For example, going from x = 0 to lane 2 gives an offset of 2, or 120 per
            // second at 60 frames, which is clamped to 15. That is 0.25 a frame, reaching the
            // centre in 8 frames.
            moveVector.x = Mathf.Clamp(laneOffset / Time.deltaTime, -laneSpeed, laneSpeed);
            moveVector.y = verticalVelocity;
            moveVector.z = speed;
            controller.Move(moveVector * Time.deltaTime);
        }

        public void ObstacleJumpIniciate()
        {
            // A positive velocity skips the grounded branch in Update, so gravity takes over. At 8
            // up and 12 down, the runner rises for about 0.67 s.
            verticalVelocity = jumpForce;
        }

        public void CoinPlus()
        {
            // The count lives on the shared GameManager, so the display is refreshed from there
            // after the increment.
            GameManager.Instance.Coins += 1;
            coinsManager.ChangeCoinsValue(GameManager.Instance.Coins);
        }

        public void Death()
        {
            isDead = true;
            anim.Play("Idle");
            reviveMenu.ToggleReviveMenu((int)score.GetScore());
        }

        public void ReviveFailed()
        {
            score.OnDeath();
        }

        public void ReviveToggle()
        {
            isDead = false;
            anim.Play("Run");
            BackButton.manager.nowPage = "Play";
        }

        public void ResetPlayerPosition()
        {
            // Back on the ground, a few units behind where the runner died.
            Vector3 position = player.transform.position;
            // Setting y = 0 puts the runner back on the ground. Clearing verticalVelocity drops
            // any jump or fall that was under way.
            player.transform.position = new Vector3(position.x, 0, position.z - 5.0f);
            verticalVelocity = 0.0f;
        }
    }
}
