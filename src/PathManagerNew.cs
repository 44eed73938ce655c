/*
 * Builds the path from this object's children in Awake, making the first point green and enabled
 * and the rest red, and exposes itself through the static Instance. Each sendInformation call from
 * a reached point hides it, enables the next, updates the UI progress and, on the last point, sets
 * GameConfig.IsPathOver. It also holds the materials the points read and swings uvScaleValue
 * between 0.7 and 1.02 while not replaying.
 */
using UnityEngine;

public class PathManagerNew : MonoBehaviour
{
	private static PathManagerNew _pathManager;

	public Material GreenUV_Material;
	public Material GreenDown_Material;
	public Material RedUV_Material;
	public Material RedDown_Material;

	/// <summary>
	/// Mirrors pathPoints by index; it is refreshed only when PathPointStates is read.
	/// </summary>
	private PathPointState[] pathPointStates;

	public static PathManagerNew Instance ()
	{
		return _pathManager;
	}

	private PathPointNew[] pathPoints;

	private bool add;
	private float minScaleValue = 0.7f;
	private float maxScaleValue = 1.02f;
	public float uvScaleValue = 0.7f;
	public float speed = 0.5f;

	private static bool isEnable=true;

	public static bool IsEnable {
		get {
			return isEnable;
		}
		set {
			isEnable = value;
		}
	}

	public PathPointState[] PathPointStates {
		get {
			// Copies each point's live state in first, then returns the internal array itself, not
			// a copy.
			ReplacePathPointStates ();
			return pathPointStates;
		}
		set {
			pathPointStates = value;
		}
	}

	void ReplacePathPointStates ()
	{
		for (int i = 0; i < pathPoints.Length; i++) {
			pathPointStates [i] = pathPoints [i].PathPointState;
		}	
	}

	public void ResetPathPointsState (PathPointState[] _pathPointStates)
	{
		// Lengths must match; otherwise an error is logged and no point changes.
		if (_pathPointStates.Length == pathPoints.Length) {
			for (int i = 0; i < _pathPointStates.Length; i++) {
				ReplacePathPoint (pathPoints [i], _pathPointStates [i]);
			}
		} else {
			Debug.LogError ("_pathPointStates.Length != pathPoints.Length");
		}
	}

	public void ReplacePathPoint (PathPointNew pathPoint, PathPointState state)
	{
		// Hidden leaves the component's enabled flag as it was; both shown states turn it on.
		switch (state) {
		case PathPointState.ShowAndDisabled:
			pathPoint.enabled = true;
			break;
		case PathPointState.ShowAndEnabled:
			pathPoint.enabled = true;
			break;
		}
		pathPoint.ReplacePathPointState (state);
	}

	void Awake ()
	{
		GameConfig.IsPathOver=false;
		// Instance returns whichever manager ran Awake last.
		_pathManager = this;
		int childCount = transform.childCount;

		pathPoints = new PathPointNew[childCount];
		pathPointStates=new PathPointState[childCount];

		for (int i = 0; i < childCount; i++) {
			// Child order is path order, and every child must carry a PathPointNew.
			pathPoints [i] = transform.GetChild (i).GetComponent<PathPointNew> ();
			// Assigned before the state is set, because showing a point reads its materials from
			// this manager.
			pathPoints [i].PathManager = this;
			if (i == 0) {
				pathPoints [i].ReplacePathPointState (PathPointState.ShowAndEnabled);
			} else {
				pathPoints [i].ReplacePathPointState (PathPointState.ShowAndDisabled);
			}
			pathPoints[i].pathIndex=i;
			pathPointStates[i]=pathPoints[i].PathPointState;
		}


	}

	void Start ()
	{
		// Start runs after the Awake calls, so progress starts at 0 of the point count.
		GameUIManager.instance.m_GameLayer.setProgress (0,pathPoints.Length);
	}

	public void sendInformation (int pathIndex)
	{
		pathPoints [pathIndex].ReplacePathPointState (PathPointState.Hidden);
		// Only a non-last index enables a successor; with 5 points, index 4 hides the last, sets
		// IsPathOver and shows progress 5 of 5.
		if (pathPoints.Length - 1 > pathIndex) {
			pathPoints [pathIndex + 1].ReplacePathPointState (PathPointState.ShowAndEnabled);
		}

		Debug.Log ("pathManagerNew sendInformation = " + pathIndex + "   pathPoints.Length = " + pathPoints.Length);

		if ((pathPoints.Length - 1) == pathIndex) {
			GameConfig.IsPathOver=true;
		}
		GameUIManager.instance.m_GameLayer.setProgress (pathIndex+1,pathPoints.Length);
	}

	void Update ()
	{

		if((GameConfig.PlayerState!=PlayerState.Replay)&&IsEnable){
			// Ping-pong: at speed 0.5, going from 0.7 to 1.02 takes 0.64 s before the direction
			// flips.
			if (add) {
				uvScaleValue += Time.deltaTime * speed;
				if (uvScaleValue >= maxScaleValue) {
					uvScaleValue = maxScaleValue;
					add = !add;
				}
			} else {
				uvScaleValue -= Time.deltaTime * speed;
				if (uvScaleValue <= minScaleValue) {
					uvScaleValue = minScaleValue;
					add = !add;
				}
			}
		}
	}



}
