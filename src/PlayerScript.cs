/*
 * Moves a Rigidbody from keyboard input and keeps a capped, smoothed speed: Update pushes and
 * turns it, then eases oldVelocity toward newVelocity.
 */
using UnityEngine;

public class PlayerScript : MonoBehaviour
{
    public SpeedoMeterScript needle;

    public float oldVelocity;
    public float newVelocity;

    //Use this for initialization
    void Start()
    {
        needle = FindObjectOfType(typeof(SpeedoMeterScript)) as SpeedoMeterScript;
    }

    //Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
        {
            Debug.Log("W ");
            // Acceleration mode ignores mass; GetKeyDown fires only on the press frame, so W gives
            // one push per tap while the up arrow pushes every held frame.
            GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 1750f, ForceMode.Acceleration);
            oldVelocity = GetComponent<Rigidbody>().velocity.magnitude;
        }

        newVelocity = GetComponent<Rigidbody>().velocity.magnitude;




        if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
        {
            // Turns 100 degrees per second; scaling by Time.deltaTime keeps the rate independent
            // of frame rate.
            transform.Rotate(Vector3.down * Time.deltaTime * 100f);
        }

        if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
        {
            transform.Rotate(Vector3.up * Time.deltaTime * 100f);
        }

        if (newVelocity >= 240)
        {
            //Sets the max rotation of the needle at 240 mph
            newVelocity = 240;
        }






        //Lerp it so it looks cool
        oldVelocity = Mathf.Lerp(oldVelocity, newVelocity, 10 * Time.deltaTime);
    }

    void OnGUI()
    {
        GUI.Label(new Rect(115, 500, 100, 100), "Tap W to shoot forward, Hold A or D to rotate sideways");
    }
}
