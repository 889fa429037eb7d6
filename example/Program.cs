/*
 * Builds a Scene and plays eight simulated seconds. It destroys the first enemy at second one,
 * activates the level-two group at second two and destroys the second enemy at second four. After
 * each second it logs the soldier's position, GameManager.MAX_HEALTH and the activity of four
 * ships. Scene's constructor creates the objects, attaches components and fills the SoldierAI and
 * PlayerFire1 fields, and Run advances the engine in 0.02-second frames.
 */
using UnityEngine;

var scene = new Scene();
for (int second = 0; second < 8; second++){
	// Destroy only queues the removal, which runs after the Update calls of the next frame.
	if (second == 1) Object.Destroy(scene.enemyOne);
	// Activating the parent also makes enemyTwo active in hierarchy, so only from now on does it
	// count for scripts and raycasts.
	if (second == 2) scene.enemyLevel2.SetActive(true);
	if (second == 4) Object.Destroy(scene.enemyTwo);
	scene.Run(1);
	Debug.Log($"{Time.time:0}s: soldier at {scene.soldierObject.transform.position}, health {GameManager.MAX_HEALTH}; FPSShip2 {scene.fpsShip2.activeInHierarchy}, Heli3 {scene.heli3.activeInHierarchy}, FPSShip3 {scene.fpsShip3.activeInHierarchy}, Enemy4 {scene.enemy4.activeInHierarchy}");
}

// The level's objects, wired as the inspector would.
public class Scene{
	/// <summary>
	/// The soldier starts at (3, 0, 4), five units from the origin, and the capsule tagged Player
	/// hangs under the player object.
	/// </summary>
	public GameObject player = new("Player"), capsule = new("Capsule"){ tag = "Player" }, fireSound = new("EnemyFireSound"), soldierObject = new("Soldier"){ transform = { position = new Vector3(3, 0, 4) } }, fireEffect = new("FireEffect"),
		enemyShipOne = new("EnemyShipOne"), enemyOne = new("Enemy"), enemyLevel2 = new("EnemyLevel2"), enemyTwo = new("Enemy"), enemy4 = new("Enemy4"), fpsShip2 = new("FPSShip2"), fpsShip3 = new("FPSShip3"), heli3 = new("Heli3");
	public SoldierAI soldier;
	public PlayerFire1 levels;
	public Scene(){
		capsule.transform.parent = player.transform;
		capsule.AddComponent<CapsuleCollider>();
		fireSound.AddComponent<AudioSource>();
		soldierObject.AddComponent<Rigidbody>();
		var animation = soldierObject.AddComponent<Animation>();
		AnimationClip walk = new(){ name = "Walk", length = 1 }, fire = new(){ name = "Fire", length = 0.5f }, idle = new(){ name = "Idle", length = 1 };
		foreach (var clip in new[]{ walk, fire, idle })
			animation.AddClip(clip);
		soldier = soldierObject.AddComponent<SoldierAI>();
		soldier.player = player.transform;
		soldier.model = soldier.posGo = soldierObject.transform;
		soldier.FireEfect = fireEffect;
		soldier.flame = new GameObject("Flame");
		(soldier.moveAnim, soldier.attackAnim, soldier.idleAnim, soldier.attackDist, soldier.healthreduce) = (walk, fire, idle, 2, 1);
		enemyOne.transform.parent = enemyShipOne.transform;
		enemyTwo.transform.parent = enemyLevel2.transform;
		enemyOne.transform.position = enemyTwo.transform.position = new Vector3(0, 50, 0);
		enemyOne.AddComponent<CapsuleCollider>();
		enemyTwo.AddComponent<CapsuleCollider>();
		// Starting inactive keeps the level-two group and enemyTwo out of play until the loop or a
		// test activates them.
		enemyLevel2.SetActive(false);
		levels = new GameObject("Level").AddComponent<PlayerFire1>();
		levels.playerfire = player.AddComponent<PlayerFire>();
		(levels.enemyShipOne, levels.EnemyLevel2, levels.Enemy4, levels.FPSShip2, levels.FPSShip3, levels.Heli3) = (enemyShipOne, enemyLevel2, enemy4, fpsShip2, fpsShip3, heli3);
	}
	public void Run(float seconds){
		// The frame count is round(seconds × 50): 0.9 seconds gives 45 frames, and 0.02 gives one.
		for (int frame = 0; frame < System.MathF.Round(seconds * 50); frame++)
			Engine.Frame(0.02f);
	}
}
