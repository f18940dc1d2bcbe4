using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Runs when the NodeController on the same GameObject is complete.
/// </summary>
[RequireComponent(typeof(NodeController))]
public abstract class NodeCompleteAction : MonoBehaviour
{
    /// <summary>
    /// 开始前等待的毫秒数
    /// </summary>
    public int StartDelay;

    public abstract Task OnComplete();

    public NodeController controller => transform.GetComponent<NodeController>();

    public void Awake()
    {
        if (controller)
        {
            controller.CompleteAction += OnComplete;
        }
        else
        {
            throw new System.Exception("找不到MiniGameController");
        }
    }
}
