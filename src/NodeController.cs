/*
 * Coordinates one clickable puzzle node. Awake hooks pointer clicks on the node objects, and
 * OnPointerClick runs every ClickAction handler for the clicked object and its group.
 * CheckCompletion then decides whether the node is done and cascades to its child controllers.
 * Acting and Pause are the shared gates: Acting blocks new clicks here and in parallel controllers
 * while handlers run, and Pause, set on completion when PauseOnComplete is on, blocks clicks until
 * UnPause. The set-up events let components such as NodeSetUp run code at Start, OnEnable and
 * OnDisable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;


[DisallowMultipleComponent]
public class NodeController : MonoBehaviour
{
    [Serializable]
    public class ClickGroup
    {
        /// <summary>
        /// 点击的图形
        /// </summary>
        public GameObject ClickGO;
        /// <summary>
        /// 点击时一起产生动作的图形
        /// </summary>
        public GameObject[] GroupGOs;
    }


    [Serializable]
    public class ChildController
    {
        public NodeController Controller;
        /// <summary>
        /// These choose whether this child is rechecked when the parent finds itself complete or
        /// incomplete.
        /// </summary>
        public bool CheckOnComplete = true;
        public bool CheckOnIncomplete = true;
    }

    /// <summary>
    /// 节点自身是否响应点击
    /// </summary>
    public bool IsSelfNode;

    /// <summary>
    /// 节点
    /// </summary>
    public List<GameObject> Nodes;

    /// <summary>
    /// 节点是否会响应事件，如否就是一个一次性的点击触发机制
    /// </summary>
    public bool NodeHasClickEvent;

    public List<ClickGroup> ClickGroups;

    /// <summary>
    /// 子节点，通知子节点
    /// </summary>
    [Space(10)]
    public List<ChildController> ChildControllers;

    /// <summary>
    /// 同级节点，没有时会被自动填入
    /// </summary>
    [Header("没有时会被自动填入")]
    public NodeController[] ParallelControllers;

    [Space(10)]
    /// <summary>
    /// 是否跳过完成测试
    /// </summary>
    public bool SkipCompleteCheck;

    /// <summary>
    /// 是否判断所有的完成条件才通过
    /// </summary>
    public bool NeedAllComplete;


    [Space(10)]
    /// <summary>
    /// 在游戏完成时自动停止游戏状态(比如中断环境剧情，等待业务完成)
    /// </summary>
    public bool PauseOnComplete;

    [NonSerialized]
    public bool Pause;

    [NonSerialized]
    public bool Acting;

    /// <summary>
    /// 当点击触发机制的时候用这个检查是否可以继续点击，如果没有则默认可以（比如节点完成后不再响应事件）
    /// </summary>
    [NonSerialized]
    public List<Predicate<GameObject>> NodeClickChecks = new List<Predicate<GameObject>>();

    /// <summary>
    /// 用这个检查节点是否已经完成，如果没有怎么算都没有完成
    /// </summary>
    [NonSerialized]
    public List<Predicate<NodeController>> NodeCompletionChecks = new List<Predicate<NodeController>>();

    /// <summary>
    /// 一次性的被点击时触发多个检查，不阻塞该事件
    /// </summary>
    [NonSerialized]
    public Dictionary<GameObject, GameObject[]> ClickGroupDic;

    /// <summary>
    /// 节点被点击的时候
    /// </summary>
    public event Func<GameObject, Task> ClickAction;

    /// <summary>
    /// 当节点序列完成时执行
    /// </summary>
    public event Func<Task> CompleteAction;

    /// <summary>
    /// 当游戏开始时设置，比如开启物件，初始位置摆放，场景解锁，之前没有的事物
    /// </summary>
    public event System.Action StartSetUpAction;

    /// <summary>
    /// 当游戏禁用时设置，比如关闭物件，初始位置复原，场景锁定，之前有现在没有
    /// </summary>
    public event System.Action DisableSetUpAction;

    /// <summary>
    /// 当游戏启用时设置，比如开启物件，初始位置复原，场景解锁, 之前没有现在有
    /// </summary>
    public event System.Action EnableSetUpAction;

    public void Awake()
    {
        if (IsSelfNode)
        {
            // A self node replaces any configured Nodes list with just this GameObject.
            Nodes = new List<GameObject> { gameObject };
        }


        foreach (var node in Nodes)
        {
            // An EventTrigger is added even when NodeHasClickEvent is false, so each node carries
            // one either way.
            if (node.GetComponent<EventTrigger>() == null)
            {
                node.AddComponent<EventTrigger>();
            }
            if (NodeHasClickEvent)
            {
                EventTrigger.Entry entry = new EventTrigger.Entry();
                entry.eventID = EventTriggerType.PointerClick;
                // The foreach variable is fresh on each iteration, so each listener reports its
                // own node.
                entry.callback.AddListener((BaseEventData e) =>
                {
                    OnPointerClick(node);
                });
                node.GetComponent<EventTrigger>().triggers.Add(entry);
            }
        }

        foreach (var pair in ClickGroups)
        {
            if (ClickGroupDic == null) ClickGroupDic = new Dictionary<GameObject, GameObject[]>();
            // Dictionary.Add throws if two groups share a ClickGO. With no groups the dictionary
            // stays null, which OnPointerClick checks before the lookup.
            ClickGroupDic.Add(pair.ClickGO, pair.GroupGOs);
        }
    }

    public void Start()
    {
        StartSetUpAction?.Invoke();
    }

    public void OnEnable()
    {
        EnableSetUpAction?.Invoke();
    }

    public void OnDisable()
    {
        DisableSetUpAction?.Invoke();
    }

    public async void OnPointerClick(GameObject go)
    {
        if (Acting || Pause) return;
        if (!IsLegalClick(go)) return;

        // Clicks are dropped while any parallel controller is acting, so sibling controllers do
        // not run handlers at the same time.
        if (ParallelControllers.Length == 0 || ParallelControllers.All(n => n.Acting == false))
        {
            // Acting is raised before the awaits and cleared only after the handlers and the
            // completion check finish, so clicks arriving in between are ignored.
            Acting = true;
            var tasks = new List<Task>();
            tasks.Add(Click(go));
            if (ClickGroupDic != null && ClickGroupDic.ContainsKey(go))
            {
                foreach (var groupGO in ClickGroupDic[go])
                {
                    tasks.Add(Click(groupGO));
                }
            }

            await Task.WhenAll(tasks);
            await CheckCompletion();
            Acting = false;
        }
    }

    /// <summary>
    /// 是否合法点击
    /// </summary>
    public bool IsLegalClick(GameObject go)
    {
        // An empty check list allows every click; otherwise every predicate must accept the
        // object.
        return NodeClickChecks.Count == 0 || NodeClickChecks.All(n => n(go));
    }

    public async Task Click(GameObject go)
    {
        var tasks = new List<Task>();
        if (ClickAction != null)
        {
            // Each handler is called separately so every returned Task is awaited; invoking the
            // multicast delegate directly would return only the last handler's Task.
            var actions = ClickAction.GetInvocationList();
            foreach (Func<GameObject, Task> action in actions)
            {
                tasks.Add(action(go));
            }
        }
        await Task.WhenAll(tasks);
    }

    /// <summary>
    /// 是否游戏已完成
    /// </summary>
    public bool IsComplete
    {
        get
        {
            // Example with two checks, one passing: NeedAllComplete set gives false, unset gives
            // true. With no checks and no skip, the node never counts as complete.
            if (SkipCompleteCheck) return true;
            if (NodeCompletionChecks.Count > 0)
            {
                if (NeedAllComplete)
                {
                    return NodeCompletionChecks.All(n => n(this));
                }
                else
                {
                    return NodeCompletionChecks.Any(n => n(this));
                }
            }
            return false;
        }
    }

    public async Task CheckCompletion()
    {
        var tasks = new List<Task>();
        if (IsComplete)
        {
            // Complete handlers are started together and awaited at the end along with the child
            // checks.
            if (CompleteAction != null)
            {
                var actions = CompleteAction.GetInvocationList();
                foreach (Func<Task> action in actions)
                {
                    tasks.Add(action());
                }
            }

            if (PauseOnComplete)
            {
                // Pause is set while the handlers are still running and stays set until UnPause is
                // called.
                Pause = true;
            }

            // activeSelf reads only the child's own active flag, not whether its parents are
            // active. Each child runs its own CheckCompletion, so the check spreads down the tree.
            var activeChildControllers = ChildControllers.Where(n => n.Controller.gameObject.activeSelf && n.CheckOnComplete);

            foreach (var child in activeChildControllers)
            {
                tasks.Add(child.Controller.CheckCompletion());
            }
        }
        else
        {
            var activeChildControllers = ChildControllers.Where(n => n.Controller.gameObject.activeSelf && n.CheckOnIncomplete);
            foreach (var child in activeChildControllers)
            {
                tasks.Add(child.Controller.CheckCompletion());
            }
        }

        await Task.WhenAll(tasks);
    }

    public void UnPause()
    {
        Pause = false;
    }
}
