/*
 * Button target for restoring purchases; it destroys its own GameObject on Android, where
 * IAPSystem supports no restore.
 */
using UnityEngine;
using UnityEngine.Purchasing;


public class RestorePurchase: MonoBehaviour
{
    private void Awake()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            Destroy(this.gameObject);
        }
    }

    public void Reset()
    {
        IAPSystem.RestorePurchases();
    }
}
