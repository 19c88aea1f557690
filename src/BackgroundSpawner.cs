/*
 * Builds the scrolling background behind the player. Reset clears both containers, scales them to
 * the screen and places the configured start piece. Update then adds pieces in pairs above it as
 * the camera climbs. Setting CurrentBackground calls Reset, so the containers, the gradient colour
 * and the table sprite all follow the chosen config. travelStart is the shared height threshold:
 * Update compares it with the camera's y and raises it after each pair.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using QuadaTix.Framework;

public class BackgroundSpawner : MonoSingleton<BackgroundSpawner>
{
    [SerializeField]
    BackgroundConfig currentBackground;

    [SerializeField]
    Transform backgroundContainer;

    [SerializeField]
	Transform backgroundMenuContainer;

    [SerializeField]
    Image gradientImage;




    /// <summary>
    /// World y at which the next pair of pieces is spawned. It starts at 7 * multi and grows by two
    /// scaled piece heights per spawn.
    /// </summary>
    float travelStart;
    float traveledDistance;
    float multi;
    int maxObjects = 2;

    public BackgroundConfig CurrentBackground
    {
        set
        {
            currentBackground = value;
            Reset();
        }
        get
        {
            return currentBackground;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
       
    }

    public void Reset()
    {
        for (int i = 0; i < backgroundContainer.childCount; i++)
        {
            Destroy(backgroundContainer.GetChild(i).gameObject);
        }
		for (int i = 0; i < backgroundMenuContainer.childCount ; i++)
		{
			Destroy(backgroundMenuContainer.GetChild(i).gameObject);
		}
		// Scale factor from the screen shape. At a 9:16 portrait screen the aspect is 0.5625, so
		// (16/9) * 0.5625 = 1 and times 9 gives 9. Wider screens give more, and the Max keeps the
		// factor at no less than 1 before the * 9.
		float aspectRatio = (float)Screen.width / Screen.height;
		multi = Mathf.Max((16f / 9f) * aspectRatio, 1f);
        multi *= 9;
        backgroundContainer.transform.localScale = Vector3.right * multi + Vector3.up * multi + Vector3.forward;
        travelStart = 7 * multi;
        traveledDistance = 0;
        Instantiate(currentBackground.StartPrefab, Vector3.up * travelStart + Vector3.forward * 20, Quaternion.identity, backgroundContainer);
		Instantiate(currentBackground.StartPrefab, backgroundMenuContainer).transform.localScale = Vector3.one;
		backgroundMenuContainer.transform.localScale = Vector3.right * multi + Vector3.up * multi + Vector3.forward;
        gradientImage.color = currentBackground.GradientColor;
        MonoSingleton<GameManager>.Instance.MainView.TableImage.sprite = currentBackground.Table;

    }

    void Update()
    {
        traveledDistance = CameraMovement.Instance.transform.position.y;
        if (traveledDistance >= travelStart)
        {
            // Once the child count reaches maxObjects * 2, the two lowest-index children, the
            // oldest pieces, are destroyed as each new pair is added.
            if(backgroundContainer.childCount >= maxObjects * 2)
            {
                Destroy(backgroundContainer.GetChild(0).gameObject);
                Destroy(backgroundContainer.GetChild(1).gameObject);
            }

            float height = currentBackground.Height * multi;

            // Pieces sit one and two scaled heights above travelStart. With multi 9 and Height 2
            // (18 units), a threshold of 63 gives pieces at 81 and 99, and the next threshold
            // becomes 99.
            Instantiate(RandomPrefab(), Vector3.up * (travelStart + height) + Vector3.forward * 20, Quaternion.identity, backgroundContainer);
            Instantiate(RandomPrefab(), Vector3.up * (travelStart + height * 2) + Vector3.forward * 20, Quaternion.identity, backgroundContainer);
            travelStart += height * 2;
        }
    }

    GameObject RandomPrefab()
    {
        return currentBackground.Prefabs[UnityEngine.Random.Range(0, currentBackground.Prefabs.Count)];
    }

}
