using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 开启或关闭物件：SetUp sets each listed object active, or inactive, as Active says.
/// </summary>
public class NodeActiveSetUp : NodeSetUp
{
    public List<GameObject> Objects;
    public bool Active;

    public override void SetUp()
    {
        foreach (var go in Objects)
        {
            go.SetActive(Active);
        }
    }
}
