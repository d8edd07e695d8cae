/*
 * Each frame, an item that is not being carried and lies within 5 units of AntStartPosition leaves
 * GameController's targets and is deactivated. If its type matches the current queen wish, a new
 * wish is drawn.
 */
using UnityEngine;

public class CargoController : MonoBehaviour
{
    public GameObject ant;
	public string type;
	public bool isMoved = true;
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        // GameController is looked up on the object named Main Camera.
        if (isMoved == false && Vector3.Distance(GameObject.Find("AntStartPosition").transform.position, gameObject.transform.position) < 5)
        {
            GameObject.Find("Main Camera").GetComponent<GameController>().targets.Remove(gameObject);
            gameObject.SetActive(false);
            if (GameObject.Find("Main Camera").GetComponent<GameController>().queenWishType == type)
            {
                GameObject.Find("Main Camera").GetComponent<GameController>().getNewQueenWish(true);
            }
        }
	}
}
