/*
 * Supplies the store's Google Play license key and the default product catalogue that Product's
 * SKU constructor overlays with market data. Only the three diamond products are consumable.
 */
using BrataRen.Framework.Services.StoreSystem;

public class StoreConfig : Config {
    public StoreConfig() : base() {
    }

    public override string GOOGLE_STOREKEY {
        get {
            return "YOUR_GOOGLE_PLAY_LICENSE_KEY" ;
        }
    }

    public override Product[] defaultProducts {
        get {
            // A new array is built on every read, so a caller that changes entries does not affect
            // later reads.
            return new Product[] {
                new Product("com.idlepark.removeads", 1, 1.99f, "199", "USD", 0, false),
                new Product("com.idlepark.starterpack", 2, 1.99f, "199", "USD", 0, false),
                new Product("com.idlepark.boosterpack", 2, 1.99f, "199", "USD", 0, false),
                new Product("com.idlepark.supportpack", 2, 1.99f, "199", "USD", 0, false),
                new Product("com.idlepark.smalldiamond", 3, 1.99f, "199", "USD", 0, true),
                new Product("com.idlepark.largediamond", 3, 1.99f, "199", "USD", 0, true),
                new Product("com.idlepark.massivediamond", 3, 1.99f, "199", "USD", 0, true)
            };
        }
    }
}
