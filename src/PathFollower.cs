/*
 * Moves this object around the path points in a loop, turning toward the current point in the
 * horizontal plane and easing toward it. When it comes within reachDist it moves on to the next
 * point, wrapping to the first after the last.
 */
using UnityEngine;



public class PathFollower : MonoBehaviour 

{
	public Transform[] path;
	public float speed;
	public int currentPoint = 0;
	public float reachDist = 1.0f;
	private int damping = 5;

	void Start () 
	{
		
	}

	void Update () 
	{

		gameObject.GetComponent<Animator>().SetFloat("speed", speed);
		Vector3 dir = path[currentPoint].position - transform.position;
		// Zeroing y keeps the turn to yaw, so height differences between points never tilt the
		// object.
		dir.y = 0;
		Quaternion rotation = Quaternion.LookRotation(dir);
		transform.rotation = Quaternion.Slerp(transform.rotation,rotation, Time.deltaTime * damping );

		float dist = Vector3.Distance (path[currentPoint].position,transform.position);

		// Lerp with speed times frame time covers a share of the remaining gap each frame, so the
		// object slows near each point and depends on reachDist to move on.
		transform.position = Vector3.Lerp(transform.position, path[currentPoint].position,Time.deltaTime * speed);

		if(dist <= reachDist)
		{
			currentPoint++;
		}
		if(currentPoint >= path.Length)
		{
			currentPoint=0;
		}
	}
}
