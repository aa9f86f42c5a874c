/*
 * Wraps Unity IAP for the single non-consumable remove_ad product. Init registers it and hands a
 * StoreListener to UnityPurchasing, which fills the static controller and extensions once
 * initialization succeeds. Until then, purchases do nothing and restores report false. BuyRemoveAd
 * stores its callback, and ProcessPurchase runs it when remove_ad is delivered.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using Object = UnityEngine.Object;


public class IAP : MonoBehaviour
{
    const string removeAdProduct = "remove_ad";
    static IStoreController controller;
    static IExtensionProvider extensions;
    static System.Action onRemoveAdBought;

    internal static void Init()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(removeAdProduct, ProductType.NonConsumable);
        UnityPurchasing.Initialize(new StoreListener(), builder);
    }

    internal static void RestorePurchase(System.Action<bool> restoreSuccess)
    {
        // Every restore answer, including the early false, hides the loading indicator before
        // reporting.
        System.Action<bool> answered = result =>
        {
            SortBook.UIRoot.Instance.SetActiveLoading(false);
            restoreSuccess?.Invoke(result);
        };
        if (extensions == null)
        {
            answered(false);
            return;
        }
        extensions.GetExtension<IGooglePlayStoreExtensions>().RestoreTransactions(answered);
    }

    internal static void BuyRemoveAd(System.Action buyRemoveAD)
    {
        // The callback is stored before the purchase and kept; if controller is still null, no
        // purchase starts.
        onRemoveAdBought = buyRemoveAD;
        controller?.InitiatePurchase(removeAdProduct);
    }

    class StoreListener : IStoreListener
    {
        public void OnInitialized(IStoreController _controller, IExtensionProvider _extensions)
        {
            controller = _controller;
            extensions = _extensions;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("IAP init failed: " + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEvent)
        {
            if (purchaseEvent.purchasedProduct.definition.id == removeAdProduct)
            {
                onRemoveAdBought?.Invoke();
            }
            // Complete tells Unity IAP the purchase is finished, for any product id.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            Debug.Log("IAP purchase failed: " + product?.definition.id + " " + failureReason);
            SortBook.UIRoot.Instance.SetActiveLoading(false);
        }
    }
}
