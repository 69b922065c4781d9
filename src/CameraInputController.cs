/*
 * Scrolls the main camera vertically with one finger, keeps gliding after release, and clamps the
 * camera between y = 0 and a top limit set by unlocked rides. The constructor computes one limit
 * per slot config that has a cost. Finger down records the start point, drag moves the camera,
 * finger up starts the glide, and Update slows it down each frame.
 */
using Lean;
using System.Collections.Generic;
using UnityEngine;
using Entitas;
using BrataRen.Tutorial;

public class CameraInputController : IInputController {
    float cameraStartPositionY;
    Vector2 worldDelta;
    Vector2 lastFingerWorldPosition;
    bool isGliding;
    float floatSpeed;
    List<float> yThresholds;
    /// <summary>
    /// Example: a costed slot at y 20 gives a limit of 20 - 9.6 + 2 = 12.4; limits keep the config
    /// group's order.
    /// </summary>
    public CameraInputController() {
        var configSlots = Contexts.sharedInstance.config.GetGroup(ConfigMatcher.Slot).GetEntities();
        yThresholds = new List<float>();
        foreach (var slot in configSlots)
        {
            if(slot.hasSlotCost)
                yThresholds.Add(slot.position.value.y - 9.6f  + 2f);
        }
    }
    /// <summary>
    /// Only the finger recorded at finger down drives drags and the glide; other fingers are
    /// ignored.
    /// </summary>
    int currentFingerIndex;
    public void OnFingerDown(LeanFinger finger) {
        cameraStartPositionY = Camera.main.transform.position.y;
        worldDelta = Vector2.zero;
        lastFingerWorldPosition = InputUtils.GetWorldPosition(finger);
        isGliding = false;
        currentFingerIndex = finger.Index;
    }

    public void OnFingerDrag(LeanFinger finger) {
        if(finger.Index != currentFingerIndex) {
            return;
        }

        isGliding = false;

        // Measured from the point recorded at finger down, converted with the camera's current
        // position.
        worldDelta = (Vector2)InputUtils.GetWorldPosition(finger) - lastFingerWorldPosition;
       
        Camera.main.transform.Translate(0f, -worldDelta.y, 0f);
        CheckBounds();
    }

    public void OnFingerUp(LeanFinger finger) {
        if (finger.Index != currentFingerIndex) {
            return;
        }
        // The glide reuses the last drag delta; with no drag it stays zero and Update moves
        // nothing.
        isGliding = true;
        floatSpeed = 1f;
    }

    void CheckBounds() {
        // Example: 5 unlocked rides with INITIAL_UNLOCKED_RIDES 3 gives index 2; the clamp keeps
        // it within the list, which needs at least one costed slot.
        int thresholdIndex = Mathf.Clamp(AttractionUtils.GetAmountOfUnlockedRides() - Constants.Game.INITIAL_UNLOCKED_RIDES, 0, yThresholds.Count - 1);
        float yThreshold = yThresholds[thresholdIndex];

        var cameraPos = Camera.main.transform.position;
        if (cameraPos.y > yThreshold) {
            cameraPos.y = yThreshold;
        } else if (cameraPos.y < 0f) {
            cameraPos.y = 0f;
        }
        Camera.main.transform.position = cameraPos;
    }

    public void Update() {
        if (isGliding) {
            // Speed is divided by 1.1 each frame while the delta exceeds 0.05, so the glide adds
            // up to about ten times the last delta; a delta of 0.05 or less gives no glide.
            if(Mathf.Abs(worldDelta.y) > 0.05f) {
                floatSpeed /= 1.1f;
                Camera.main.transform.Translate(0f, -worldDelta.y * floatSpeed, 0f);
                CheckBounds();
            }
        }
    }

    public void OnDestroy() {

    }
}
