/*
 * Pulls an item toward a player while magnet mode is on. Update keeps the rigidbody simulated only
 * in magnet mode, and a trigger contact during magnet mode starts the pull. MoveCoin then moves
 * the item each frame at a speed that grows by one every frame. The target comes from
 * Player-tagged objects that are found once and shared by all instances.
 */
using UnityEngine;
using QuadaTix.Framework;

public class MagnetLogic : MonoBehaviour {

    [SerializeField]
    float movementSpeed = 5f;

    [SerializeField]
    Item item;


    float movementAcceleration = 0;
    /// <summary>
    /// Static and filled by the first Start that finds it null, so objects tagged Player later are
    /// not included.
    /// </summary>
    static GameObject[] playerObjs;


    bool moveCoin;
    Vector3 tempVelo;
    Rigidbody2D rigidbody;
    GameManager gameManager;
    void Start()
    {
        if (playerObjs == null)
            playerObjs = GameObject.FindGameObjectsWithTag("Player");
        rigidbody = GetComponent<Rigidbody2D>();
        gameManager = MonoSingleton<GameManager>.Instance;
    }

    // Update is called once per frame
    void Update () {
		if(rigidbody.simulated != gameManager.MagnetModeOn) {
            rigidbody.simulated = MonoSingleton<GameManager>.Instance.MagnetModeOn;
        }
        if (moveCoin)
            MoveCoin();
    }

    void MoveCoin()
    {
        // If the player is dead, the item is destroyed instead of moved.
        if (MonoSingleton<GameManager>.Instance.FartBehaviour.Dead) {
            Destroy(gameObject);
            return;
        }
        // Speed grows linearly: with movementSpeed 5, successive frames use 5, 6, 7 units per
        // second.
        float speed = movementAcceleration + movementSpeed;
        movementAcceleration += 1;
        item.transform.position = Vector3.MoveTowards(item.transform.position, GetNearestPlayer().transform.position, Time.deltaTime * speed);
    }

    

    void OnTriggerEnter2D(Collider2D collision)
    {
		if (MonoSingleton<GameManager>.Instance.MagnetModeOn)
			moveCoin = true;
    }

    GameObject GetNearestPlayer()
    {
        GameObject nearestPlayer = playerObjs[0];

        float distanceNow = Vector3.Distance(transform.position, playerObjs[0].transform.position);


		// The first player is used unless it lies outside the camera's horizontal half-width. Only
		// then are the others compared by distance.
		if (playerObjs[0].transform.position.x > MonoSingleton<CameraMovement>.Instance.CameraWidth / 2 || playerObjs[0].transform.position.x < -MonoSingleton<CameraMovement>.Instance.CameraWidth / 2)
		{
			for (int i = 1; i < playerObjs.Length; i++)
			{
				var newDistance = Vector3.Distance(transform.position, playerObjs[i].transform.position);
				if (newDistance < distanceNow)
				{
					distanceNow = newDistance;
					nearestPlayer = playerObjs[i];
				}
			}
		}

        return nearestPlayer;
    }
}
