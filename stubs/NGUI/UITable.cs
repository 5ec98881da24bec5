// Stand-in for NGUI's UITable: lists its active children and stacks them top to bottom by their widgets' height.
using System.Collections.Generic;
using UnityEngine;

public class UITable : UIWidgetContainer
{
    public List<Transform> GetChildList()
    {
        var children = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            var child = transform.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                children.Add(child);
            }
        }
        return children;
    }

    /// <summary>
    /// Children form one column: no columns, padding, sorting or direction are used, unlike NGUI's
    /// UITable.
    /// </summary>
    public void Reposition()
    {
        float y = 0f;
        foreach (var child in GetChildList())
        {
            child.localPosition = new Vector3(0f, -y, child.localPosition.z);
            int height = 0;
            foreach (var widget in child.GetComponentsInChildren<UIWidget>())
            {
                height = System.Math.Max(height, widget.height);
            }
            y += height;
        }
    }
}
