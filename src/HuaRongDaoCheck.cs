/*
 * Passes when each AnwserIndex cell of the grid held by this GameObject's HuaRongDaoClickAction
 * contains a piece whose name matches the expected one; an empty list passes.
 */
using System.Linq;
using UnityEngine;

public class HuaRongDaoCheck : NodeCompletionCheck
{
    [System.Serializable]
    public class NodeIndex
    {
        public GameObject go;
        public int index;
    }
    public NodeIndex[] AnwserIndex;

    public override bool Check(NodeController controller)
    {
        var map = gameObject.GetComponent<HuaRongDaoClickAction>().GameMap;
        return AnwserIndex.All(n => map[n.index] != null && map[n.index].name == n.go.name);
    }
}
