namespace Horror.Billing
{
    /// <summary>
    /// The outcome of a purchase request.
    /// </summary>
    public class ProductEventData
    {
        public ProductEventData(IProduct product, bool success)
        {
            Product = product;
            Success = success;
        }

        public IProduct Product { get; }

        public bool Success { get; }
    }
}
