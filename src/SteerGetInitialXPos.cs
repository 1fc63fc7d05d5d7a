using UnityEngine;

public class SteerGetInitialXPos : MonoBehaviour
{
    private UnityEngine.UI.Slider slider;

    void Awake()
    {
        slider = GetComponent<UnityEngine.UI.Slider>();
    }

    // push the player X position to the slider and remove script
    void Start()
    {
        slider.value = GameObject.FindGameObjectWithTag("Player").transform.position.x;
        Destroy(this);
    }
}
