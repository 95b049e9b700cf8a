/*
 * Builds an endless lane-based road around the player's car. Awake spawns the chosen player car,
 * and in OneOnOne mode an opponent, as children of this object. Each Update keeps track parts laid
 * out ahead of the player's z position, destroys parts and traffic left far behind, and drops
 * batches of traffic whose spacing and size change with time since level load. While no robber
 * exists, traffic spawning uses robber prefabs and marks the first car placed as the robber.
 * GetLanePosition turns a lane index into an x coordinate for spawning, lane lookup and gizmos.
 */
using UnityEngine;
using System.Collections.Generic;
public class Track : MonoBehaviour
{
    public GameObject[] CarPrefabs;
    public GameObject OpponentPrefab;
    [HideInInspector]
    public Car Player;
    [HideInInspector]
    public  Car Opponent;
    /// <summary>
    /// Z coordinate where the next track part will be placed; each spawned part advances it by its
    /// Length plus LenghtOffset.
    /// </summary>
    public float SpawnedLength;

    [Header ("Track Spawning")]
    [Tooltip("Parent gameobject for all spawned track parts.")]
    public GameObject PartParent;
    [Tooltip("Prefabs that spawn ahead of the player.")]
    public GameObject[] Parts;
    [Tooltip("How much ahead will the track spawn.")]
    public float SpawnAheadDistance;
    [Tooltip("How much behind should a track part be to be destroyed.")]
    public float DespawnDistance;

    [Header ("Player Spawning")]
    [Tooltip("How much ahead will the car spawn.")]
    public float CarSpawnDistance;
    [Tooltip("What lane will the car spawn in.")]
    public int CarSpawnLane;

    [Header ("Track Lanes")]
    [Tooltip("Total number of lanes")]
    public int LaneNumber;
    [Tooltip("Lane width without the line.")]
    public float LaneWidth;
    [Tooltip("Lane separating line width.")]
    public float LaneLineWidth;

    [Header ("Traffic Spawning")]
    [Tooltip("Time it takes to make the game most difficult by spawning more traffic.")]
    public float MaxDifficultyTime;
    [Tooltip("GameObject to parent spawned traffic under.")]
    public GameObject TrafficParent;
    [Tooltip("Traffic prefabs to spawn.")]
    public GameObject[] TrafficCarPrefabs;
    [Tooltip("Robber prefabs to spawn.")]
    public GameObject[] RobberCarPrefabs;
    /// <summary>
    /// Every traffic car still alive; read both for despawning and for the overlap check in
    /// SpawnTraffic.
    /// </summary>
    public List<GameObject> SpawnedTraffic = new List<GameObject> ();
    public GameObject RobberMarkPrefab;
    [Tooltip("Distance at which to spawn opponent.")]
    public float OpponentSpawnStartDistance;
    [Tooltip("Distance at which to start spawning traffic.")]
    public float TrafficSpawnStartDistance;
    [Tooltip("How far ahead to spawn traffic.")]
    public float TrafficSpawnAheadDistance;
    [Tooltip("Starting minimum distance between cars before a new car is spawned.")]
    public float StartingMinTrafficSpawnDistance;
    /// <summary>
    /// Z at which the next traffic batch will be spawned; Start seeds it from
    /// TrafficSpawnStartDistance, then Update moves it forward after each batch.
    /// </summary>
    private float nextTrafficSpawnDistance;
    [Tooltip("Ending minimum distance between cars before a new car is spawned.")]
    public float EndingMinTrafficSpawnDistance;
    [Tooltip("Starting maximum distance between cars before a new car is spawned.")]
    public float StartingMaxTrafficSpawnDistance;
    [Tooltip("Ending Maximum distance between cars before a new car is spawned.")]
    public float EndingMaxTrafficSpawnDistance;
    [Tooltip("How much does the distance deviate when spawning traffic.")]
    public float TrafficSpawnDistanceDeviation;
    [Tooltip("Maximum number of cars that can be spawned.")]
    public int MaximumTrafficCarsToSpawn;
    [Tooltip("Starting Chance for another car spawn.")]
    public float StartingTrafficCarSpawnChance;
    [Tooltip("Ending Chance for another car spawn.")]
    public float EndingTrafficCarSpawnChance;

    [Tooltip("How much does the traffic need to be behind to get despawned.")]
    public float TrafficDespawnDistance;

    /// <summary>
    /// Set in Awake to the most recently awakened Track.
    /// </summary>
    public static Track Instance;

    /// <summary>
    /// Track parts still in the scene, checked each frame for despawning.
    /// </summary>
    public List<GameObject> SpawnedParts = new List<GameObject> ();
    
    void Awake ()
    {
        // The static track instance
        Instance = this;
        // Find the selected player car
        string selectedPlayerCar = "Oldie";
        // Without GameInfo the name stays "Oldie" and the game type checks below treat the mode as
        // neither OneOnOne nor TwoWay.
        if (GameInfo.Instance != null)
        {
            selectedPlayerCar = GameInfo.Instance.SelectedCar;
        }
        // Falls back to the first prefab when no Car.Name matches, so CarPrefabs must be non-empty
        // and every entry needs a Car component.
        GameObject selectedPlayerCarPrefab = CarPrefabs[0];
        foreach (GameObject carPrefab in CarPrefabs)
        {
            Car carTemp = carPrefab.GetComponent<Car>();
            if (carTemp.Name.Equals(selectedPlayerCar))
            {
                selectedPlayerCarPrefab = carPrefab;
                break;
            }
        }
        // Spawn the player
        Player = Instantiate(selectedPlayerCarPrefab, new Vector3(GetLanePosition(CarSpawnLane), 0, CarSpawnDistance), Quaternion.identity).GetComponent<Car>();
        // The player starts at the center x of lane CarSpawnLane and z = CarSpawnDistance.
        Player.Control = CarControlType.Player;
        Player.name = "Player";
        Player.transform.parent = transform;

        //if we are playing one on one mode, spawn the opponent in its static car
        if (GameInfo.Instance != null && GameInfo.Instance.GameType == GameType.OneOnOne) {
            // The opponent always starts in lane 1, at z = OpponentSpawnStartDistance.
            Opponent = Instantiate (OpponentPrefab, new Vector3 (GetLanePosition (1), 0, OpponentSpawnStartDistance), Quaternion.identity).GetComponent<Car> ();
            Opponent.Control = CarControlType.Opponent;
            Opponent.name = "Opponent";
            Opponent.transform.parent = transform;
        }

    }

    void Start ()
    {
        // Traffic stays off the road until the player's look-ahead point passes
        // TrafficSpawnStartDistance.
        nextTrafficSpawnDistance = TrafficSpawnStartDistance;
    }
    
    void Update ()
    {
        // All spawning and despawning below is measured along z only.
        float playerDistance = Player.transform.position.z;
        // Spawn Track Parts
        while (SpawnedLength < playerDistance + SpawnAheadDistance)
        {
            // Randomly pick a track part
            GameObject partPrefab = Parts[Random.Range(0,Parts.Length)];
            // Instantiate it
            GameObject part = Instantiate(partPrefab, Vector3.forward * SpawnedLength, Quaternion.identity);
            part.name = partPrefab.name;
            part.transform.parent = PartParent.transform;

            // Add it to spawned parts list
            SpawnedParts.Add(part);

            // Update spawned length
            TrackPart partTemp = part.GetComponent<TrackPart>();
            // Each part's Length plus LenghtOffset must be positive or the while loop never ends.
            // Example: SpawnedLength 0, player at 0, SpawnAheadDistance 100, parts 30 long with no
            // offset places parts at 0, 30, 60 and 90 and stops at 120.
            SpawnedLength += partTemp.Length + partTemp.LenghtOffset;
        }

        // Despawn Track Parts
        List<GameObject> despawnList = new List<GameObject>();
        foreach (GameObject part in SpawnedParts)
        {
            // Check distance to player
            TrackPart partTemp = part.GetComponent<TrackPart>();
            // A part goes once its far end (start z plus Length) is more than DespawnDistance
            // behind the player, e.g. a part at 0 with Length 30 and DespawnDistance 20 goes when
            // the player passes z 50.
            if (part.transform.position.z + partTemp.Length + DespawnDistance < playerDistance)
            {
                despawnList.Add(part);
            }
        }

        // Removal runs in a second pass because changing SpawnedParts inside its own foreach
        // throws InvalidOperationException.
        foreach (GameObject part in despawnList)
        {
            Destroy(part);
            SpawnedParts.Remove(part);
        }
        
        // When the player is about to reach the traffic spawn (cars faster than player first appear in a distance)
        if (playerDistance + TrafficSpawnAheadDistance > nextTrafficSpawnDistance)
        {
            // Spawn the traffic there and setup the next point
            SpawnTraffic(nextTrafficSpawnDistance);
            // Difficulty fraction is timeSinceLevelLoad / MaxDifficultyTime clamped to 0..1.
            // Example: MaxDifficultyTime 120 at 60 seconds gives 0.5, so a min gap going from 40
            // to 20 becomes 30.
            float nextMinSpawnDistance = Mathf.Lerp(StartingMinTrafficSpawnDistance, EndingMinTrafficSpawnDistance,
            Mathf.Clamp01(Time.timeSinceLevelLoad / MaxDifficultyTime));
            float nextMaxSpawnDistance = Mathf.Lerp(StartingMaxTrafficSpawnDistance, EndingMaxTrafficSpawnDistance,
            Mathf.Clamp01(Time.timeSinceLevelLoad / MaxDifficultyTime));
            // The next batch is placed relative to the current look-ahead point, not to the batch
            // just spawned.
            nextTrafficSpawnDistance = playerDistance + TrafficSpawnAheadDistance +
                Random.Range(nextMinSpawnDistance, nextMaxSpawnDistance);
        }

        // Despawn the traffic behind the player and a set distance
        List<GameObject> despawnedTrafficList = new List<GameObject>();
        foreach(GameObject traffic in SpawnedTraffic)
        {
            // Traffic is judged by its center z alone, with no length added as for track parts.
            if(traffic.transform.position.z + TrafficDespawnDistance < playerDistance)
            {
                despawnedTrafficList.Add(traffic);
            }
        }

        // Actually despawn all the out of range traffic
        foreach(GameObject traffic in despawnedTrafficList)
        {
            Destroy(traffic);
            SpawnedTraffic.Remove(traffic);
        }

        // Check victory condition
        if (Car.RobberInstance != null)
        {
            // The robber counts as escaped-from once the player is more than 100 units ahead of it
            // in z.
            if (Car.RobberInstance.transform.position.z + 100f < Car.PlayerInstance.transform.position.z)
            {
                StartCoroutine(GameManager.Instance.DestroyRobber(false));
            }
        }
    }
    
    void OnDrawGizmos()
    {
        // Draw cubes at lane center points
        for (int i = 0; i < LaneNumber; i++)
        {
            // Editor-only markers, one per lane, at the player spawn z and one lane wide.
            Gizmos.DrawCube(new Vector3(GetLanePosition(i), 0, CarSpawnDistance), new Vector3(LaneWidth,1,1));
        }
    }

    public float GetLanePosition (int i)
    {
        // Calculate Total Width Of The Track
        var totalWidth = LaneNumber * (LaneWidth + LaneLineWidth) - LaneLineWidth;
        // Calculate First Lane's center point
        var center = -totalWidth / 2;
        return center + i * (LaneWidth + LaneLineWidth) + LaneWidth / 2;
    }

    public int GetCarLane(Car car)
    {
        // Only a strictly closer lane replaces the current choice, so ties keep the lower index;
        // with LaneNumber 0 the result is 0.
        int carLane = 0;
        // Check all lanes to see which is closest to the car's X Position
        for (int i = 0; i < LaneNumber; i++)
        {
            if (Mathf.Abs(car.transform.position.x - GetLanePosition(i)) < 
                Mathf.Abs(car.transform.position.x - GetLanePosition(carLane)))
            {
                carLane = i;
            }
        }

        return carLane;
    }

    void SpawnTraffic (float distance)
    {
        // Randomly select how many cars to spawn
        int trafficCarsToSpawn = 1;
        // The count starts at 1 and each successful roll adds one until MaximumTrafficCarsToSpawn.
        // Example: chance 0.5 and maximum 3 give one car half the time, two a quarter and three a
        // quarter. At least one car is always attempted.
        float spawnChance = Mathf.Lerp(StartingTrafficCarSpawnChance, EndingTrafficCarSpawnChance,
        Mathf.Clamp01(Time.timeSinceLevelLoad / MaxDifficultyTime));

        while (trafficCarsToSpawn < MaximumTrafficCarsToSpawn)
        {
            if (Random.value < spawnChance)
            {
                trafficCarsToSpawn++;
            }
            else
            {
                break;
            }
        }

        // Create a list of lane numbers
        List<int> lanesList = new List<int>();
        for (int i = 0; i < LaneNumber; i++)
        {
            lanesList.Add(i);
        }

        // Create the list of selected lane numbers
        int[] selectedLanes = new int[trafficCarsToSpawn];
        // Lanes are drawn without replacement so each car in a batch gets its own lane;
        // trafficCarsToSpawn must not exceed LaneNumber or indexing the emptied list throws.
        for (int i = 0; i < trafficCarsToSpawn; i++)
        {
            // Pick a lane, remove it from the list
            int selectedLane = lanesList[Random.Range(0, lanesList.Count)];
            // Remove works by value, which is exact here because the list holds each lane index
            // once.
            lanesList.Remove(selectedLane);

            // Add it to the array
            selectedLanes[i] = selectedLane;
        }

        // Instantiate cars
        for (int i = 0; i < trafficCarsToSpawn; i++)
        {
            // Get lane position
            float carXPosition = GetLanePosition(selectedLanes[i]);

            // Get random car
            GameObject trafficPrefab = TrafficCarPrefabs[Random.Range(0, TrafficCarPrefabs.Length)];

            // If no robber car exist select a robber car prefab
            if(Car.RobberInstance == null)
            {
                // Until a robber is instantiated, every car in the batch uses a robber prefab,
                // including after a skipped spawn.
                trafficPrefab = RobberCarPrefabs[Random.Range(0, RobberCarPrefabs.Length)];
            }

            // Make sure there are no cars nearby
            bool canSpawn = true;

            foreach (GameObject traffic in SpawnedTraffic)
            {
                // A car is blocked when an existing car sits within half a lane width in x and
                // within three deviations in z; only that car is skipped, the rest of the batch
                // still tries.
                if (Mathf.Abs(traffic.transform.position.x - carXPosition) < LaneWidth / 2)
                {
                    if(Mathf.Abs(traffic.transform.position.z - distance) < TrafficSpawnDistanceDeviation * 3)
                    {
                        canSpawn = false;
                        break;
                    }
                }
            }

            if(canSpawn)
            {
                // Instantiate yo
                GameObject traffic = Instantiate(trafficPrefab, new Vector3(carXPosition, 0,
                    distance + Random.Range(-TrafficSpawnDistanceDeviation, TrafficSpawnDistanceDeviation)), Quaternion.identity);
                traffic.name = trafficPrefab.name;
                traffic.transform.parent = TrafficParent.transform;
                SpawnedTraffic.Add(traffic);
                Car cartemp = traffic.GetComponent<Car>();
                cartemp.Control = CarControlType.Traffic;

                // If no robber was set, add it
                if(Car.RobberInstance == null)
                {
                    // The first car actually placed while no robber exists becomes the robber, so
                    // later cars in the same batch use normal traffic prefabs.
                    cartemp.IsRobber = true;
                    Car.RobberInstance = cartemp;

                    // Spawn a target mark on it
                    GameObject robberMark = Instantiate(RobberMarkPrefab, cartemp.transform.position, Quaternion.identity);
                    // The mark is handed the robber's Car as its Target.
                    robberMark.GetComponent<RobberMark>().Target = cartemp;
                    robberMark.transform.parent = transform;
                    robberMark.name = RobberMarkPrefab.name;
                }

                // In 2-way mode select first half to be reversed
                if(GameInfo.Instance != null &&
                    GameInfo.Instance.GameType == GameType.TwoWay
                    && selectedLanes[i] < LaneNumber / 2f)
                {
                    // Lanes below LaneNumber / 2 (float) drive reversed: with 4 lanes that is
                    // lanes 0 and 1, with 3 lanes also lanes 0 and 1, so the middle lane counts as
                    // reversed.
                    cartemp.ReverseDirection = true;
                }
            }
        }
        

    }
}
