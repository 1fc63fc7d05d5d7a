/*
 * Moves and turns the camera toward target after the static GameController.GameOverEvent fires.
 */
using UnityEngine;

public class GameOverCameraMove : MonoBehaviour {

    public Transform target;
    public float speed;
    public float cancelDistance;

    private bool moveCamera;
    private bool rotateCamera;

    private void Awake() {
        GameController.GameOverEvent += GameOver;
    }

    private void OnDestroy() {
        // Unsubscribing matters because the event is static and would otherwise still call this
        // destroyed object.
        GameController.GameOverEvent -= GameOver;
    }

    private void GameOver() {
        moveCamera = true;
        rotateCamera = true;
    }

    private void Update() {
        if (moveCamera) {
            float dist = Vector3.Distance(transform.position, target.position);
            // The step scales with the remaining distance, so the camera slows as it closes in.
            // For example, speed 2, distance 10 and a 0.02 s frame give a step of 0.4.
            float step = (speed * dist) * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, target.position, step);

            // The distance is measured before the move. Once it drops below cancelDistance the
            // camera stops moving, but it keeps rotating toward target.
            if(dist < cancelDistance) {
                moveCamera = false;
            }
        } 

        if (rotateCamera) {
            Quaternion targetRotation = Quaternion.LookRotation(target.position - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, speed * Time.deltaTime);
        }

    }
}
