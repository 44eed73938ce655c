/*
 * Tracks a path of points made from the PathCirclePoint children of this object, in child order.
 * Awake makes the first point ShowAndEnabled and the rest ShowAndDisabled. Each SendInformation
 * call hides the reported point, enables the next one, updates the progress display, and flags the
 * end of the path after the last point.
 */
using UnityEngine;
public enum PathPointState{
	Hidden,
	ShowAndDisabled,
	ShowAndEnabled
}
public class PathCircleManager : MonoBehaviour {
	
	public Material Green1_Material;
	public Material Green2_Material;
	public Material Red1_Material;
	public Material Red2_Material;
	
	/// <summary>
	/// Set in Awake, so Instance returns null before the first Awake and the latest instance after
	/// it.
	/// </summary>
	static PathCircleManager _pathManager;
	private float speed = 20f;
	public static PathCircleManager Instance()
	{
		return _pathManager;
	}
	public static bool IsEnable
	{
		set
		{
			isEnable = value;
		}
		get
		{
			return isEnable;
		}
	}
	static bool isEnable = true;
	
	public PathPointState[] PathPointStates
	{
		get
		{
			// Refreshes the array from the points, then returns that same array rather than a
			// copy.
			ReplacePathPointStates();
			return pathPointStates;
		}
		set
		{
			pathPointStates = value;
		}
	}
	public float RotationAngle
	{
		get
		{
			return rotationAngle;
		}
		set
		{
			rotationAngle = value;
		}
	}
	PathPointState[] pathPointStates;
	float rotationAngle;
	
	void ReplacePathPointStates()
	{		
		for (int i = 0; i < pathPoints.Length; i++)
		{
			pathPointStates[i] = pathPoints[i].PathPointState;
		}
	}
	
	void Start()
	{
		GameUIManager.instance.m_GameLayer.setProgress(0 , pathPoints.Length);
	}
	//reset路标的状态
	public void ResetPathPointsState(PathPointState[] _pathPointStates)
	{
		// Lengths must match; otherwise an error is logged and no point changes.
		if (_pathPointStates.Length == pathPoints.Length)
		{
			for (int i = 0; i < _pathPointStates.Length; i++)
			{
				ReplacePathPoint(pathPoints[i] , _pathPointStates[i]);
			}
		}
		else
		{
			Debug.LogError("_pathPointStates.Length != pathPoints.Length");
		}
	}
	public void ReplacePathPoint(PathCirclePoint pathPoint , PathPointState state)
	{
		// Hidden leaves the component's enabled flag as it is, while both shown states switch it
		// on.
		switch (state)
		{
		case PathPointState.Hidden:
			break;
		case PathPointState.ShowAndDisabled:
			pathPoint.enabled = true;
			break;
		case PathPointState.ShowAndEnabled:
			pathPoint.enabled = true;
			break;
		}
		
		pathPoint.ReplacePathPointState(state);
	}
	PathCirclePoint[] pathPoints;
	
	void Awake() {
		GameConfig.IsPathOver = false;
		_pathManager = this;
		//set-up読取子节点
		int childCount = transform.childCount;
		pathPoints = new PathCirclePoint[childCount];
		pathPointStates = new PathPointState[childCount];
		for (int i = 0; i < childCount; i++)
		{
			// Every child needs a PathCirclePoint component.
			pathPoints[i] = transform.GetChild(i).GetComponent<PathCirclePoint>();
			pathPoints[i].PathCircleManager = this;
			if (i == 0)
			{
				pathPoints[i].ReplacePathPointState(PathPointState.ShowAndEnabled);
				
			}
			else
			{
				pathPoints[i].ReplacePathPointState(PathPointState.ShowAndDisabled);
			}
			
			pathPoints[i].pathIndex = i;
			pathPointStates[i] = pathPoints[i].PathPointState;
		}
	}
	
	public void SendInformation(int pathIndex)
	{
		pathPoints[pathIndex].ReplacePathPointState(PathPointState.Hidden);		
		// Example with 5 points: index 4 has no successor, so IsPathOver becomes true and progress
		// reads 5 of 5.
		if (pathPoints.Length - 1 > pathIndex)
		{
			pathPoints[pathIndex + 1].ReplacePathPointState(PathPointState.ShowAndEnabled);
		}
		
		if(pathPoints.Length - 1 == pathIndex){
			GameConfig.IsPathOver = true;
		}
		GameUIManager.instance.m_GameLayer.setProgress(pathIndex + 1 , pathPoints.Length);
	}
	
	void FixedUpdate()
	{
		// In FixedUpdate, Time.deltaTime returns the fixed step, so the angle advances 20 degrees
		// per second and wraps to stay at or below 360.
		rotationAngle += speed * Time.deltaTime;
		while (rotationAngle > 360)
			rotationAngle -= 360;
	}
}
