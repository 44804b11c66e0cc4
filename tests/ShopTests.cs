/*
 * Checks in-app purchases against StandInStore, which records paid products and pending purchases,
 * and against ReceiptServer, which answers receipt checks. Gold or the coin car is granted only
 * when the server answers true. A false answer closes the purchase without a reward, and no answer
 * leaves it pending. The CoinsLoading and CoinCarLoading panels show while a reply is awaited, and
 * Until waits for them to close.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static Play;

public class ShopTests
{
    [Fact]
    public void UnpaidPurchaseFailsAndTheLoadingStateClears()
    {
        ToMain();
        // Nothing is marked as paid, so the purchase fails at once: no loading panel and no gold.
        Do("IapManager Buy5000CRYSTAL");
        Assert.False(Shown("CoinsLoading"));
        Assert.Equal(0, (int)GameManager.Gold);
        // A callback for a product never paid for must be refused, and its reply must start with
        // "Refused".
        Assert.StartsWith("Refused", Do("IapManager InappCallback roadstar_1"));
        Assert.Equal(0, (int)GameManager.Gold);
    }

    [Fact]
    public void PaidPurchasesValidatedTrueGrantGoldOrTheCoinCar()
    {
        ToMain();
        Do("Garage SetActive true");
        // The gold adds up over the loop: 5000, then 5000 + 15000 = 20000, then 20000 + 33000 =
        // 53000.
        foreach (var (method, product, gold) in new[] { ("Buy5000CRYSTAL", "roadstar_1", 5000), ("Buy15000CRYSTAL", "roadstar_2", 20000), ("Buy33000CRYSTAL", "roadstar_3", 53000) })
        {
            // Each product is marked as paid first, since an unpaid one fails as in the test
            // above.
            StandInStore.MarkPaid(product);
            Do("IapManager " + method);
            Assert.True(Shown("CoinsLoading"));
            Until(() => !Shown("CoinsLoading"));
            Assert.Equal(gold, (int)GameManager.Gold);
        }
        Assert.True(Shown("PurchaseSuccess"));

        StandInStore.MarkPaid("roadstar_4");
        Do("IapManager BuyCoinCAR");
        Until(() => !Shown("CoinCarLoading"));
        Engine.Frame();
        Assert.True(Find<ShopCarInformation>("CarBtn29").isBought);
        // No purchase may stay pending once each one was answered true.
        Assert.Empty(StandInStore.pending);
        ToMain(Save);
        Assert.True(GameManager.ChrArray[29]);
    }

    [Fact]
    public void ReceiptAnsweredFalseIsClosedWithoutRewardAndNoReplyStaysPending()
    {
        ToMain();
        // The receipt carries a transaction the store never issued, so the server answers false.
        var forged = new Product("roadstar_1") { receipt = StandInStore.Receipt("roadstar_1", "not-issued-by-the-store") };
        StandInStore.pending.Add(forged);
        // The loading state is opened by hand, because this purchase is fed in directly rather
        // than bought through a command.
        _UIManager.Instance.InappCallBackCoins(true);
        IapManager.Instance.ProcessPurchase(new PurchaseEventArgs(forged));
        Until(() => !Shown("CoinsLoading"));
        Assert.DoesNotContain(forged, StandInStore.pending);
        Assert.Equal(0, (int)GameManager.Gold);

        // With the server down no answer comes, so the purchase stays pending and no gold is paid.
        // The finally block restarts the server even if an assertion fails.
        ReceiptServer.Stop();
        try
        {
            StandInStore.MarkPaid("roadstar_2");
            Do("IapManager Buy15000CRYSTAL");
            Until(() => !Shown("CoinsLoading"));
            Assert.Single(StandInStore.pending);
            Assert.Equal(0, (int)GameManager.Gold);
        }
        finally { ReceiptServer.Start(); }
    }
}
