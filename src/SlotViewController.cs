/*
 * Draws a ride slot in one of three looks, chosen from its entity. A locked slot shows a lock. An
 * unavailable slot shows its price when a purchasable ride exists, and is otherwise blank and
 * unclickable. An available slot shows a plus icon. Between Start and OnDestroy the view also
 * listens for gold changes through UIBind, and it toggles a highlight sprite and animation by
 * whether the slot is purchasable and any ride can be bought.
 */
using Entitas.Unity;
using TMPro;
using UnityEngine;

public class SlotViewController : ViewController
{
    public TextMeshProUGUI lockText;
    public GameObject lockImage;
    public GameObject plusImage;

    public Animator animator;
    public GameObject slotAnimSprite;
    public CircleCollider2D col;

    GameEntity entity => (GameEntity)gameObject.GetEntityLink().entity;

    private void Start() {
        UIBind.Instance.Bind("currency.gold", OnGoldUpdated);
    }

    private void OnDestroy() {
        UIBind.Instance.Unbind("currency.gold", OnGoldUpdated);
    }

    public override void Show(bool animated)
    {
        UpdateVisual();
        base.Show(animated);
    }

    void OnGoldUpdated(object obj) {

        if (entity.isPurchasable) {
            if (AttractionUtils.CanPurchaseAnyRide()) {
                slotAnimSprite.SetActive(true);
                // Play runs only while the animator's object is active in the hierarchy, so an
                // inactive slot just has its sprite toggled.
                if (animator.gameObject.activeInHierarchy)
                    animator.Play("purchasable");
            }
            else {
                if (animator.gameObject.activeInHierarchy)
                    animator.Play("idle");
                slotAnimSprite.SetActive(false);
            }

        }
        else {
            if (animator.gameObject.activeInHierarchy)
                animator.Play("idle");
            slotAnimSprite.SetActive(false);
        }
            
    }

    public override void UpdateVisual()
    {
        var entity = (GameEntity)gameObject.GetEntityLink().entity;
        // This config entry supplies the slotCost used for the price text below.
        var config = ConfigManager.GetConfigEntity(entity);
        if (entity.isLocked)
        {
            lockImage.gameObject.SetActive(true);
            plusImage.gameObject.SetActive(false);
            lockText.gameObject.SetActive(false);
            col.enabled = true;
        }
        else if (!entity.isAvailable)
        {
            if (AttractionUtils.HasPurchasableRide())
            {
                // For example, with a gold currencyType the text is the gold sprite followed by
                // the minified amount.
                lockText.text = $"<sprite name=\"{config.slotCost.currencyType}\">{CurrencyUtils.Minify(config.slotCost.amount)}";
                lockImage.gameObject.SetActive(false);
                lockText.gameObject.SetActive(true);
                plusImage.gameObject.SetActive(false);
                col.enabled = true;
            }
            else
            {
                lockImage.gameObject.SetActive(false);
                lockText.gameObject.SetActive(false);
                plusImage.gameObject.SetActive(false);
                // Only this branch disables the collider, so the slot cannot be tapped while there
                // is nothing to buy.
                col.enabled = false;
            }
        }
        else
        {
            lockText.gameObject.SetActive(false);
            lockImage.gameObject.SetActive(false);
            plusImage.gameObject.SetActive(true);
            col.enabled = true;
        }
    }
}
