/*
 * At Start, clears placeholder children and builds one ResourceBarUI per resource in the
 * collection. It keeps a map from each resource to its bar so RemoveResourceBar can destroy it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZenleVia
{
	public class ResourcesUI : NSMonoBehaviour
	{
		[Header("Settings")]
		[SerializeField] private GameObject resourceBarPrefab;

		[SerializeField] private ResourceCollectionSO resourceCollection;

		private readonly Dictionary<ResourceSO, ResourceBarUI> resources = new();

		private void Start()
		{
			// Destroy is deferred to frame end, so childCount stays fixed while the loop runs.
			for (int i = 0; i < transform.childCount; i++)
				Destroy(transform.GetChild(i).gameObject);

			foreach (ResourceSO resource in resourceCollection.Resources)
			{
				AddResourceBar(resource);
			}
		}

		public void AddResourceBar(ResourceSO resource)
		{
			ResourceBarUI instance = Instantiate(resourceBarPrefab, this.transform).GetComponent<ResourceBarUI>();
			instance.SetResource(resource);
			
			// The indexer overwrites an existing entry for the same resource but does not destroy
			// the earlier bar.
			resources[resource] = instance;
			Logger.Log("Added bar for resource: " + resource.Name, this);
		}
		
		public void RemoveResourceBar(ResourceSO resource)
		{
			Destroy(resources[resource].gameObject);
			resources.Remove(resource);
		}
	}
}
