namespace BrataRen.Framework.Services.StoreSystem {
    /// <summary>
    /// Store settings: the Google Play licence key and the products with their default prices.
    /// </summary>
    public abstract class Config {
        public abstract string GOOGLE_STOREKEY { get; }

        public abstract Product[] defaultProducts { get; }
    }
}
