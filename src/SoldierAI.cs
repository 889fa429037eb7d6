/*
 * Drives one enemy soldier. It walks toward player until within attackDist, then turns to face the
 * object named "Player" and calls Attack on every frame. Attack plays the attack animation, may
 * spawn a short-lived flame, and lowers the shared static GameManager.MAX_HEALTH when a ray toward
 * the "Capsule" object hits a collider tagged Player. Start mutes "EnemyFireSound" and EnemySound
 * unmutes it three seconds later. GameManager.isPause and MAX_HEALTH reaching zero stop movement
 * and attacks.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class SoldierAI : MonoBehaviour{
	public GameManager gamemanger;
	public float attackDist = 0.1f;
	/// <summary>
	/// This is static, so every soldier shares it; any attacking soldier sets it to true, and each
	/// soldier's Start resets it.
	/// </summary>
	public static bool isBloodDraw = false;
	public GameObject FireEfect;
	public Transform player;
	public Transform target;
	public Transform checkHitByEnemy;
	public float healthreduce;
	public AnimationClip moveAnim;
	public AnimationClip attackAnim;
	public AnimationClip idleAnim;
	public Transform model;
	private float tempspeed;
	public float localSpeed = 0.8f;
	public GameManager pauseCheck;
	public GameManager gameManager_var;
	public GameObject flame;
	public GameObject rocketPostion;
	public Transform posGo;
	public IEnumerator Start()
	{
		FireEfect.SetActive(false);
		isBloodDraw = false;
		// tempspeed keeps the configured speed, because Update sets localSpeed to 0 while
		// attacking and restores it from tempspeed once out of range.
		tempspeed = localSpeed;
		model.animation [moveAnim.name].wrapMode = WrapMode.Loop;
		model.animation [attackAnim.name].wrapMode = WrapMode.Once;
		Invoke ("EnemySound", 3);
		GameObject.Find ("EnemyFireSound").audio.mute = true;
		// If isPlayeAttack is set at start, this loop toggles the effect every 0.7 s forever.
		if (GameManager.isPlayeAttack)
		{
			print ("attack start");
			while (true) {
				FireEfect.SetActive(true);
				print ("ON");
				yield return new WaitForSeconds(0.7f);
				FireEfect.SetActive(false);
				yield return new WaitForSeconds(0.7f);
				print ("OFF");
			}
		}
	}
	public void Update()
	{
		rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		if (GameManager.isPause)
			model.animation.Stop ();
		else if (GameManager.MAX_HEALTH <= 0)
		{
			model.animation.Play (idleAnim.name);
			GameObject.Find("EnemyFireSound").audio.mute = true;
		}
		else {
			if (Vector3.Distance (model.position, player.position) > attackDist) {
				if (model.animation.IsPlaying ("Daying_on_belt") || model.animation.IsPlaying ("Daying_squat")) {
					model.animation.Stop (moveAnim.name);
				} else {
					// look at player
					model.rotation = Quaternion.Slerp (model.rotation, Quaternion.LookRotation (player.position - model.position), Time.deltaTime * 9);
					// Only the yaw is kept, so the soldier turns toward the player without tilting
					// up or down.
					model.eulerAngles = new Vector3 (0, model.eulerAngles.y, 0);
					// The step runs along the model's forward axis at localSpeed units per second.
					// For example, 0.8 × 0.02 s gives 0.016 units in one frame.
					Vector3 velocity = model.TransformDirection (0, 0, localSpeed);
					rigidbody.MovePosition (rigidbody.position + velocity * Time.deltaTime);
					model.animation.Play (moveAnim.name);
				}
			}
			if (Vector3.Distance (model.position, player.position) <= attackDist) {
				target = GameObject.Find ("Player").transform;
				Vector3 relativePos = target.position - transform.position;
				Quaternion rotation = Quaternion.LookRotation (relativePos * 2);
				checkHitByEnemy = GameObject.Find ("Capsule").transform;
				// Zeroing x and z keeps only the y and w parts of the look rotation, so the
				// soldier turns only around the vertical axis.
				rotation.x = 0;
				rotation.z = 0;
				transform.rotation = rotation;
				localSpeed = 0;
				Attack ();
				rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			} else {
				// Outside range the attack clip drops to layer -1, and Attack raises it to layer 1
				// again.
				model.animation [attackAnim.name].layer = -1;
				localSpeed = tempspeed;
			}
		}
	}
	public void Attack()
	{
		isBloodDraw = true;
		GameObject flameInstance = null;
		// A flame is spawned only if neither the attack clip nor any of the named dying clips is
		// playing.
		if (!model.animation.IsPlaying (attackAnim.name) && !model.animation.IsPlaying ("Daying_on_belt") && !model.animation.IsPlaying ("MRG_Daying_squat") && !model.animation.IsPlaying ("Daying_squat")) {
			flameInstance = (GameObject)Instantiate (flame, posGo.transform.position, posGo.transform.rotation);
		}
		model.animation [attackAnim.name].layer = 1;
		model.animation.Play (attackAnim.name);
		Destroy(flameInstance,0.07f);
		animation.CrossFade (idleAnim.name, 0.2f);
		model.animation.Stop (idleAnim.name);
		// The ray points from the soldier toward the object named "Capsule", which was looked up
		// in Update.
		Vector3 fwd = checkHitByEnemy.transform.position - transform.position;
		RaycastHit hit;
		int enemyAttack = UnityEngine.Random.Range(0,5);
		if (Physics.Raycast(transform.position, fwd, out hit))
		{
				if (hit.collider.tag == "Player")
				{
				// In loaded levels 2, 3 and 4, each hit takes a fixed 0.1 from the shared health.
				// Other levels use healthreduce. Attack runs on every frame in range, so this loss
				// repeats per frame.
				if(Application.loadedLevel == 2 || Application.loadedLevel == 3 || Application.loadedLevel == 4)
						GameManager.MAX_HEALTH -=0.1f;
				else
						GameManager.MAX_HEALTH -= healthreduce;
					Vector3 v = hit.point - transform.position;
					// The reflected ray is only drawn as a debug line and does not change
					// gameplay.
					Vector3 r = Vector3.Reflect(v, hit.normal);
					Debug.DrawLine(transform.position, hit.point, Color.red);
					Debug.DrawRay(hit.point, r, Color.green);
			}
		}
	}
	public void EnemySound()
	{
		GameObject.Find ("EnemyFireSound").audio.mute = false;
	}
}
