// Stand-in for Unity IAP's configuration (UnityEngine.Purchasing; the store is not available here): the products
// the game asks for, with their store ids, and the Google Play key it sets.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public static class AppleAppStore
	{
		public const string Name = "AppleAppStore";
	}

	public static class GooglePlay
	{
		public const string Name = "GooglePlay";
	}

	/// <summary>A product's id in each store.</summary>
	public class IDs
	{
		internal readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores)
			{
				byStore[store] = id;
			}
		}
	}

	public class StandardPurchasingModule
	{
		StandardPurchasingModule()
		{
		}

		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder
	{
		class GooglePlayConfiguration : IGooglePlayConfiguration
		{
			public string publicKey;

			public void SetPublicKey(string key)
			{
				publicKey = key;
			}
		}

		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
		readonly GooglePlayConfiguration googlePlay = new GooglePlayConfiguration();

		ConfigurationBuilder()
		{
		}

		public static ConfigurationBuilder Instance(StandardPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		public T Configure<T>()
		{
			return (T)(object)googlePlay;
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			products.Add(new ProductDefinition(id, type));
			return this;
		}
	}
}
