/*
 * Static attack and pause flags and a shared health value.
 */
using UnityEngine;

public class GameManager : MonoBehaviour{
	public static bool isPlayeAttack, isPause;
	public static float MAX_HEALTH = 100;
}
