/*
 * Plays the Animator state named after a RideAnimationState value. SetState depends on Start
 * having first found an Animator among the children.
 */
using UnityEngine;

public class RideAnimationController : MonoBehaviour {

    Animator animator;

    void Start() {
        animator = GetComponentInChildren<Animator>();
    }

    public void SetState(RideAnimationState state) {
        animator.Play(state.ToString());
    }

}
