/*
 * On Start, creates itemCount prefabs chosen at random from spawnPrefabs. Each one goes to a
 * random X and Z within the terrain data's size at the fixed spawnHeight, and every instance is
 * kept in _spawnedObjects.
 */
using UnityEngine;
using Velnotia.SimEngine;
using System.Collections.Generic;

public class RandomSpawner : MonoBehaviour {
    public Terrain terrain;
    public GameObject[] spawnPrefabs;

    private List<GameObject> _spawnedObjects;

    public int itemCount = 100;
    public float spawnHeight = 1f;

    void Start () {
        _spawnedObjects = new List<GameObject> (itemCount);

        Vector3 worldSize = terrain.terrainData.size;

        for(int i=0;i<itemCount;i++) {
            // The integer overload excludes its max, so the index runs from 0 to Length - 1.
            int prefabIndex = Random.Range(0, spawnPrefabs.Length);

            float randomX = Random.Range (0f, worldSize.x);
            float randomZ = Random.Range (0f, worldSize.z);
            

            GameObject spawned = Instantiate(spawnPrefabs[prefabIndex], new Vector3(randomX, spawnHeight, randomZ), Quaternion.identity) as GameObject;
            _spawnedObjects.Add(spawned);
        }

    }
	
	void Update () {
	    
	}
}
