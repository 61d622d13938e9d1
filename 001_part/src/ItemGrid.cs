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
        bool flag = false;
        if (count > this.items.Count)
        {
            int num = count - this.items.Count;
            for (int i = 0; i < num; i++)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.itemTemplate);
                this.items.Add(gameObject);
            }
            flag = true;
        }
        else if (count < this.items.Count)
        {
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
            int num2 = k / this.columns;
            GameObject gameObject2 = this.items[k];
            gameObject2.transform.parent = this.itemTemplate.transform.parent;
            gameObject2.transform.localPosition = this.itemTemplate.transform.localPosition - Vector3.right * (float)(k - num2 * this.columns) * this.spacing.x;
            gameObject2.transform.position -= Vector3.up * (float)num2 * this.spacing.y;
            gameObject2.SetActive(true);
            if (flag)
            {
                if (k == count - 1)
                {
                    TweenHelper.blc(EffectCategory.ChannelKind.General, gameObject2.transform, gameObject2.transform.localScale * 2f, 0.5f).From();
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
