/*
 * Moves an ant along a chain of waypoint objects to a target spot, and moves a carried cargo
 * object through a list of points. Update runs two separate movements, each switched on by its own
 * flag: isGoingToPosition with route, target and tmpTarget, which GameController sets on a click,
 * and isMovingCargo with Cargo, which SphereCollisionDetector sets when the ant touches a free
 * item. Both advance with Vector3.MoveTowards, so a position lands exactly on its goal. That lets
 * the code test arrival with ==.
 */
using UnityEngine;
using System.Collections.Generic;

public class AntController : MonoBehaviour
{
    public List<GameObject> CargoMovingPoints;
    public GameObject currentCargoTarget;
    public bool isMovingCargo;
    public GameObject Cargo; 
    public float CargoMovingSpeed;
	public List<GameObject> route;
	public GameObject target;
	public GameObject tmpTarget;
	public GameObject nextDummyInLine;
	public bool isGoingToPosition;
	public float MovingSpeed;
	public bool goingBack;

	// Use this for initialization
	void Start ()
    {
		
	}
	
    void Update()
    {
		if (isMovingCargo && Cargo != null)
        {
            MoveCargo(Cargo);
        }
		if (isGoingToPosition)
		{
			MoveToPosition();
		}
    }
	void MoveToPosition()
	{
		if (transform.position == target.transform.position)
		{
            goingBack = false;
			// Arriving at the object named AntStartPosition deactivates the ant. GameController
			// can then pick it again as an inactive ant.
			if (target.name == "AntStartPosition")
			{
				gameObject.SetActive(false);
			}
			else
			{
				isGoingToPosition = false;
				gameObject.GetComponent<Animator>().SetBool("isGoingToPosition", false);
				transform.rotation = target.transform.rotation;
				// The target is a dummy spot carrying its own AntController. The ant takes over
				// that spot's nextDummyInLine, and the dummy is then hidden.
				nextDummyInLine = target.GetComponent<AntController>().nextDummyInLine;
				target.SetActive(false);
				return;
			}
		}
		else
		{
			Debug.Log("Moving to");
			Debug.Log(tmpTarget.name);
			if (transform.position == tmpTarget.transform.position)
            {
				// On reaching a waypoint, the next route element becomes tmpTarget. The final
				// target is checked first, above, because it is also the route's last element.
				tmpTarget = route[route.IndexOf(tmpTarget) + 1];
                if (goingBack)
                {
                    transform.rotation = tmpTarget.transform.rotation;
                    // Going back, the ant faces opposite to the waypoint's stored rotation, turned
                    // 180 degrees about its own up axis.
                    transform.RotateAround(transform.position, transform.up, 180);
                }
                else
                {
                    transform.rotation = tmpTarget.transform.rotation;
                }
			}
			else
			{
				// Frame-scaled step: with MovingSpeed 5 and a 0.02 s frame, the ant moves 0.1
				// units, never past tmpTarget.
				float step = MovingSpeed * Time.deltaTime;
	            gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, tmpTarget.transform.position, step);
			}
		}
	}

    void MoveCargo(GameObject Cargo)
    {

        // A null target means a new trip, which starts at point 0.
        if (currentCargoTarget == null)
        {
            currentCargoTarget = CargoMovingPoints[0];
        }
        float step = CargoMovingSpeed * Time.deltaTime;
        Cargo.transform.position = Vector3.MoveTowards(Cargo.transform.position, currentCargoTarget.transform.position, step);
        if (Cargo.transform.position == currentCargoTarget.transform.position)
        {
            getCargoNextPoint(Cargo);
        }
    }

    void getCargoNextPoint(GameObject Cargo)
    {
        // With 3 points and the target at index 2, 2+1 equals Count, so the trip ends.
        if (CargoMovingPoints.IndexOf(currentCargoTarget) + 1 != CargoMovingPoints.Count)
        {
            currentCargoTarget = CargoMovingPoints[CargoMovingPoints.IndexOf(currentCargoTarget) + 1];
        }
        else
        {
            Debug.Log("clearing params");
            // isMoved false frees the item. CargoController can then remove it, or
            // SphereCollisionDetector can pick it up again.
            Cargo.GetComponent<CargoController>().isMoved = false;
            isMovingCargo = false;
            this.Cargo = null;
            currentCargoTarget = null;
             return;
        }
    }
}
