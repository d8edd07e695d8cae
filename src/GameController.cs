/*
 * Runs play from the camera object: a queen-wish countdown, refilling the field with pooled items,
 * scrolling the camera at the screen edges, and handling clicks. Clicking a dummy spot sends an
 * inactive ant from the start position along that spot's route. Clicking an ant standing on a spot
 * sends it back along the reversed route to startPosition. The items in targets feed both the wish
 * choice and CargoController's removal.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GameController : MonoBehaviour
{
    public GameObject startPosition;

	public List<GameObject> Ants;

	public List<GameObject> DummyAnts;

	public List<GameObject> rout1;
	public List<GameObject> rout2;

	public List<GameObject> spavnpoints;

	public List<GameObject> targets;

	public List<GameObject> spavns;

	public string queenWishType;

	public GameObject klubnika;

	public GameObject chernika;

	public GameObject cvetochek;

    public int cameraScrollSpeed = 10;
	public float wishCounter = 2.0f;

	public int tries = 3;
	// Use this for initialization
	void Start()
	{
        // Spawn points are gathered once, by the Respawn tag.
        spavnpoints = GameObject.FindGameObjectsWithTag("Respawn").ToList();
	}

    public void getNewQueenWish(bool sucsess)
	{
        wishCounter = 30;
        // The wish type is copied from a random item in targets, so it names an item now on the
        // field.
        queenWishType = targets[Random.Range(0, targets.Count)].GetComponent<CargoController>().type;
        // Each case shows one indicator object and hides the other two. Any other type leaves them
        // as they were.
        switch (queenWishType)
        {
            case "klubnichka":
                {
                    klubnika.SetActive(true);
                    chernika.SetActive(false);
                    cvetochek.SetActive(false);
                    break;
                }
            case "chernika":
                {
                    klubnika.SetActive(false);
                    chernika.SetActive(true);
                    cvetochek.SetActive(false);
                    break;
                }
            case "cvetochek":
                {
                    klubnika.SetActive(false);
                    chernika.SetActive(false);
                    cvetochek.SetActive(true);
                    break;
                }
        }
	}

	// Update is called once per frame
	void Update()
	{
		// wishCounter starts at 2, so the first wish comes about two seconds in. Later wishes come
		// after 30.
		wishCounter -= Time.deltaTime;
		if (wishCounter <= 0)
		{
			// A wish that runs out costs one try.
			tries -= 1;
			getNewQueenWish(false);
		}
		// At most one item is added per frame, so going from 1 to 3 items takes two frames.
		if (targets.Count < 3)
		{
			string type = string.Empty;
			// The integer Random.Range excludes its upper bound, so this yields 1, 2 or 3.
			int random = Random.Range(1, 4);
			switch (random)
			{
				case 1:
					type = "klubnichka";
					break;
				case 2:
					type = "chernika";
					break;
				case 3:
					type = "cvetochek";
					break;
			}

			// The first inactive pooled item of the chosen type is reused.
			var cargo = spavns.FirstOrDefault(x => x.activeSelf == false && x.GetComponent<CargoController>().type == type);
			cargo.SetActive(true);
			cargo.transform.position = spavnpoints[Random.Range(0, spavnpoints.Count)].transform.position;
			targets.Add(cargo);
		}
		// The scroll zones use integer division: on a 1920-pixel screen they are below 96 and
		// above 1824. The x limits are checked before each move, so one step can pass them
		// slightly.
		if (Input.mousePosition.x < Screen.width / 20)
		{
			if (transform.position.x > -33)
			{
			transform.Translate(new Vector3(-cameraScrollSpeed * Time.deltaTime, 0, 0));
			}
		}
		if (Input.mousePosition.x > Screen.width * 19 / 20)
		{
            if (transform.position.x < 11.5)
            {
			transform.Translate(new Vector3(cameraScrollSpeed * Time.deltaTime, 0, 0));
			}
		}
		if (Input.GetMouseButtonDown(0))
		{
            RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out hit))
            {
				Debug.Log(hit.point);
				// A hit within 4 units of an ant counts as an ant click first. Dummies are checked
				// only when no ant matched.
				var clickedAnt = Ants.FirstOrDefault(x => Vector3.Distance(x.transform.position, hit.point) < 4);
				if (clickedAnt != null)
				{
					Debug.Log("Ant Clicked");
					Debug.Log(clickedAnt.name);
					GameObject antInFrontOfBack = null;
					if (clickedAnt.GetComponent<AntController>().nextDummyInLine != null)
					{
						 // The ant cannot go back while another stationary ant stands exactly on
						 // its nextDummyInLine.
						 antInFrontOfBack = Ants.FirstOrDefault(x => x.transform.position == clickedAnt.GetComponent<AntController>().nextDummyInLine.transform.position && x.GetComponent<AntController>().isGoingToPosition == false);
					}
					// The clicked ant must stand exactly on a dummy spot, which holds only once it
					// has arrived.
					var clickedAntSpot = DummyAnts.FirstOrDefault(x => x.transform.position == clickedAnt.transform.position);
					if (antInFrontOfBack == null && clickedAntSpot != null)
					{
						Debug.Log("Sending ant back");
						// ToList copies the spot's route so Reverse leaves the spot's own list
						// unchanged. startPosition is appended as the final element, matching
						// target.
						clickedAnt.GetComponent<AntController>().route = clickedAntSpot.GetComponent<AntController>().route.ToList();
						clickedAnt.GetComponent<AntController>().route.Reverse();
						clickedAnt.GetComponent<AntController>().route.Add(startPosition);
						clickedAnt.GetComponent<AntController>().target = startPosition;
						clickedAnt.GetComponent<AntController>().tmpTarget = clickedAnt.GetComponent<AntController>().route[0];
						clickedAnt.GetComponent<AntController>().isGoingToPosition = true;
						clickedAnt.GetComponent<Animator>().SetBool("isGoingToPosition", true);
                        clickedAnt.GetComponent<AntController>().goingBack = true;
					}
				}
				else
				{
					var clickedDummy = DummyAnts.FirstOrDefault(x => Vector3.Distance(x.transform.position, hit.point) < 4);
					if (clickedDummy != null)
					{
						Debug.Log("Dummy Clicked");
						Debug.Log(clickedDummy.name);
						clickedDummy.SetActive(true);
						// With no inactive ant left, return ends this Update call.
						var nextAnt = Ants.FirstOrDefault(x => x.activeSelf == false);
						if (nextAnt == null)
						{
							return;
						}
						nextAnt.SetActive(true);
						nextAnt.transform.position = startPosition.transform.position;
						nextAnt.transform.rotation = startPosition.transform.rotation;
						nextAnt.GetComponent<AntController>().isGoingToPosition = true;
						nextAnt.GetComponent<Animator>().SetBool("isGoingToPosition", true);
						// The route list is shared with the dummy, not copied. The ant walks it
						// from element 0.
						nextAnt.GetComponent<AntController>().route = clickedDummy.GetComponent<AntController>().route;
						nextAnt.GetComponent<AntController>().target = clickedDummy;
						nextAnt.GetComponent<AntController>().tmpTarget = clickedDummy.GetComponent<AntController>().route[0];
					}
				}
			}
		}
	}
}
