/*
 * Stretches a trail between two points. The Position child goes to the midpoint, Scale is
 * stretched along x to the distance between the points, and Rotation turns to the direction of
 * travel. A tester component applies the target again whenever its Start or End field changes.
 */
using LpClient.Utility;
using UnityEngine;

namespace LpClient.Combat.Shield
{
    using Common.MathUtils.FixedPointMath;

    public class ShieldTrailEffect : MonoBehaviour
{
    /// <summary>
    /// Static, so the same angle offset is added to every trail.
    /// </summary>
    public static float OffsetAngle;
    public GameObject Scale;
    public GameObject Rotation;
    public GameObject Position;
    public float EffectSpeed = 1;
    public float MaxAlpha = 0.4f;

    /// <summary>
    /// Static threshold shared by all trails; a trail 0.3 long under the default 0.4 passes false
    /// to SetState.
    /// </summary>
    public static float DEAD_ZONE = 0.4f;
    private void Awake()
    {
    }

    public void SetTarget(Vector2 start, Vector2 end)
    {

        Vector2 trueEffect = end - start;

        this.Position.transform.position = ((start + end) / 2);
        this.transform.SetState(trueEffect.magnitude >= ShieldTrailEffect.DEAD_ZONE);

        // Only x is stretched, so the sprite's unit length along x becomes the distance between
        // the points.
        this.Scale.transform.localScale = new Vector3(trueEffect.magnitude, 1, 1);
        // The angle from the +x axis is negated and then shifted by OffsetAngle.
        float angle = -MathUtilsClient.GetAngle360(trueEffect, new Vector2(1, 0)) + OffsetAngle;

        this.Rotation.transform.localRotation = Quaternion.Euler(0, 0, angle);
    }
}

public class ShieldTrailEffectTester : MonoBehaviour
{

    public ShieldTrailEffect Effect;
    public Vector2 Start;
    public Vector2 End;
    private Vector2 _lastStart;
    private Vector2 _lastEnd;
    void Update()
    {
        // SetTarget runs only on frames where Start or End differ from the last values applied.
        if (_lastStart != Start || _lastEnd != End)
        {
            ApplyEffectTarget(Start, End);
            _lastStart = Start;
            _lastEnd = End;
        }
    }

    private void ApplyEffectTarget(Vector2 start, Vector2 end)
    {
        Effect.SetTarget(start, end);
    }
}

}
