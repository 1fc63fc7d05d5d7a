using UnityEngine;

public class RoadSpawn : MonoBehaviour
{
    // roads to be instantiated on spawn
    private GameObject[] roads;
    public float lastZ;

    void Start()
    {
        GetRoadsAndSetLastZ();
    }

    // get all 'Road' prefabs from scene with Road Tag and gets their last Z axis for spawning control
    private void GetRoadsAndSetLastZ()
    {
        roads = GameObject.FindGameObjectsWithTag("Road");
        lastZ = roads[0].transform.position.z;
        // start at index 1 because index 0 is already set
        for (int i = 1; i < roads.Length; i++)
        {
            if (lastZ < roads[i].transform.position.z)
            {
                lastZ = roads[i].transform.position.z;
            }
        }
    }

    // spawns specific tiles on map if the invisible line is reached
    private void OnTriggerEnter(Collider target)
    {
        if (target.tag == "Road")
        {
            // checks if original z is same as lastZ so it wont spawn in all roads
            if (target.transform.position.z == lastZ)
            {
                Vector3 v = target.transform.position;
                // uses road size so it should be dynamic
                float roadSize = ((BoxCollider)target).size.z;
                // gets only deactivated roads and makes them active
                for (int i = 0; i < roads.Length; i++)
                {
                    if (!roads[i].activeInHierarchy)
                    {
                        v.z += roadSize;
                        // update last z
                        lastZ = v.z;
                        roads[i].transform.position = v;
                        roads[i].SetActive(true);
                    }
                }
            }
        }
    }

    // shift last Z by the given offset
    public void SubtractZOffset(float value)
    {
        lastZ += value;
    }
}
