/*
 * Moves the object back and forth between its start position and start plus offset. The motion
 * follows motionCurve, and each cycle lasts cycleTime seconds at full speed.
 */
using UnityEngine;

public class SlideMotion : MonoBehaviour
{
    private Vector3 startPos;
    private float phase;

    public Vector3 offset = Vector3.up;
    public float cycleTime = 4f;
    public AnimationCurve motionCurve = new AnimationCurve(
        new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));

    void Awake()
    {
        startPos = transform.localPosition;
        // A random starting phase keeps several copies of this object from moving in sync.
        phase = Random.value;
    }

    void Update()
    {
        // Speed is capped at 1, so a slower player slows the motion but a faster one never speeds
        // it past the base rate. With cycleTime 4 and multiplier 1, phase advances 0.25 per second
        // and the curve peaks at phase 0.5.
        float speedMultiplier = Mathf.Min(1f, GameManager.Player.SpeedMultiplier);
        phase += speedMultiplier * Time.deltaTime / cycleTime;
        phase = Mathf.Repeat(phase, 1f);
        float t = motionCurve.Evaluate(phase);
        transform.localPosition = Vector3.Lerp(startPos, startPos + offset, t);
    }
}
