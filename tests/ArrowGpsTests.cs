/*
 * Checks that ArrowGps's Update turns its object about z to aim local x at the origin, giving 0
 * degrees at the origin itself.
 */
using UnityEngine;
using Xunit;

public class ArrowGpsTests
{
    [Theory]
    [InlineData(1, -1, 135)]
    [InlineData(0, 0, 0)]
    public void Update_turns_the_local_x_axis_towards_the_origin(float x, float y, float degrees)
    {
        var arrow = new GameObject("Arrow");
        arrow.AddComponent<ArrowGps>();
        arrow.transform.position = new Vector3(x, y, 5);

        arrow.SendMessage("Update");

        Assert.Equal(degrees, arrow.transform.rotation.eulerAngles.z, 3);
    }
}
