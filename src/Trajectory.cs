using UnityEngine;

public static class Trajectory
{
    /// <summary>The body's position after each fixed step for time seconds, relative to the launch
    /// point (or from the body's own position if addPosition). Steps exactly as Physics2D.Step does,
    /// with the launch force over the first step (or at once for Impulse) and the wind force added
    /// every step, as Rocket.FixedUpdate does.</summary>
    public static Vector2[] GetTrajectory(Rigidbody2D body, Vector2 force, ForceMode2D mode, float windInfluence, float time, bool addPosition)
    {
        float dt = Time.fixedDeltaTime;
        var points = new Vector2[Mathf.RoundToInt(time / dt)];
        Vector2 position = addPosition ? (Vector2)body.transform.position : Vector2.zero;
        Vector2 velocity = mode == ForceMode2D.Impulse ? force / body.mass : Vector2.zero;
        Vector2 wind = Vector2.right * windInfluence * Wind.value;
        for (int i = 0; i < points.Length; i++)
        {
            // Same order as Step: the launch force is accumulated before the wind.
            Vector2 pushed = i == 0 && mode == ForceMode2D.Force ? force + wind : wind;
            velocity += (Physics2D.gravity * body.gravityScale + pushed / body.mass) * dt;
            position += velocity * dt;
            points[i] = position;
        }
        return points;
    }
}
