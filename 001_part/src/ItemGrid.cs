/*
 * Lays out a variable number of clones of an inactive template in a grid beside it. SetItemCount
 * grows or shrinks the item list to the requested count, then repositions every item. When items
 * were added, it plays a scale tween on the last one.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ItemGrid : MonoBehaviour
{
    public void SetItemCount(int count)
    {
        this.itemTemplate.SetActive(false);
        if (count == this.items.Count)
        {
            return;
        }
        bool itemsAdded = false;
        if (count > this.items.Count)
        {
            // New clones are appended to the end of the list, so existing items keep their slots.
            int addCount = count - this.items.Count;
            for (int i = 0; i < addCount; i++)
            {
                GameObject newItem = UnityEngine.Object.Instantiate<GameObject>(this.itemTemplate);
                this.items.Add(newItem);
            }
            itemsAdded = true;
        }
        else if (count < this.items.Count)
        {
            // Shrinking removes from the front: going from 10 items to 7, j runs 2, 1, 0, so the
            // first three are destroyed and the rest shift down.
            for (int j = this.items.Count - count - 1; j >= 0; j--)
            {
                if (this.items[j])
                {
                    UnityEngine.Object.Destroy(this.items[j]);
                }
                this.items.RemoveAt(j);
            }
        }
        for (int k = 0; k < this.items.Count; k++)
        {
            int row = k / this.columns;
            GameObject item = this.items[k];
            item.transform.parent = this.itemTemplate.transform.parent;
            // Columns grow leftward in local space and rows go down in world space. With 12
            // columns, item 13 lands one spacing left and one spacing down from the template.
            item.transform.localPosition = this.itemTemplate.transform.localPosition - Vector3.right * (k - row * this.columns) * this.spacing.x;
            item.transform.position -= Vector3.up * row * this.spacing.y;
            item.SetActive(true);
            if (itemsAdded)
            {
                if (k == count - 1)
                {
                    // Only the last item animates, as a DOTween From tween that starts at twice
                    // its local scale.
                    TweenHelper.Scale(EffectCategory.ChannelKind.General, item.transform, item.transform.localScale * 2f, 0.5f).From();
                }
            }
        }
    }

    [ContextMenu("Test")]
    public void RunTest()
    {
        this.SetItemCount(30);
    }

    [NonSerialized]
    public Vector2 spacing = new Vector2(0.325f, 0.325f);

    [NonSerialized]
    public int columns = 12;

    private List<GameObject> items = new List<GameObject>();

    public GameObject itemTemplate;
}
