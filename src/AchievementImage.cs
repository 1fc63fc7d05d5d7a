/*
 * Picks one of the serialized sprites for a score and shows it on the Image on the same object,
 * which Awake caches.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementImage : MonoBehaviour {

    [SerializeField]
    private Sprite[] images;
    private Image img;

    private void Awake() {
        img = GetComponent<Image>();
    }

    /// <summary>
    /// The checks run in ascending order and each later match overwrites index, so the highest
    /// threshold passed wins. The thresholds are strict: 1000 gives 1 and 1001 gives 2. Scores
    /// above 50000 need at least ten sprites in images.
    /// </summary>
    public void SetImage(float score) {
        int index = 0;
        if (score > 250) {
            index = 1;
        }
        if (score > 1000) {
            index = 2;
        }
        if (score > 2500) {
            index = 3;
        }
        if (score > 4000) {
            index = 4;
        }
        if (score > 7500) {
            index = 5;
        }
        if (score > 10000) {
            index = 6;
        }
        if (score > 17500) {
            index = 7;
        }
        if (score > 30000) {
            index = 8;
        }
        if (score > 50000) {
            index = 9;
        }
        img.sprite = images[index];
    }

}
