// Stand-in for Unity IAP: only Product; purchases are unpaid here, so purchase callbacks run only from a test.
namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public readonly string id;
        public ProductDefinition(string id) { this.id = id; }
    }

    public class Product
    {
        public readonly ProductDefinition definition;
        public Product(ProductDefinition definition) { this.definition = definition; }
    }
}
