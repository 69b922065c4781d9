/*
 * Holds one store product, combining the catalogue defaults with the price and currency the store
 * reports. The first constructor builds a default entry, and the second overlays Google Play SKU
 * data on such an entry. Products sort by the number parsed from priceText.
 */
using System;
using Prime31;

namespace BrataRen.Framework.Services.StoreSystem {
    /// <summary>
    /// Store products
    /// </summary>
    public struct Product : IComparable {
        //default
        public int type;
        public string id;
        public int reward;
        public string localPrice;
        public float defaultPrice;

        //market data
        public string priceText;
        public string currencyText;
        public bool isConsumable;

        public Product (string id, int type, float defaultPrice, string localPrice, string currencyText, int reward, bool isConsumable) {
            this.id = id;
            this.type = type;
            this.reward = reward;

            // The display price starts as the default price's text, for example 1.99f gives "1.99"
            // in a culture that uses a dot as the decimal separator.
            this.priceText = defaultPrice.ToString();
            this.localPrice = localPrice;
            this.defaultPrice = defaultPrice;
            this.currencyText = currencyText;
            this.isConsumable = isConsumable;
        }

        /// <summary>
        /// The id and price fields come from the SKU. Type, reward, default price and consumable
        /// status are copied from the matching default product.
        /// </summary>
        public Product (GoogleSkuInfo androidSKU, Product defaultProduct) {
            this.id = androidSKU.productId;

            priceText = androidSKU.price;
            currencyText = androidSKU.priceCurrencyCode;
            localPrice = androidSKU.price;

            type = defaultProduct.type;
            reward = defaultProduct.reward;
            defaultPrice = defaultProduct.defaultPrice;
            isConsumable = defaultProduct.isConsumable;

        }

        /// <summary>
        /// Comparison parses both priceText values with float.TryParse. A value that does not
        /// parse, such as "$1.99" with its currency symbol, counts as 0 and sorts before every
        /// positive price.
        /// </summary>
        public int CompareTo(object obj) {
            if (obj == null) return 1;

            // The as-cast to Product? yields null for any other type, and that case throws below.
            Product? otherProduct = obj as Product?;
            if (otherProduct.HasValue) {
                float priceA = 0;
                float priceB = 0;
                float.TryParse(this.priceText, out priceA);
                float.TryParse(otherProduct.Value.priceText, out priceB);
                return priceA.CompareTo(priceB);

            } else
                throw new ArgumentException("IComparable: Object is not a Product");
        }

        public override string ToString() {
            return string.Format("[Product] " + this.id + ", price text: " + this.priceText);
        }
    }
}
