/*
 * Adds this trigger's object name to the collisionName of any Ball that enters it.
 */
using UnityEngine;

public class GoalCheckTrigger : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}

	void OnTriggerEnter( Collider other )
	{

		Ball ball = other.gameObject.GetComponent<Ball>();
		if( null != ball )
		{
			ball.collisionName.Add(gameObject.name);
		}
	}

}
