/*
 * Shows the saved user ID in a label and hides its own object when no ID is stored.
 */
using UnityEngine;


public class MainLayerUserID : MonoBehaviour
{

    public UILabel _LabelUserID;

	public GameObject yijie;

    private static MainLayerUserID _instance;
    public static MainLayerUserID instance
    {
        get
        {
            return _instance;
        }
    }


    void Awake()
    {
        _instance = this;

        UpdateUserID();

    }

    /// <summary>
    /// Reads "UserID" from PlayerPrefs. An empty or missing value hides the object, and the static
    /// instance can show it again later.
    /// </summary>
    public void UpdateUserID()
    {
        string _userid = PlayerPrefs.GetString("UserID", null);

        if (string.IsNullOrEmpty(_userid))
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);

            _LabelUserID.text = string.Empty + _userid;
            _LabelUserID.enabled = true;
        }
    }
}
