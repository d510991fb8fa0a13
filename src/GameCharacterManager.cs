/*
 * Brings the chosen skin into the run by turning on the controller at the saved skin index at the
 * origin, tagged Player, with its animator, movement and scoring enabled.
 */
using UnityEngine;

public class GameCharacterManager : MonoBehaviour {
    public GameObject[] controllers;
    private int ActiveSkin;

	// Use this for initialization
	void Start () {
        // GetInt returns 0 for a missing key, so the first controller is the default skin.
        ActiveSkin = PlayerPrefs.GetInt("ActiveSkin");
        Vector3 playerPos = new Vector3(0, 0, 0);
		controllers[ActiveSkin].SetActive(true);
        controllers[ActiveSkin].tag = "Player";
        controllers[ActiveSkin].transform.position = playerPos;
        controllers[ActiveSkin].GetComponent<Animator>().enabled = true;
        controllers[ActiveSkin].GetComponent<CharacterController>().enabled = true;
        controllers[ActiveSkin].GetComponent<Score>().enabled = true;
	}
}
