/*
 * Keeps a growing pool of instances of one prefab under a ScrollRect's content and activates only
 * the first N of them; pooled items are never removed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollPool : MonoBehaviour {

    public Transform                scrollItemPrefab;
    public ScrollRect               scroll;

    private List<Transform>         _pool = new List<Transform>();

    public void ResizeScrollItemsPool(int maxItems)
    {
        while (maxItems > _pool.Count)
        {
            Transform tr = Instantiate(scrollItemPrefab);
            _pool.Add(tr);
            tr.transform.SetParent(scroll.content, false);
        }
    }

    public Transform GetScrollItem(int index)
    {
        // Index 5 grows the pool to 6 items first, so any non-negative index is valid.
        ResizeScrollItemsPool(index + 1);
        return _pool[index];
    }

    public void EnableNumItems(int numItems)
    {
        for (int i = 0; i < _pool.Count; i++)
        {
            _pool[i].gameObject.SetActive(i < numItems);
        }
    }
}
