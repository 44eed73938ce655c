/*
 * Acts as a scene singleton that collects one Baluster from each direct child in Awake, in child
 * order. GetInfo snapshots every barrier's angle and state into a new array by that order, and
 * SetInfo writes such an array back.
 */
using UnityEngine;

public class BalusterManager : MonoBehaviour {

    static BalusterManager instance;

    public BalusterInfo[] _balusterInfo;
    
    public Baluster[] _balusters;
    public int count;


    public static BalusterManager Instance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
        count = transform.childCount;
        _balusterInfo = new BalusterInfo[count];
        _balusters = new Baluster[count];

        for (int i = 0; i < count; ++i)
        {
            _balusters[i] = transform.GetChild(i).GetComponent<Baluster>();
        }
    }

    public BalusterInfo[] GetInfo()
    {
        BalusterInfo[] tempBalusterInfo = new BalusterInfo[count];
        for (int i = 0; i < count; ++i)
        {
            tempBalusterInfo[i] = _balusters[i].balusterRotate.GetRotation();
        }

        return tempBalusterInfo;
    }

    /// <summary>
    /// balusterInfo must hold at least count entries in the order GetInfo produced; a shorter array
    /// throws.
    /// </summary>
    public void SetInfo(BalusterInfo[] balusterInfo)
    {
        for (int i = 0; i < count; ++i)
        {
            _balusters[i].balusterRotate.SetRotation(balusterInfo[i]);
        }
    }
}
