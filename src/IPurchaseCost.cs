/// <summary>
/// Check hasPurchaseCost before reading purchaseCost; an absent component throws in Entitas.
/// </summary>
public interface IPurchaseCost
{
    PurchaseCostComponent purchaseCost { get; }
    bool hasPurchaseCost { get; }

    void AddPurchaseCost(double newValue);
    void ReplacePurchaseCost(double newValue);
    void RemovePurchaseCost();
}
