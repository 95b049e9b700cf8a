/*
 * Spawns spark and score effects from prefabs, reached through the static Instance that Awake
 * sets.
 */
using UnityEngine;

public class EffectsManager : MonoBehaviour {
    
    public GameObject SparkPrefab;
    public GameObject ScorePrefab;
    
    public static EffectsManager Instance;
    void Awake () {
        Instance = this;
    }
    
    
    public void SpawnSparks (Vector3 position)
    {
        GameObject newGameObject = Instantiate(SparkPrefab, position, Quaternion.identity);
        // Renaming drops the "(Clone)" suffix Instantiate adds, and parenting groups sparks under
        // this manager.
        newGameObject.name = SparkPrefab.name;
        newGameObject.transform.parent = transform;
    }
    
    public void SpawnScore (Car car)
    {
        // The score appears 6 units ahead of the car along world forward and, parented to it,
        // moves with the car.
        GameObject newGameObject = Instantiate(ScorePrefab, car.transform.position + (Vector3.forward * 6), Quaternion.identity);
        newGameObject.name = ScorePrefab.name;
        newGameObject.transform.parent = car.transform;
    }
}
