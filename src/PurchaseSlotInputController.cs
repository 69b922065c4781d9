/*
 * On finger up, scans the tapped entities for slots: an available slot is selected, and a locked
 * slot with a cost is bought if the player can afford it. When a slot is selected and the touch
 * was not a drag, the attraction purchase popup is presented unless already open, and the tutorial
 * moves on.
 */
using Lean;
using Entitas;
using UnityEngine;
using BrataRen.Tutorial;

public class PurchaseSlotInputController : IInputController {
    public PurchaseSlotInputController() {
    }

    public void OnFingerDown(LeanFinger finger) {
    }

	public void OnFingerDrag(LeanFinger finger)
	{

	}

	public void OnFingerUp(LeanFinger finger) {

        GameEntity selectedSlot = null;
        
        // The scan stops at the first slot that is available, just bought or missing a cost; a
        // locked slot the player can't afford is passed over.
        foreach (var entity in InputUtils.GetEntities(finger)) {
            if (entity.isSlot) {
                
                if (entity.isAvailable) {
                    selectedSlot = entity;
                    break;
                }

                ConfigEntity cfgEntity = ConfigManager.GetConfigEntity(entity);
                if (cfgEntity.hasSlotCost) {
                    if (PlayerUtils.HasCurrency(cfgEntity.slotCost.currencyType, cfgEntity.slotCost.amount)) {
                        PlayerUtils.SpendCurrency(cfgEntity.slotCost.currencyType, cfgEntity.slotCost.amount);
                        // A slot bought here is not selected in the same tap, so the popup waits
                        // for a later tap on it.
                        entity.isAvailable = true;

                        Dbg.Log("PURCHASED", Colors.fuchsia);
                        AnalyticsUtils.SendEconSpendEvent(cfgEntity.slotCost.currencyType, "buy", entity.id.value, "null", entity.id.value, "null", "1", cfgEntity.slotCost.amount.ToString());
                        break;
                    }
                } else {
                    Debug.LogError("[PurchaseSlot] Couldn't get cost of " + entity.id.value);
                    break;
                }
            }
        }
        if (selectedSlot != null)
        {
            // If user did not drag the field, show the popup
            Debug.Log(Main.Instance.menuManager.GetPresentingPopup());
            // Tap and drag are told apart by start and end positions only, not by the path
            // between.
            if (!IsDrag(finger.StartScreenPosition, finger.ScreenPosition))
            {
                // Prevents a second purchase popup from stacking on an open one.
                if (!Main.Instance.menuManager.GetAllActivePopupTypes().Contains(typeof(AttractionPurchasePopup)))
                {
                    Main.Instance.menuManager.Present<AttractionPurchasePopup>(false);
                    TutorialController.Instance.PublishNextEvent();
                }
            }
        }
	}

    /// <summary>
    /// Both points use the current camera, so the distance reflects finger movement in world units.
    /// Example: DRAG_THRESHOLD 0.5 and a distance of 0.3 counts as a tap; 0.5 or more is a drag.
    /// </summary>
    private bool IsDrag(Vector2 startScreenPosition, Vector2 currentScreenPosition)
    {
        var startPos = UnityEngine.Camera.main.ScreenToWorldPoint(startScreenPosition);
        var currentPos = UnityEngine.Camera.main.ScreenToWorldPoint(currentScreenPosition);

        startPos.z = 0f;
        currentPos.z = 0f;

        double deltaDistance = Vector3.Distance(currentPos, startPos);
        if (deltaDistance >= Constants.Input.DRAG_THRESHOLD)
            return true;
        return false;
    }

    public void OnDestroy() {

    }

    public void Update() {

    }
}
