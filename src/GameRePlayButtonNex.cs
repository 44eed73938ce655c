using UnityEngine;

/// <summary>
/// Component with no behaviour; the class name differs from its file name.
/// </summary>
public class GameRePlayButtonNex : MonoBehaviour {

}
