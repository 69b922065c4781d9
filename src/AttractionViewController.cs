/*
 * Renders a ride attraction linked to a game entity. Awake spawns a world-space UI child, Show
 * loads the ride model from Resources by the entity id and parents it under rideObjectPoint, and
 * Reset tears both down. UpdateVisual drives the UI fill bar from the currency generation timer
 * relative to the period. Tap, upgrade and earn animations are triggered from outside through
 * public methods, and Update advances a timer that throttles the earn animation for automated
 * rides.
 */
using Entitas;
using Entitas.Unity;
using TMPro;
using UnityEngine;

public class AttractionViewController : ViewController
{
    public GameObject uiPrefab;

    public GameObject rideObjectPoint;
    private GameObject ride;
    private AttractionWorldUIController uiController;

    public Animator animator;
    const float GOLD_ANIM_TIME_LIMIT = 1f;
    float goldAnimTimer = GOLD_ANIM_TIME_LIMIT;

    /// <summary>
    /// The entity is resolved through the entity link on every access, so members that use it need
    /// Link to have run first.
    /// </summary>
    private GameEntity entity => (GameEntity)gameObject.GetEntityLink().entity;

    private void Awake() {
        var uiObject = Instantiate(uiPrefab);
        uiObject.transform.SetParent(transform);
        // This sets the world position rather than the local one, so the UI sits at world y = -1.8
        // wherever this object is.
        uiObject.transform.position = new Vector3(0f, -1.8f, 0f);
        uiController = uiObject.GetComponent<AttractionWorldUIController>();
    }

    public override void Show(bool animated)
    {        
        UpdateVisual();

        uiController.SetEntity(entity);

        var rideObject = Resources.Load<GameObject>("Prefabs/Rides/" + entity.id.value);
        ride = Instantiate(rideObject);
        ride.transform.SetParent(rideObjectPoint.transform);
        ride.transform.localScale = Vector3.one;
        ride.transform.localPosition = Vector3.zero;

        base.Show(animated);
    }

    public override void Reset()
    {
        base.Reset();
        uiController.Reset();

        Destroy(ride);
    }

    public override void UpdateVisual()
    {
        // For example, a timer of 1.5 with a period of 3 gives 0.5. A non-automated ride whose
        // gold storage is full shows a full bar and the coin instead.
        float fillbarTimerPercent = entity.generateCurrency.timer / entity.period.value;

        uiController.SetCoin(false);
        if (!entity.isAutomated && !HasCapacity())
        {
            fillbarTimerPercent = 1f;
            uiController.SetCoin(true);
        }

        uiController.SetTimer(fillbarTimerPercent);
    }
    
    public void UpdateUI() {
        uiController.UpdateUI();
    }

    public void PulseEffect() {
        var rideAnim = GetComponentInChildren<RideAnimationController>();

        if (rideAnim != null) {
            rideAnim.SetState(RideAnimationState.Tap);
        }
        else {
            animator.Play("ride_tap");
        }
    }

    public void UpgradeAnimation() {
        animator.Play("ride_upgrade");
    }

    bool HasCapacity() {
        // A ride with no gold entry counts as having room. With an entry, it has room while stored
        // gold is below its income.
        if (entity.currencyStorage.currencies.ContainsKey("gold"))
            return entity.currencyStorage.currencies["gold"].value < entity.income.value;
        return true;
    }

    private void Update() {
        goldAnimTimer += Time.deltaTime;
    }

    public void EarnCurrencyAnimation() {
        
        // Manual rides fly a gold image on every call. Automated rides show floating text at most
        // once per GOLD_ANIM_TIME_LIMIT seconds, measured by the timer that Update advances.
        if (!entity.isAutomated)
        {
            FloatingImageManager.Instance.Fly("gold", transform.position + new Vector3(0, 2.25f));
        }
        else if (goldAnimTimer > GOLD_ANIM_TIME_LIMIT)
        {
            var minimumPeriod = Contexts.sharedInstance.config.upgradeBoostEntity.upgradeBoost.minimumPeriod;

            FloatingText.Instance.Create("<sprite name=\"gold\">", null, transform.position, 0.6f, 80, 1.4f, null, null, 50, TextAlignmentOptions.Center, null, null, false, true, false);

            goldAnimTimer = 0;
        }
        
    } 
}
