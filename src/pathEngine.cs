/*
 * Keeps an ordered list of this object's child transforms as a path and draws it in the Scene
 * view. Awake exposes the component through instance. OnDrawGizmos rebuilds path_objs from the
 * hierarchy each time gizmos are drawn, in child order. It then draws a line to each point from
 * the one before.
 */
using UnityEngine;
using System.Collections.Generic;

public class pathEngine : MonoBehaviour
{
	public static pathEngine instance;

	public Color rayColor = Color.cyan;
	public List<Transform> path_objs = new List<Transform>();
	Transform[] theArray;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
	}

	void OnDrawGizmos()
	{
		Gizmos.color = rayColor;
		theArray = GetComponentsInChildren<Transform> ();
		path_objs.Clear ();

		foreach (Transform path_obj in theArray) 
		{
			// GetComponentsInChildren includes this object's own transform, so it is skipped to
			// keep only the child points.
			if (path_obj != transform) 
			{
				path_objs.Add(path_obj);
			}

		}

		for (int i = 0; i < path_objs.Count; i++) 
		{
			Vector3 position = path_objs[i].position;
			// Index 0 has no earlier point, so it gets neither a line nor a sphere.
			if (i > 0) 
			{
				Vector3 previous = path_objs[i-1].position;
				Gizmos.DrawLine (previous, position);
				Gizmos.DrawWireSphere(position,0.3f);
			}
		}
	}

}
