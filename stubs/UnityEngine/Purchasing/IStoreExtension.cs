// Stand-in for Unity IAP's UnityEngine.Purchasing.Extension namespace (the store extension marker).
namespace UnityEngine.Purchasing.Extension
{
    public interface IStoreExtension
    {
    }
}
