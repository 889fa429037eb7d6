/*
 * Each test captures the console afresh, resets GameManager's static health and attack flag, and
 * loads level 1 with a new Scene. It then advances frames with scene.Run and asserts on printed
 * text, object activity, animation state, the soldier's transform and health.
 */
using UnityEngine;
using Xunit;

public class GameTests{
	/// <summary>
	/// Console output goes to this writer so that tests can compare the printed lines exactly.
	/// </summary>
	readonly System.IO.StringWriter output = new();
	Scene scene;
	public GameTests(){
		System.Console.SetOut(output);
		GameManager.MAX_HEALTH = 100;
		GameManager.isPlayeAttack = false;
		Load(1);
	}
	/// <summary>
	/// LoadLevel empties the object list and queued calls before the Scene is built, so objects
	/// from an earlier load stop running. MAX_HEALTH is not reset here.
	/// </summary>
	void Load(int level){ Application.LoadLevel(level); scene = new Scene(); }
	Transform soldier => scene.soldierObject.transform;
	Animation animation => scene.soldier.animation;
	bool muted => scene.fireSound.audio.mute;

	[Fact]
	public void LevelOneClearedShowsAdOneOnce(){
		// Half a second, or 25 frames, with enemyOne still alive must print nothing.
		scene.Run(0.5f);
		Assert.Empty(output.ToString());
		Object.Destroy(scene.enemyOne);
		scene.Run(1);
		Assert.Equal("Video ad one displayed\n", output.ToString());
	}

	[Fact]
	public void LevelTwoBeginsWithTheWeaponOffAndClearsLevelOneASecondLater(){
		scene.enemyLevel2.SetActive(true);
		scene.Run(0.9f);
		Assert.False(scene.levels.playerfire.enabled || scene.levels.isLevelCleared || scene.heli3.activeInHierarchy);
		scene.Run(0.2f);
		Assert.True(scene.levels.isLevelCleared);
	}

	[Fact]
	public void LevelTwoClearedSwitchesShipsAndShowsAdTwoOnlyAfterAdOne(){
		scene.enemyLevel2.SetActive(true);
		scene.Run(1.1f);
		Object.Destroy(scene.enemyTwo);
		scene.Run(0.1f);
		Assert.True(scene.heli3.activeInHierarchy && !scene.fpsShip2.activeInHierarchy);
		Object.Destroy(scene.enemyOne);
		scene.Run(2.9f);
		Assert.Equal("Video ad one displayed\nVideo ad two displayed\n", output.ToString().Replace("Level 1 Clear\n", ""));
		Assert.False(scene.fpsShip3.activeInHierarchy || scene.enemy4.activeInHierarchy);
		scene.Run(0.2f);
		Assert.True(scene.fpsShip3.activeInHierarchy && scene.enemy4.activeInHierarchy && scene.levels.collectionEnemy == 1);
	}

	[Fact]
	public void SoldierMutesTheFireSoundForThreeSecondsEvenIfSetToAttackAtStart(){
		scene.Run(2.9f);
		Assert.True(muted);
		scene.Run(0.2f);
		Assert.False(muted);
		GameManager.isPlayeAttack = true;
		Load(1);
		scene.Run(0.8f);
		Assert.False(scene.fireEffect.activeInHierarchy);
		scene.Run(0.7f);
		Assert.Equal("attack start\nON\nOFF\nON\n", output.ToString());
		Assert.True(muted && scene.soldier.localSpeed > 0);
	}

	[Fact]
	public void SoldierTurnsUprightToThePlayerAndWalksAtLocalSpeed(){
		scene.player.transform.position = new Vector3(0, 2, 0);
		scene.Run(1);
		var before = Vector3.Distance(soldier.position, default);
		scene.Run(1);
		// The distance to the player shrinks by 0.8 over the second, matching the localSpeed of
		// 0.8 asserted in the range test.
		Assert.Equal(0.8f, before - Vector3.Distance(soldier.position, default), 3);
		Assert.Equal(0, soldier.position.y);
		Assert.True(animation.IsPlaying("Walk"));
	}

	[Fact]
	public void SoldierHoldsDuringADeathClipAndIdlesWhenThePlayerIsDead(){
		animation.AddClip(new AnimationClip{ name = "Daying_on_belt", length = 5 });
		scene.Run(0.1f);
		animation.Play("Daying_on_belt");
		var from = soldier.position;
		scene.Run(0.5f);
		Assert.Equal(from, soldier.position);
		GameManager.MAX_HEALTH = 0;
		scene.Run(3.1f);
		Assert.True(animation.IsPlaying("Idle") && muted);
	}

	[Fact]
	public void SoldierInRangeFacesThePlayerFiresAndTakesHealthByLevelThenChasesAgain(){
		soldier.position = new Vector3(1, 0, 1);
		scene.Run(0.02f);
		Assert.NotNull(GameObject.Find("Flame(Clone)"));
		// From (1, 0, 1), the player at the origin lies along (-1, 0, -1). Atan2(-1, -1) is -135
		// degrees, which eulerAngles wraps to 225.
		Assert.Equal(225, soldier.eulerAngles.y, 3);
		Assert.Equal(0, scene.soldier.localSpeed);
		Assert.Equal(1, animation["Fire"].layer);
		scene.Run(0.1f);
		Assert.Null(GameObject.Find("Flame(Clone)"));
		Assert.Equal(94, GameManager.MAX_HEALTH);
		soldier.position = new Vector3(3, 0, 4);
		scene.Run(0.02f);
		Assert.Equal(-1, animation["Fire"].layer);
		Assert.Equal(0.8f, scene.soldier.localSpeed);
		// Loading level 3 rebuilds the scene but leaves MAX_HEALTH at 94, so the assert below
		// measures a drop of 0.5 from 94.
		Load(3);
		soldier.position = new Vector3(1, 0, 1);
		scene.Run(0.1f);
		Assert.Equal(93.5f, GameManager.MAX_HEALTH, 3);
	}
}
