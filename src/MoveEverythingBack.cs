/*
 * Keeps the player near the origin. When the player passes distance on z, every collected object
 * is shifted back by that amount, RoadSpawn and GameController are told, and MoveObjectsBack
 * subscribers receive the negative shift.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoveEverythingBack : MonoBehaviour {

    [SerializeField]
    private RoadSpawn roadSpawn;
    private GameObject player;

    public delegate void MoveObjectsBackDelegate(float value);
    public static event MoveObjectsBackDelegate MoveObjectsBack;

    [SerializeField]
    private float distance = 100f;

    private List<GameObject> objects = new List<GameObject>();

    private void Awake() {
        player = GameObject.FindGameObjectWithTag("Player");

        // Objects are gathered once here. FindGameObjectsWithTag returns only active objects, so
        // anything inactive or created later is shifted only if it listens to MoveObjectsBack.
        AddObjectWithTag("Road");
        AddObjectWithTag("Graphic");
        AddObjectWithTag("Player");
        AddObjectWithTag("CarAI");
        AddObjectWithTag("MainCamera");

    }

    private void AddObjectWithTag(string tag) {

        GameObject[] objs = GameObject.FindGameObjectsWithTag(tag);

        foreach(GameObject go in objs) {
            objects.Add(go);
        }

    }

    private void Update() {
        if(player.transform.position.z > distance) {
            MoveEverything();
        }
    }

    private void MoveEverything() {

        foreach(GameObject go in objects) {
            // With distance 100, a player at z 100.5 ends at 0.5, and every collected object moves
            // by the same amount, keeping their relative positions.
            go.transform.position += new Vector3(0, 0, -distance);
        }

        roadSpawn.SubtractZOffset(-distance);

        // The null check skips the call when nothing is subscribed.
        if(MoveObjectsBack != null) {
            MoveObjectsBack(-distance);
        }

        FindObjectOfType<GameController>().MovedBack();

    }

    public float GetMoveDistance() {
        return distance;
    }

}
