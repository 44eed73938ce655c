/*
 * Holds the static counts behind the parking percentage: ProgressNum is the number of markers, and
 * CurrentProgress is how many are covered now. Awake zeroes both. Once the path is over, Update
 * turns them into a whole percentage on the game layer.
 */
using UnityEngine;

public class PlayerCarTriggers : MonoBehaviour
{
    private static float progress;
    private static float progressNum;
    private static float currentProgress;

    public static float ProgressNum
    {
        get
        {
            return progressNum;
        }

        set
        {
            progressNum = value;
        }
    }

    public static float CurrentProgress
    {
        get
        {
            return currentProgress;
        }

        set
        {
            currentProgress = value;
        }
    }

    void Awake()
    {
        currentProgress = 0f;
        ProgressNum = 0f;
    }

    // Use this for initialization
    void Start()
    {

		Debug.Log("currentProgress = " + CurrentProgress + "    progressNum = " + ProgressNum);
    }

    // Update is called once per frame
    void Update()
    {
        // The ratio is cut to a whole percent, e.g. 3 of 8 markers gives 37.5, shown as 37. Any
        // result below 1 is shown as 0.
        progress = (int)(CurrentProgress / ProgressNum * 100f);
        if (GameConfig.IsPathOver)
        {
            if (progress >= 1f)
            {
                GameUIManager.instance.m_GameLayer.setParkingPer((int)progress);
            }
            else
            {
                GameUIManager.instance.m_GameLayer.setParkingPer(0);
            }
        }

    }

   
}
