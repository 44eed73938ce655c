/*
 * Holds camera view settings for a vehicle, set in the inspector: look-at and driver points, plus
 * distance, height, damping and minimum limits.
 */
using UnityEngine;

namespace EVP
{
	public class VehicleViewConfig : MonoBehaviour
	{
        public Transform    lookAtPoint;
        public Transform    driverView;
        public float        viewMinHeight;

		public float    viewDistance = 10f;
		public float    viewHeight = 3.5f;
		public float    viewDamping = 3f;
        public float    viewMinDistance = 3.8f;
	}
}
