/*
 * Each frame, rotates this object about Z so its X axis points toward the world origin in the XY
 * plane.
 */
using UnityEngine;

public class ArrowGps : MonoBehaviour
{
    private void Update()
    {
        var dir = new Vector3(0, 0, transform.position.z) - transform.position;
        dir.Normalize();
        // For example, position (1,1) gives a direction of (-0.707,-0.707) and an angle of -135
        // degrees.
        var ang = Mathf.Atan2(dir.y, dir.x)*(180/Mathf.PI);
        transform.rotation = Quaternion.Euler(0, 0, ang);
    }
}
