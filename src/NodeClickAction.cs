using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// A click action of the NodeController on the same GameObject: NodeClick runs for every click on
/// its nodes.
/// </summary>
[RequireComponent(typeof(NodeController))]
public abstract class NodeClickAction : MonoBehaviour
{
    public abstract Task NodeClick(GameObject clickedGO);

    public NodeController controller => transform.GetComponent<NodeController>();

    public void Awake()
    {
        if (controller)
        {
            controller.ClickAction += NodeClick;
        }
        else
        {
            throw new System.Exception("找不到MiniGameController");
        }
    }
}
