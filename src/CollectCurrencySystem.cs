/*
 * Each frame, credits the stored currencies of each entity flagged for collection and not being
 * destroyed to the player. For entities with a view, it plays an earn animation once per currency,
 * then empties the storage, clears the flag and redraws the view. Clearing the flag removes the
 * entity from the group, so it is collected once per flagging.
 */
using Entitas;
using System.Collections.Generic;
using UnityEngine;

public class CollectCurrencySystem : IInitializeSystem, IExecuteSystem {
    private GameContext context;

    private IGroup<GameEntity> currencyCollectGroup;

    public CollectCurrencySystem(Contexts contexts) {
        context = contexts.game;
    }

    public void Initialize() {
        currencyCollectGroup = context.GetGroup(GameMatcher.AllOf(GameMatcher.CollectCurrency, GameMatcher.CurrencyStorage).NoneOf(GameMatcher.Destroy));
    }

    public void Execute() {
        // Copied to an array because clearing the flag below removes entities from the group
        // during the loop.
        GameEntity[] collectEntities = currencyCollectGroup.GetEntities();

        foreach (GameEntity collectEntity in collectEntities) {
            Dictionary<string, Currency> currencies = collectEntity.currencyStorage.currencies;

            foreach (KeyValuePair<string, Currency> item in currencies) {
                PlayerUtils.EarnCurrency(item.Key, item.Value.value);
                if (collectEntity.hasView) {
                    AttractionViewController attractionViewController = (AttractionViewController)collectEntity.view.controller;
                    attractionViewController.EarnCurrencyAnimation();
                }
            }
            // The tutorial is advanced once per collected entity for as long as that event is not
            // done.
            if (!GameServices.TutorialManager.IsEventDone("gold_generated")) {
                BrataRen.Tutorial.TutorialController.Instance.PublishNextEvent();
            }

            // Emptied after the loop, since changing a dictionary while enumerating it throws.
            currencies.Clear();
            collectEntity.isCollectCurrency = false;
            if (collectEntity.hasView) {
                collectEntity.view.controller.UpdateVisual();
            }
        }
    }
}
