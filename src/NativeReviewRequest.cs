using UnityEngine;

public class NativeReviewRequest
{
    public static void RequestReview()
    {
#if UNITY_IOS && !UNITY_EDITOR
        UnityEngine.iOS.Device.RequestStoreReview();
#endif
    }
}
