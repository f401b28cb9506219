using Assets.Content.Scripts.AdsAndPurchasing;
using Assets.Content.Scripts.System;

/// <summary>
/// The product list behind the shop buttons (UIInputHandler passes an index into it). A product
/// is delivered only when the billing service reports it paid.
/// </summary>
public class Store
{
    public const string NoAdsProductId = "no_ads";
    public const string EndlessEnergyProductId = "endless_energy";

    private static readonly string[] ProductIds = {NoAdsProductId, EndlessEnergyProductId};
    private static Store _instance;

    public static Store Instance => _instance ?? (_instance = new Store());

    public void BuyShopItem(int index)
    {
        var productId = ProductIds[index];
        UnityIAP.Instance.Buy(productId, paid =>
        {
            if (paid)
            {
                Deliver(productId);
            }
        });
    }

    /// <summary>
    /// Grants a paid (bought or restored) product.
    /// </summary>
    public void Deliver(string productId)
    {
        if (productId == NoAdsProductId)
        {
            AdMob.SetAdsActivityState(true);
        }
        else if (productId == EndlessEnergyProductId)
        {
            var energyController = ApplicationController.Instance.EnergyController;
            energyController.SetEndlessEnergyActivityState(true);
            energyController.AddEnergy(energyController.MaxEnergyAmount);
        }
    }
}
