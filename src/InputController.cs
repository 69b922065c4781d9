/*
 * Routes LeanTouch events for one finger at a time to a typed controller chosen by selectFunction
 * at finger down, plus every predicate-gated controller whose predicate passed. A state of NONE,
 * DOWN, DRAG and back to NONE ties down, set and up events to that finger and ignores others until
 * it ends. Update and OnDestroy reach every registered controller, and OnDestroy also removes the
 * LeanTouch subscriptions added in the constructor.
 */
using Lean;
using System.Collections.Generic;
using System;

/// <summary>
/// shouldRun stores the predicate's result from finger down, so drag and up go to the same
/// controllers for the whole gesture.
/// </summary>
public class NonTypedInputController {
    public bool shouldRun;
    public Func<LeanFinger, bool> predicate;
    public IInputController controller;

    public NonTypedInputController(Func<LeanFinger, bool> predicate, IInputController controller) {
        this.controller = controller;
        this.predicate = predicate;
    }
}

public class InputController {
    Func<LeanFinger, InputType> selectFunction;
    Dictionary<InputType, IInputController> controllers = new Dictionary<InputType, IInputController>();
    List<NonTypedInputController> nontypedControllers = new List<NonTypedInputController>();

    private enum InputState { NONE, DOWN, DRAG, UP }
    private InputState currentState = InputState.NONE;
    private LeanFinger currentFinger;
    private InputType currentInputType;
    /// <summary>
    /// While false, all three handlers return without changing state or dispatching.
    /// </summary>
    public bool isActive = true;

    public InputController(Func<LeanFinger, InputType> selectFunction) {
        this.selectFunction = selectFunction;
        LeanTouch.OnFingerDown += LeanTouch_OnFingerDown;
        LeanTouch.OnFingerSet += LeanTouch_OnFingerSet;
        LeanTouch.OnFingerUp += LeanTouch_OnFingerUp;
    }

    /// <summary>
    /// Dictionary.Add throws on a second controller for the same type.
    /// </summary>
    public void AddController(InputType type, IInputController controller) {
        controllers.Add(type, controller);
    }
	
	public void AddController(Func<LeanFinger, bool> shouldRun, IInputController controller) {
		nontypedControllers.Add(new NonTypedInputController(shouldRun, controller));
    }

    void LeanTouch_OnFingerDown(LeanFinger finger) {
        if (isActive) {
            // A new touch is ignored until the current gesture returns to NONE.
            if (currentState != InputState.NONE)
                return;
            
            currentFinger = finger;
            currentInputType = selectFunction(currentFinger);
            // Any type other than NONE must have been registered, otherwise the dictionary lookup
            // throws.
            if (!currentInputType.Equals(InputType.NONE)) {
                controllers[currentInputType].OnFingerDown(finger);
            }
			foreach (var controller in nontypedControllers) {
				controller.shouldRun = controller.predicate(finger);
				if(controller.shouldRun)
					controller.controller.OnFingerDown(finger);
			}
            currentState = InputState.DOWN;
        }
    }

    void LeanTouch_OnFingerSet(LeanFinger finger) {
        if (isActive) {
            if(currentState == InputState.DOWN || currentState == InputState.DRAG) {

                // Set events from fingers other than the tracked one are ignored.
                if (currentFinger != finger) {
                    return;
                }

                if (!currentInputType.Equals(InputType.NONE)) {
                    controllers[currentInputType].OnFingerDrag(finger);
                }

				foreach (var controller in nontypedControllers) {
					if (controller.shouldRun)
						controller.controller.OnFingerDrag(finger);
				}

                // Any Set event for the tracked finger counts as a drag, whatever distance it
                // moved.
                currentState = InputState.DRAG;
            }
        }
    }

    void LeanTouch_OnFingerUp(LeanFinger finger) {
        // Up is handled only from DRAG, which is reached only after at least one Set event for
        // this finger.
        if(isActive && currentState == InputState.DRAG) {
            if (currentFinger != finger) {
                return;
            }

            if (!currentInputType.Equals(InputType.NONE)) {
                controllers[currentInputType].OnFingerUp(finger);
            }

			foreach (var controller in nontypedControllers) {
				if (controller.shouldRun)
					controller.controller.OnFingerUp(finger);
			}

            currentFinger = null;
            currentState = InputState.NONE;
        }
    }

    /// <summary>
    /// Runs every controller each call, whatever the gesture state or shouldRun, so the camera
    /// glide keeps going after release.
    /// </summary>
    public void Update() {
        foreach (var controller in controllers) {
            controller.Value.Update();
        }
		foreach (var controller in nontypedControllers) {
			controller.controller.Update();
		}
    }

    public void OnDestroy() {
        LeanTouch.OnFingerDown -= LeanTouch_OnFingerDown;
        LeanTouch.OnFingerSet -= LeanTouch_OnFingerSet;
        LeanTouch.OnFingerUp -= LeanTouch_OnFingerUp;

        foreach (var controller in controllers) {
            controller.Value.OnDestroy();
        }

		foreach (var controller in nontypedControllers) {
            controller.controller.OnDestroy();
        }

        controllers.Clear();
		nontypedControllers.Clear();
    }
}
