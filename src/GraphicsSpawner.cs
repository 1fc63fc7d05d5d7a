/*
 * Pools roadside scenery tagged "Graphic" and places it along the z axis. Start hides every piece
 * and fills the stretch from z 0 up to the spawner at random spacing. Update then places a random
 * inactive piece at the spawner's position whenever the last one placed has fallen far enough
 * behind. Pieces become available again only once they are inactive and UpdateInactiveObjects
 * re-adds them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GraphicsSpawner : MonoBehaviour {

    private GameObject[] prefabs;   
    private List<GameObject> inactivePrefabs = new List<GameObject>();
    [SerializeField]
    private int initialGraphicsAmount;
    [SerializeField]
    private float spawnDistanceMin = 25;
    [SerializeField]
    private float spawnDistanceMax = 50;
    private float spawnDistance;
    private GameObject lastRelocatedGraphic;

    [SerializeField]
    private string[] cityNames;

    private void Awake() {
        prefabs = GameObject.FindGameObjectsWithTag("Graphic");
    }

    private void Start() {

        foreach(GameObject graph in prefabs) {
            graph.SetActive(false);
        }

        UpdateInactiveObjects();

        // Pieces are laid from z 0 toward the spawner. With the spawner at z 100 and gaps of 30,
        // 40 and 35, the pieces land at 0, 30 and 70, and the loop ends when z goes negative.
        float z = transform.position.z;

        while (z > 0) {
            SpawnObject(transform.position - new Vector3(0, 0, z));
            z -= Random.Range(spawnDistanceMin, spawnDistanceMax);
        }

    }

    private void Update() {

        // spawnDistance stays 0 until the first placement in Update, so the first check passes as
        // soon as the last piece lies behind the spawner.
        if (lastRelocatedGraphic != null) {

            // A new gap of 25 to 50 is drawn for each placement and used for the next check.
            if (lastRelocatedGraphic.transform.position.z + spawnDistance < transform.position.z) {
                spawnDistance = Random.Range(spawnDistanceMin, spawnDistanceMax);
                SpawnObject(transform.position);
                UpdateInactiveObjects();
            }
        }
        else {
            // With nothing placed yet, a piece is placed right away.
            spawnDistance = Random.Range(spawnDistanceMin, spawnDistanceMax);
            SpawnObject(transform.position);
            UpdateInactiveObjects();
        }

    }

    IEnumerator RelocateObject() {

        while (true) {
            yield return new WaitForSeconds(Random.Range(spawnDistanceMin, spawnDistanceMax));
            SpawnObject(transform.position);
            UpdateInactiveObjects();
        }

    }

    private void SpawnObject(Vector3 pos) {

        // When the pool is empty, nothing is placed and lastRelocatedGraphic keeps its old value.
        if (inactivePrefabs.Count != 0) {
            GameObject go = inactivePrefabs[Random.Range(0, inactivePrefabs.Count)];
            inactivePrefabs.Remove(go);

            go.SetActive(true);
            go.transform.position = pos;

            lastRelocatedGraphic = go;

            if (go.GetComponentInChildren<TextMesh>()) {

                // Every TextMesh under the piece gets its own random city name; cityNames must not
                // be empty when such text exists.
                TextMesh[] txt = go.GetComponentsInChildren<TextMesh>();
                ChangeCityText(txt);
            }

        }
    }

    private void UpdateInactiveObjects() {

        for (int i = 0; i < prefabs.Length; i++) {
            // The Contains check keeps a piece from being pooled twice.
            if (!prefabs[i].activeInHierarchy && !inactivePrefabs.Contains(prefabs[i])) {
                inactivePrefabs.Add(prefabs[i]);
            }
        }

    }

    private void ChangeCityText(TextMesh[] text) {

        foreach(TextMesh txt in text) {
            txt.text = cityNames[Random.Range(0, cityNames.Length)];
        }

    }

}
