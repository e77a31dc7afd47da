/*
 * Fills the level with houses and decorations, handling the first definition and then the second.
 * Each spawn loop places an object a random offset to the right of the last one, yields a frame,
 * and stops once the next position would pass endX. Every spawned object gets a
 * DestructibleObject. After all four loops finish, the full list goes out through OnSpawnComplete
 * so listeners can attach the player to it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;

public class HouseSpawner : MonoBehaviour
{
    [SerializeField] private HouseTypeDefinition[] houseDefintinions;

    private readonly List<DestructibleObject> destructibleObjects = new();
    public event UnityAction<List<DestructibleObject>> OnSpawnComplete;

    private async void Start()
    {
        // Definition 0 is filled completely before definition 1 starts, each with houses before
        // decorations.
        await SpawnHouses(0);
        await SpawnDecorations(0);


        await SpawnHouses(1);
        await SpawnDecorations(1);
        OnSpawnComplete?.Invoke(destructibleObjects);
    }

    private async Task SpawnHouses(int defIndex)
    {
        var def = houseDefintinions[defIndex];

        // The anchor moves to each new house, so positions climb until one exceeds endX; with
        // offsets 5 to 10 from x 0, the first house lands between 5 and 10, the next 5 to 10
        // beyond that, and so on.
        while (true)
        {
            var randomOffset = Random.Range(def.minOffset, def.maxOffset);
            // Houses and decorations all sit at the fixed height -4.4.
            var spawnPosition = new Vector3(def.startSpawnTransform.position.x + randomOffset, -4.4f, 0);

            if (spawnPosition.x > def.endX)
                break;

            var house1 = Instantiate(def.houseType1, spawnPosition, Quaternion.identity);
            destructibleObjects.Add(house1.gameObject.AddComponent<DestructibleObject>());
            house1.setRandomCurrentChildIndex();
            // City rows add a second house with probability 0.75, up to 10 units right of the
            // first, and that house becomes the next anchor.
            if (def.isCity)
            {
                var hasHouse2 = Random.value <= 0.75f;
                var spawnPosition2 = new Vector3(spawnPosition.x + Random.Range(0f, 10), -4.4f);

                if (hasHouse2)
                {
                    var house2 = Instantiate(def.houseType2, spawnPosition2, Quaternion.identity);
                    destructibleObjects.Add(house2.gameObject.AddComponent<DestructibleObject>());
                    house2.setRandomCurrentChildIndex();
                    // HouseTypeDefinition is a class, so this writes back into the serialized
                    // definition and replaces its start transform with the last spawned object.
                    def.startSpawnTransform = house2.transform;
                }
                else
                {
                    def.startSpawnTransform = house1.transform;
                }
            }
            else
            {
                def.startSpawnTransform = house1.transform;
            }


            // Task.Yield spreads the spawning over several frames instead of doing it all in one.
            await Task.Yield();
        }
    }

    private async Task SpawnDecorations(int defIndex)
    {
        var def = houseDefintinions[defIndex];
        while (true)
        {
            var randomOffset = Random.Range(def.minOffset, def.maxOffset);
            var spawnPosition = new Vector3(def.startDecorTransform.position.x + randomOffset, -4.4f, 0);

            if (spawnPosition.x > def.endX)
                break;


            var decor = Instantiate(def.decorPrefab, spawnPosition, Quaternion.identity);
            decor.setRandomCurrentChildIndex();
           
            def.startDecorTransform = decor.transform;
            destructibleObjects.Add(decor.gameObject.AddComponent<DestructibleObject>());
           
            await Task.Yield();
        }
    }

    [System.Serializable]
    public class HouseTypeDefinition
    {
        public ObjectSequence houseType1;
        public ObjectSequence houseType2;
        public ObjectSequence decorPrefab;
        public float starX;
        public float endX;
        public float minOffset;
        public float maxOffset;
        public Transform startSpawnTransform;
        public Transform startDecorTransform;
        public bool isCity = true;
    }
}
