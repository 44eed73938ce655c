// Stand-in for ProFlare (lens flares), written for this project from the game's calls; state only, nothing is drawn.
using UnityEngine;

public class ProFlare : MonoBehaviour { }

public class ProFlareBatch : MonoBehaviour
{
    public Camera FlareCamera;
    Camera gameCamera;
    public void SwitchCamera(Camera cam) { gameCamera = cam; }
    public void ForceRefresh() { }
}
