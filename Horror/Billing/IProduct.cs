using System;

namespace Horror.Billing
{
    /// <summary>
    /// A store product as the UI sees it: its price text (empty until the store is ready) and the
    /// purchase requests.
    /// </summary>
    public interface IProduct
    {
        string price { get; }

        event Action onChange;

        void Purchase();

        void Purchase(Action<ProductEventData> callback);
    }
}
