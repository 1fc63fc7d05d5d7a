using UnityEngine;

// used on main menu to turn camera left or right depending on the values
public class YCamRotator : MonoBehaviour
{
    [SerializeField]
    private Transform target;

    // Update is called once per frame
    void Update()
    {
        transform.eulerAngles = new Vector3(0f, target.position.x / 2, 0f);
    }
}
