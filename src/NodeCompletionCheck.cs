using UnityEngine;

/// <summary>
/// A completion condition of the NodeController on the same GameObject.
/// </summary>
[RequireComponent(typeof(NodeController))]
public abstract class NodeCompletionCheck : MonoBehaviour
{
    public abstract bool Check(NodeController controller);

    public NodeController controller => transform.GetComponent<NodeController>();

    public void Awake()
    {
        if (controller)
        {
            controller.NodeCompletionChecks.Add(Check);
        }
        else
        {
            throw new System.Exception("找不到MiniGameController");
        }
    }
}
