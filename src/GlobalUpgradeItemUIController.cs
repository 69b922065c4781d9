/*
 * Renders one upgrade entity as a shop row and keeps its buy button in step with what the player
 * can afford. Set reads the entity's config and upgrade component to build the text, price and
 * icon. UpdateUI rechecks only affordability, so Set must have run first.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class GlobalUpgradeItemUIController : MonoBehaviour {
    public TextMeshProUGUI text;
    public TextMeshProUGUI cost;
    public Image icon;
    public Button buyButton;

    private GameEntity entity;

    public void Set(GameEntity entity) {
        this.entity = entity;

        ConfigEntity config = ConfigManager.GetConfigEntity(entity.id.value);

        // Taken from the first upgrade component present, in the order energy, income, period,
        // ride income. It stays 0 if none is present.
        double amount = 0;

        if(entity.hasEnergyIncrease) {
            amount = entity.energyIncrease.value;
        }
        else if(entity.hasIncomeIncrease) {
            amount = entity.incomeIncrease.value;
        }
        else if(entity.hasPeriodDecrease) {
            amount = entity.periodDecrease.value;
        }
        else if(entity.hasRideIncomeIncrease) {
            amount = entity.rideIncomeIncrease.value;
        }

        if(entity.hasPeriodDecrease) {
            // Period decreases show the reduction as a percent: an amount of 0.75 becomes 25.
            text.text = config.info.title + "\n" + config.info.description + "%" + ((1.0 - amount) * 100.0);
        }
        else {
            if(entity.hasRideIncomeIncrease) {
                // Ride income rows put the affected ride's title into the title's *x* and the
                // percent into the description; an amount of 0.5 becomes 50.
                text.text = config.info.title.Replace("*x*", ConfigManager.GetConfigEntity(entity.rideIncomeIncrease.effected).info.title) 
                    + "\n" 
                    + config.info.description.Replace("*x*", (amount * 100.0).ToString());
            }
            else {
                text.text = config.info.title + "\n" + config.info.description.Replace("*x*", (amount * 100.0).ToString());
            }
        }

        // Permanent upgrades cost diamonds and others cost gold. The same choice decides
        // affordability.
        cost.text = CurrencyUtils.Minify( entity.purchaseCost.value) + (entity.isPermanent ? " <sprite name=\"diamond\">" : " <sprite name=\"gold\">");

        string sprite = config.info.sprite;
        if(entity.hasRideIncomeIncrease) {
            sprite = ConfigManager.GetConfigEntity(entity.rideIncomeIncrease.effected).info.sprite;
        }
        icon.sprite = SpriteLoader.GetSprite(sprite);

        buyButton.interactable = PlayerUtils.HasCurrency((entity.isPermanent ? "diamond" : "gold"), entity.purchaseCost.value);
    }

    public void AddListener(UnityAction onClick) {
        buyButton.onClick.AddListener(onClick);
    }

    public void UpdateUI() {
        buyButton.interactable = PlayerUtils.HasCurrency((entity.isPermanent ? "diamond" : "gold"), entity.purchaseCost.value);
    }

    private void OnDestroy() {
        buyButton.onClick.RemoveAllListeners();
    }
}
