/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;
using XQPlugins;

namespace XQPlugins
{
    public class XQInsertUI : MonoBehaviour
    {
    }
}
