using UnityEngine;
using System.Collections.Generic;

public class SpawnCarScript : MonoBehaviour
{
    [SerializeField]
    private float[] xSpawnPos;
    private float carDistanceRight;
    private float carDistanceLeft;
    public float lastZ;

    [SerializeField]
    private int initialCarsAmount = 7;

    [SerializeField]
    private float carDistanceRightConstant = 45f;
    [SerializeField]
    private float carDistanceLeftConstant = 75f;
    [SerializeField]
    private float initialCarDistance = 45f;

    private GameObject lastSpawnedCarRight;
    private GameObject lastSpawnedCarLeft;

    private GameObject[] cars;

    [SerializeField]
    List<GameObject> inactiveCars = new List<GameObject>();

    private float maxSpeed;

    [SerializeField]
    // used for posterior control in initial car spawning
    // Percentage of spawning in the two right lanes
    private float laneSpawnPercentage = 0.2f;

    void Awake()
    {
        cars = GameObject.FindGameObjectsWithTag("CarAI");
        carDistanceRight = carDistanceRightConstant;
        carDistanceLeft = carDistanceLeftConstant;
    }

    void Start()
    {
        // disable all in start
        foreach (GameObject c in cars)
        {
            DeactivateCar(c);
        }
        InitialCarSpawner(initialCarsAmount);
        lastZ = GameController.distanceTravelled + transform.position.z;
    }

    void Update()
    {
        // distance from last spawned car - car distance random so it spawns randomly with a max value
        if (lastSpawnedCarRight.transform.position.z + carDistanceRight < transform.position.z && AvailableCars())
        {
            GameObject c = inactiveCars[0];
            SpawnCar(c, RandomizeLaneRight(), false);
            lastSpawnedCarRight = c;
            carDistanceRight = Random.Range(carDistanceRightConstant * 0.8f, carDistanceRightConstant * 1.2f);
        }
        if (lastSpawnedCarLeft.transform.position.z + carDistanceLeft < transform.position.z && AvailableCars())
        {
            GameObject c = inactiveCars[0];
            SpawnCar(c, RandomizeLaneLeft(), false);
            lastSpawnedCarLeft = c;
            carDistanceLeft = Random.Range(carDistanceLeftConstant * 0.8f, carDistanceLeftConstant * 1.2f);
        }
    }

    private bool AvailableCars()
    {
        if (inactiveCars.Count == 0)
        {
            return false;
        }
        return true;
    }

    private void InitialCarSpawner(int amount)
    {
        // using initial offset to control the car spawn position
        float finalCarDistance = 0;

        for (int i = 0; i < amount; i++)
        {
            // in case not enough for i < amount
            if (inactiveCars.Count == 0)
            {
                return;
            }
            // use lastSpawnedCar to not repeat same car on each spawn
            GameObject c = inactiveCars[0];
            // initial lastCarSpawned is the first item so it can be referenced later on (random gen)
            if (i == 0)
            {
                lastSpawnedCarRight = c;
                lastSpawnedCarLeft = c;
            }
            SpawnCar(c, RandomizeLane(), true);
            // subtract the minus z distance so it goes to spawn lane
            c.transform.position -= new Vector3(0, 0, finalCarDistance);
            FindObjectOfType<CoinManager>().SpawnCoin(c.transform.position);
            // add random value to the final distance to apply offset
            finalCarDistance += initialCarDistance + Random.Range(initialCarDistance * 0.8f, initialCarDistance * 1.25f);
        }
        SetLaneSpawnPercentage(0.6f);
    }

    private int RandomizeLane()
    {
        int lane;
        // randomize and make left lanes spawn chance way lower
        if (Random.value > laneSpawnPercentage)
        {
            lane = Random.Range(2, 4);
        }
        else
        {
            lane = Random.Range(0, 2);
        }
        return lane;
    }

    // only uses left lanes
    private int RandomizeLaneLeft()
    {
        return Random.Range(0, 2);
    }

    // only uses right lanes
    private int RandomizeLaneRight()
    {
        return Random.Range(2, 4);
    }

    private void SetLaneSpawnPercentage(float value)
    {
        laneSpawnPercentage = value;
    }

    private List<GameObject> GetListOfInactiveCars()
    {
        List<GameObject> inactiveCars = new List<GameObject>();
        foreach (GameObject c in cars)
        {
            if (!c.activeInHierarchy)
            {
                inactiveCars.Add(c);
            }
        }
        return inactiveCars;
    }

    private void SpawnCar(GameObject car, int lane, bool initialCar)
    {
        Rigidbody carRB = car.GetComponent<Rigidbody>();
        CarController carCT = car.GetComponent<CarController>();
        CarAI AI = car.GetComponent<CarAI>();

        ActivateCar(car);

        carRB.velocity = Vector3.zero;
        car.transform.rotation = Quaternion.identity;
        if (lane == 0 || lane == 1)
        {
            car.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
            carRB.velocity = new Vector3(0, 0, -carCT.GetMaxSpeed());
            AI.OnOpposingSide(true);
        }
        else
        {
            carRB.velocity = new Vector3(0, 0, carCT.GetMaxSpeed());
            AI.OnOpposingSide(false);
        }

        if (lane == 1 || lane == 2)
        {
            AI.SetPasser(true);
            // if its initial, cant spawn in centre lanes because it will force a collision with player
            if (initialCar)
            {
                if (lane == 2)
                {
                    lane = 3;
                }
                if (lane == 1)
                {
                    lane = 0;
                }
            }
        }
        else
        {
            AI.SetPasser(false);
        }
        // set lane position so it stays on the road
        AI.SetLanePos(xSpawnPos[lane]);
        car.transform.position = new Vector3(transform.position.x + xSpawnPos[lane], transform.position.y, transform.position.z);
        if (!initialCar)
        {
            FindObjectOfType<CoinManager>().SpawnCoin(car.transform.position);
        }
    }

    // activate car - remove from inactive list
    private void ActivateCar(GameObject car)
    {
        car.SetActive(true);
        inactiveCars.Remove(car);
    }

    // deactivate car - add to inactive list
    public void DeactivateCar(GameObject car)
    {
        car.SetActive(false);
        inactiveCars.Add(car);
    }
}
