/*
 * Static current score, shared by GameManager, HighScore and Obstacle and kept across scene
 * reloads.
 */
using UnityEngine;

public class Score : MonoBehaviour {

	public static int score = 0;

}
