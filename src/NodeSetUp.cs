/*
 * Base for components that configure a node: Awake subscribes the abstract SetUp to the
 * NodeController set-up event chosen by SetUpType, so SetUp runs whenever that controller raises
 * it.
 */
using UnityEngine;

[RequireComponent(typeof(NodeController))]
public abstract class NodeSetUp : MonoBehaviour
{
    /// <summary>
    /// 所在的事件
    /// </summary>
    public enum Type
    {
        OnStart,
        OnDisable,
        OnEnable,
        OnStartAndOnEnable,
    }

    /// <summary>
    /// 发起设置动作的时间
    /// </summary>
    public Type SetUpType;

    /// <summary>
    /// 设置条件
    /// </summary>
    public abstract void SetUp();

    /// <summary>
    /// Looks up the controller on every access rather than caching it.
    /// </summary>
    public NodeController controller => transform.GetComponent<NodeController>();

    public void Awake()
    {
        if (controller)
        {
            switch (SetUpType)
            {
                case Type.OnStart:
                    {
                        controller.StartSetUpAction += SetUp;
                        break;
                    }
                case Type.OnDisable:
                    {
                        controller.DisableSetUpAction += SetUp;
                        break;
                    }
                case Type.OnEnable:
                    {
                        controller.EnableSetUpAction += SetUp;
                        break;
                    }
                case Type.OnStartAndOnEnable:
                    {
                        // Subscribes to both events, so SetUp runs at Start and on every OnEnable.
                        controller.StartSetUpAction += SetUp;
                        controller.EnableSetUpAction += SetUp;
                        break;
                    }
            }
        }
        else
        {
            // Reached only when no NodeController is found on this GameObject.
            throw new System.Exception("找不到MiniGameController");
        }
    }
}
