using UnityEngine;

/// <summary>
/// Sits on a child of an ant; picks up a free item it touches while the ant is resting at its spot
/// and carries none.
/// </summary>
public class SphereCollisionDetector : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    void OnCollisionStay2D(Collision2D col)
    {
        Debug.Log("collision detected");
       if (col.gameObject.GetComponent<CargoController>() && col.gameObject.GetComponent<CargoController>().isMoved == false && gameObject.GetComponentInParent<AntController>().isGoingToPosition == false && gameObject.GetComponentInParent<AntController>().isMovingCargo == false)
        {
            // Setting isMoved first keeps other ants from claiming the same item on later
            // contacts.
            col.gameObject.GetComponent<CargoController>().isMoved = true;
            gameObject.GetComponentInParent<AntController>().Cargo = col.gameObject;
            gameObject.GetComponentInParent<AntController>().isMovingCargo = true;
        }
    }
}
