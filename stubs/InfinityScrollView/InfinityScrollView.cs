// Stand-in for the Infinity Scroll View asset (OneP.InfinityScrollView): one row per item, made from a row prefab under the content.
using System.Collections.Generic;
using UnityEngine;

namespace OneP.InfinityScrollView
{
    /// <summary>
    /// Keeps one row for each item (the prefab's clone, named "&lt;prefab name&gt;&lt;index&gt;", active, under content or
    /// this object) and asks each row to show its item. Nothing scrolls: every row exists.
    /// </summary>
    public class InfinityScrollView : MonoBehaviour
    {
        public GameObject itemPrefab;
        public Transform content;
        /// <summary>Data the rows read; the scroll view only holds it.</summary>
        public object CacheObjectData;

        private readonly List<InfinityBaseItem> rows = new List<InfinityBaseItem>();
        private int numberItem;

        /// <summary>Makes exactly numberItem rows and reloads them.</summary>
        public void Setup(int numberItem)
        {
            this.numberItem = numberItem;
            rows.RemoveAll(r => r == null);
            while (rows.Count > numberItem)
            {
                Destroy(rows[rows.Count - 1].gameObject);
                rows.RemoveAt(rows.Count - 1);
            }
            Transform parent = content != null ? content : transform;
            while (rows.Count < numberItem)
            {
                GameObject row = Instantiate(itemPrefab, parent);
                row.name = itemPrefab.name + rows.Count;
                row.SetActive(true);
                rows.Add(row.GetComponent<InfinityBaseItem>());
            }
            InternalReload();
        }

        /// <summary>Asks every row to show its item again.</summary>
        public void InternalReload()
        {
            for (int i = 0; i < rows.Count && i < numberItem; i++)
            {
                if (rows[i] != null) rows[i].Reload(this, i);
            }
        }
    }

    /// <summary>Base of a row: Reload is called with the scroll view and the row's item index.</summary>
    public class InfinityBaseItem : MonoBehaviour
    {
        public virtual void Reload(InfinityScrollView infinity, int _index) { }
    }
}
