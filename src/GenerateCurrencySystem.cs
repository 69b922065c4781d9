using Entitas;
using System.Collections.Generic;

/// <summary>
/// Moves each ride's payout timer by its Time value. Automated rides pay every whole period into
/// their storage and are collected at once by CollectCurrencySystem; manual rides store one payout
/// and wait for a tap.
/// </summary>
public class GenerateCurrencySystem : IInitializeSystem, IExecuteSystem
{
    private GameContext context;
    private IGroup<GameEntity> rideGroup;

    public GenerateCurrencySystem(Contexts contexts)
    {
        context = contexts.game;
    }

    public void Initialize()
    {
        rideGroup = context.GetGroup(GameMatcher.AllOf(GameMatcher.GenerateCurrency, GameMatcher.Time, GameMatcher.Period,
            GameMatcher.Income, GameMatcher.CurrencyStorage).NoneOf(GameMatcher.Destroy));
    }

    public void Execute()
    {
        foreach (GameEntity entity in rideGroup.GetEntities())
        {
            Dictionary<string, Currency> currencies = entity.currencyStorage.currencies;
            double stored = currencies.Get("gold").value;
            float period = entity.period.value;

            if (entity.isAutomated)
            {
                // Offline time and fast forward can hold many periods in one frame; each whole
                // period pays once and the rest carries over.
                entity.generateCurrency.timer += entity.time.value;
                int payouts = (int)(entity.generateCurrency.timer / period);
                if (payouts > 0)
                {
                    entity.generateCurrency.timer -= payouts * period;
                    currencies["gold"] = stored + payouts * entity.income.value;
                    entity.isCollectCurrency = true;
                }
            }
            else if (stored < entity.income.value)
            {
                // A manual ride holds one payout; the bar starts again after the tap empties it.
                entity.generateCurrency.timer += entity.time.value;
                if (entity.generateCurrency.timer >= period)
                {
                    entity.generateCurrency.timer = 0;
                    currencies["gold"] = stored + entity.income.value;
                }
            }

            if (entity.hasView)
            {
                entity.view.controller.UpdateVisual();
            }
        }
    }
}
