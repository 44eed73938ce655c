// Stand-in for Unity's device extras: the gyroscope (its gravity follows the tilt the host sets) and vibration (logged).
namespace UnityEngine
{
    public class Gyroscope
    {
        public bool enabled { get; set; }
        public Vector3 gravity { get { return Input.acceleration; } }
    }
    public static class Handheld
    {
        public static void Vibrate() { Debug.Log("Handheld.Vibrate"); }
    }
}
