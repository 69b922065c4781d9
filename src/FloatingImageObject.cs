/*
 * Moves the object from start to end in local space along a curve-eased path over time seconds,
 * then reports arrival through onReach.
 */
using System;
using UnityEngine;

public class FloatingImageObject : MonoBehaviour {
    public AnimationCurve curve;
    public float time;
    public float destroyDelay;

    private Vector2 start;
    private Vector2 end;
    private float timer;
    private Action<FloatingImageObject> onReach;
    private bool isMoving;

    private void Update() {
        if(!isMoving) return;

        timer += Time.deltaTime;
        // With time 0.5, after 0.25 seconds normalT is 0.5, and the curve maps it to the blend
        // between start and end.
        float normalT = timer / time;
        float animT = curve.Evaluate(normalT);

        transform.localPosition = Vector2.Lerp(start, end, animT);

        if(normalT >= 1) {
            if(onReach != null) {
                onReach.Invoke(this);
                isMoving = false;
            }
        }
    }

    public void Set(Vector2 start, Vector2 end, Action<FloatingImageObject> onReach) {
        this.start = start;
        this.end = end;
        this.onReach = onReach;
        this.timer = 0.0f;
        isMoving = true;
    }
}
