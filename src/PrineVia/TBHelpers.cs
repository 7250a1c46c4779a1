/*
 * Static helpers that return a copy of a vector with one component zeroed, e.g. ClearY((1,2,3))
 * gives (1,0,3); the argument is unchanged.
 */
using UnityEngine;

namespace PrineVia
{
    public class TBHelpers : MonoBehaviour
    {
        public static Vector3 ClearX(Vector3 v) {
            return new Vector3(0, v.y, v.z);
        }
        public static Vector3 ClearY(Vector3 v) {
            return new Vector3(v.x, 0, v.z);
        }
        public static Vector3 ClearZ(Vector3 v) {
            return new Vector3(v.x, v.y, 0);
        }
    }
}
