/*
 * Describes a failed store call: the product id and a message, which ToString joins for logging.
 */
namespace BrataRen.Framework.Services.StoreSystem {
    public class StoreError {
        public readonly string productId;
        public readonly string message;

        public StoreError(string productId, string message) {
            this.productId = productId;
            this.message = message;
        }

        public override string ToString() {
            return "[StoreError] " + productId + ": " + message;
        }
    }
}
