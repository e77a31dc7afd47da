/*
 * Runs the runner round: after a three-second delay, it spawns a cloud and an obstacle or bee
 * ahead of the boy every four seconds. A randomizer picks between obstacle and bee. Houses from
 * HouseSpawner are linked to the boy for cleanup once their spawning finishes. Each hit spawns a
 * hit effect and costs a life; losing the last one stops control and ends as a loss a second
 * later, while reaching the end of the run ends as a win.
 */
using System.Collections;
using System.Collections.Generic;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;
using Randomizer = EduUtils.GameUtil.Randomizer;

public class RunningBoyGame : CustomGameScript
{
    [SerializeField] private LifeHUD lifeHud;
    //------------ SOUNDS ------------
    [SerializeField] private AudioClip hitFx;
    [SerializeField] private AudioClip goodFx;
    [SerializeField] private ParticleSystemCleaner starsSFX;
    [SerializeField] private ParticleSystemCleaner hitSFX;

    [SerializeField] private Boy boy;
    [SerializeField] private GameObject beePrefab;
    [SerializeField] private ObjectSequence cityObstaclePrefab;
    [SerializeField] private ObjectSequence villageObstaclePrfab;
    [SerializeField] private ObjectSequence cloudPrefab;
    [SerializeField] private HouseSpawner houseSpawner;

    private Randomizer obstacleRandom;

    private SoundManager sManager;

    //------------ SOUNDS ------------

    private SoundClip hitFXClip;
    private SoundClip goodFXClip;
    private const float initialDelay = 3f;

    private const float spawnInterval = 4f;

    private const float cloudLifetime = 10f;

    // Bee offscreen lifetime
    private const float beeLifetime = 10f;

    // Obstacle offscreen lifetime
    private const float obstacleLifetime = 10f;
    [SerializeField] private float cityMaxX;
    private SpawnFunction[] spawnFunctions;

    private void Start()
    {
        InitializeSoundManager();
        // Draws 0 or 1, which index spawnFunctions: obstacles at 0, the bee at 1.
        obstacleRandom = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(0, 1, false);

        // Both repeating calls are looked up by method name string, so renaming SpawnCloud or
        // SpawnRandomObject breaks them.
        InvokeRepeating("SpawnCloud", initialDelay, spawnInterval);
        spawnFunctions = new[]
            {new SpawnFunction(SpawnObstacles), new SpawnFunction(SpawnBee)};
        InvokeRepeating("SpawnRandomObject", initialDelay, spawnInterval);
        // Until this event fires, the houses have no player assigned and are never destroyed.
        houseSpawner.OnSpawnComplete += OnHouseSpawnComplete;
        boy.OnFinish += GameDone;
        boy.OnHitEvent += OnBoyHit;
    }

    private void InitializeSoundManager()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();


        hitFXClip = sManager.addSound(hitFx, "SFX");
        goodFXClip = sManager.addSound(goodFx, "SFX");
    }

    private void GameDone()
    {
        // die must not run twice.
        if (gameIsDead)
        {
            return;
        }
        // Stops the cloud and object spawning before handing over to die.
        CancelInvoke();
        die(1);
    }

    private void OnHouseSpawnComplete(List<DestructibleObject> targets)
    {
        foreach (var destructibleObject in targets)
        {
            destructibleObject.Init(boy.transform);
        }
    }

    private delegate void SpawnFunction();

    private void SpawnRandomObject()
    {
        var spawnIndex = obstacleRandom.getRandom(false);
        spawnFunctions[spawnIndex]();
    }

    private void SpawnCloud()
    {
        // Clouds appear 20 units ahead of the boy at a random height between -2 and 5 and are
        // removed after ten seconds.
        var spawnPosition = new Vector3(boy.transform.position.x + 20f, Random.Range(-2f, 5f), 0f);
        var cloud = Instantiate(cloudPrefab, spawnPosition, Quaternion.identity);
        cloud.setRandomCurrentChildIndex();
        Destroy(cloud.gameObject, cloudLifetime); // Destroy cloud after lifetime
    }

    private void SpawnObstacles()
    {
        var spawnPosition = new Vector3(boy.transform.position.x + Random.Range(20f, 30f), -4.3f, 0f);
        // From cityMaxX onward the village obstacles are used, and the city ones before it.
        var obstaclePrefab =
            boy.transform.position.x >= cityMaxX ? villageObstaclePrfab : cityObstaclePrefab;
        var obs = Instantiate(obstaclePrefab, spawnPosition, Quaternion.identity);
        obs.setRandomCurrentChildIndex();
        Destroy(obs.gameObject, obstacleLifetime); // Destroy obstacle after lifetime
    }

    private void SpawnBee()
    {
        var spawnPosition = new Vector3(boy.transform.position.x + 20f, -1f, 0f);


        var bee = Instantiate(beePrefab, spawnPosition, Quaternion.identity);
        Destroy(bee, beeLifetime); // Destroy bee after lifetime
    }

    private void OnBoyHit(Transform target)
    {
        // The hit effect appears at the object that was hit, not at the boy.
        Instantiate(hitSFX, target.position, Quaternion.identity);
        TakeLife();
    }


    private void TakeLife()
    {
        hitFXClip.Play();
        if (lifeHud.decreaseLifes() <= 0)
        {
            // Reaching the end once the last life is gone must not win.
            boy.OnFinish -= GameDone;
            boy.OnDie();
            // die(0) runs one second later, while the boy has already stopped responding to input.
            StartCoroutine(OnDie());
        }
    }

    private IEnumerator OnDie()
    {
        yield return new WaitForSeconds(1f);
        die(0);
    }
}
