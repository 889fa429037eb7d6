/*
 * Watches two enemy groups every frame and moves the level through two stages. When enemyShipOne
 * is active and has no capsule colliders left, the first stage counts as cleared. When EnemyLevel2
 * is active, playerfire is switched off and isLevelCleared is set a second later. Once that flag
 * is set and EnemyLevel2 has no capsule colliders left, the ships are swapped and FPSShip3 and
 * Enemy4 are shown three seconds later.
 */
using UnityEngine;
using System;

[System.Serializable]
public class PlayerFire1 : MonoBehaviour{
    public GameObject startHeli;
    public GameObject Enemy4;
    public GameObject enemyShipOne;
    public bool isLevelCleared;
    public GameObject EnemyLevel2;
    public GameObject FPSShip2;
    public GameObject FPSShip3;
    public GameObject Heli3;
    public int collectionEnemy;
    bool Video_Ad = false;
    bool VideoAdOne = true;
    bool VideoAdTwo = true;
    int HeyZapADCounter = 0;
    public PlayerFire playerfire;
    public void Start()
    {
        Enemy4.SetActive(false);
        isLevelCleared = false;
        collectionEnemy = 0;
        Heli3.SetActive(false);
        FPSShip3.SetActive(false);
    }
    public void SomeDelay()
    {
        print("Level 1 Clear");
        isLevelCleared = true;
    }
    public void ActivateShip2()
    {
        FPSShip3.SetActive(true);
        Enemy4.SetActive(true);
    }
    public void Update()
    {
        if ((enemyShipOne.GetComponentsInChildren<CapsuleCollider>()).Length == 0 && enemyShipOne.activeInHierarchy)
        {
            // The counter only moves from 0 to 1 here and from 1 to 2 below, so it ends at 2
            // whichever stage fires again.
            if (HeyZapADCounter == 0)
                HeyZapADCounter++;
            LevelXCleared();
        }
        if (EnemyLevel2.activeInHierarchy)
        {
            playerfire.enabled = false;
            // This runs on every frame while EnemyLevel2 is active, so a new one-second call to
            // SomeDelay is queued each frame.
            Invoke("SomeDelay", 1);
        }
        if (isLevelCleared && (EnemyLevel2.GetComponentsInChildren<CapsuleCollider>()).Length == 0)
        {
            FPSShip2.SetActive(false);
            Heli3.SetActive(true);
            if (HeyZapADCounter == 1)
                HeyZapADCounter++;
            LevelXCleared();
            Invoke("ActivateShip2", 3);
            if (collectionEnemy == 0)
                collectionEnemy++;
        }
    }
    public void LevelXCleared()
    {
        // The VideoAdOne and VideoAdTwo flags make each message log at most once, even though this
        // runs on every frame a stage stays cleared.
        if (VideoAdOne == true && HeyZapADCounter == 1) {
            Debug.Log("Video ad one displayed");
            VideoAdOne = false;
        } else if (VideoAdTwo == true && HeyZapADCounter == 2) {
            Debug.Log("Video ad two displayed");
            VideoAdTwo = false;
        }
    }
}
