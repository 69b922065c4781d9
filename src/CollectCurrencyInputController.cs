/*
 * On finger down, every tapped entity that stores currency and is not already collecting is
 * flagged to collect, its attraction view pulses, and the session tap count rises; the other
 * callbacks do nothing.
 */
using Lean;
using Entitas;
using System.Collections.Generic;
using BrataRen.Tutorial;

public class CollectCurrencyInputController : IInputController {
    public CollectCurrencyInputController() {

    }

    public void OnFingerDown(LeanFinger finger) {
        List<GameEntity> entities = InputUtils.GetEntities(finger); //we need all selected entities as well as their views
        foreach (var entity in entities) {
            // Entities already flagged are skipped, so repeat taps while the flag is set are not
            // counted again.
            if (entity.hasCurrencyStorage && !entity.isCollectCurrency) {
                entity.isCollectCurrency = true;
                // The cast requires the entity's view controller to be an
                // AttractionViewController.
                AttractionViewController attractionViewController = (AttractionViewController)entity.view.controller;
                attractionViewController.PulseEffect();
                SessionUtils.data.collect_tap++;
            }
        }

    }

	public void OnFingerDrag(LeanFinger finger)
	{
	}

    public void OnFingerUp(LeanFinger finger) {
    }

    public void OnDestroy() {

    }

    public void Update() {

    }
}
