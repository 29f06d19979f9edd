// The store types that screens test UIManager.m_StoreType against.
namespace GameEnum
{
	public static class Store_Protocol
	{
		public const UIManager.eStoreType Normal = UIManager.eStoreType.Stage;
	}
}
