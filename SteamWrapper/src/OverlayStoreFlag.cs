/*
 * Store overlay action: none, add to cart, or add to cart and show.
 */
namespace SteamWrapper {
    public enum OverlayStoreFlag : int {
        AddToCartAndShow = 2,
        AddToCart = 1,
        None = 0,
    }
}
