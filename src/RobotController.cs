/*
 * Animates a wandering cleaning robot as a three-state machine driven from Update. Start loads a
 * looping queue of waypoints from the parent's first child. Move eases toward the head of the
 * queue; Idel waits MaxIdelTime and then picks moving or cleaning at random; Clean sweeps left and
 * right a few times before moving on. Turning mirrors the robot and picks face and shadow sprites
 * for its heading. The object taken from the parent's third child follows the robot every frame
 * and is shown only while cleaning.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RobotController : MonoBehaviour
{
    private enum State
    {
        Idel, //站立等待
        Move, //移动
        Clean, //清洁
    }

    private GameObject slideShow;
    private GameObject heart;

    /// <summary>
    /// Waypoints in local space. Peek is the current target, and a reached target is moved to the
    /// back so the route repeats.
    /// </summary>
    private Queue<Vector2> posQueue;

    public float MovementSpeed; // 移动速度
    public float CleanMovementSpeed; // 清洁组合亲速度
    public float MaxIdelTime; // 站立后等待清洁或移动的时间
    public Sprite UpFaceSprite; // 亲正面状态正面贴图
    public Sprite UpShadowSprite; // 亲正面状态阴影贴图
    public Sprite DownFaceSprite; // 亲背面状态正面贴图
    public Sprite DownShadowSprite; // 亲背后状态阴影贴图
    public Sprite HappyFaceSprite; // 开心状态正面贴图
    public Sprite HappyShadowSprite; // 开心状态阴影贴图

    private State currentState; // 设置的初始状态
    private int doCleanCount; // 设置的擦洗起泡次数
    private int currentCleanCount; // 当前擦洗起泡次数
    private Vector2 cleanTargetRight; // 目标向右擦洗位置
    private Vector2 cleanTargetLeft; // 目标向左擦洗位置
    private bool cleanGoLeft; // 是否现在向左移动擦洗
    /// <summary>
    /// Distance that ends a Move, drawn anew for each move as 30 to 229, since Next(200) returns 0
    /// to 199.
    /// </summary>
    private int stopDistance; // 现在移动靠近该距离停止
    private float cleanIdelTime; // 目标擦洗等待时间
    private float currentCleanIdelTime; // 现在擦洗起泡等待时间
    private float idelTime; // 已经等待的时间

    // Start is called before the first frame update
    void Start()
    {
        posQueue = new Queue<Vector2>();

        slideShow = transform.parent.GetChild(2).gameObject; // 获取清洁贩卖机
        slideShow.SetActive(false);

        heart = transform.GetChild(0).gameObject; // 获取心形特效
        Transform tempTransform = transform.parent.GetChild(0);
        //获取贩卖机初始设置的路径点列表，用队列做移动轨迹
        for (int i = 0; i < tempTransform.childCount; i++)
        {
            posQueue.Enqueue(tempTransform.GetChild(i).localPosition);
        }

        //从队列中取出第一个目标移动点为初始站立位置
        transform.localPosition = posQueue.Dequeue();
        //并将该点加入到队列尾保证位置可以循环
        posQueue.Enqueue(transform.localPosition);

        currentState = State.Move; //初始为直接移动状态
        stopDistance = 30 + new System.Random().Next(200);

        heart.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        //让清洁贩卖机位置和皮皮时一样，为了将该物件放在玩家和大楼之间制造画面遮盖变化
        slideShow.transform.localPosition = transform.localPosition;

        switch (currentState) //状态机判断以让currentState不小心到了未知浮点数情况下不做任何操作
        {
            //移动状态用线性移动插值方法搭配目标距离确认实现随机追逐走动等画面
            case State.Move:
                // Lerp by MovementSpeed*deltaTime covers a fixed fraction of the remaining gap
                // each frame, so the robot slows near the target and never quite reaches it; the
                // stopDistance test is what ends the move.
                transform.localPosition = Vector2.Lerp(
                    transform.localPosition,
                    posQueue.Peek(),
                    MovementSpeed * Time.deltaTime
                );
                if (Vector2.Distance(transform.localPosition, posQueue.Peek()) < stopDistance)
                {
                    posQueue.Enqueue(posQueue.Dequeue());
                    StartIdel();
                    currentState = State.Idel;
                }
                break;
            //等待状态累加在该状态的时间，如果超过需求等待时间，随机选取开始移动或清洁
            case State.Idel:
                idelTime += Time.deltaTime;
                if (idelTime > MaxIdelTime)
                {
                    idelTime = 0;
                    // Random.value lies between 0 and 1, so about 60% of idles end in a move and
                    // 40% in cleaning.
                    if (UnityEngine.Random.value < 0.6)
                    {
                        StartMove();
                    }
                    else
                    {
                        StartClean();
                    }
                }
                break;
            //清洁状态实现往复擦洗方便运动画面
            case State.Clean:
                Cleaning();
                break;
        }
    }

    //等待时将机器人状态切换到背对屏幕站立图片
    private void StartIdel()
    {
        // Child 2 holds the face Image and child 1 the shadow Image.
        transform.GetChild(2).GetComponent<Image>().sprite = DownFaceSprite;
        transform.GetChild(1).GetComponent<Image>().sprite = DownShadowSprite;
    }

    //开始擦洗方法
    public void StartClean()
    {
        // Returns at once while already cleaning. Otherwise the wait at each end is 0.2 to 1.2
        // seconds, and doCleanCount is 2 or 3 because Next(2) returns 0 or 1.
        if (currentState == State.Clean)
        {
            return;
        }
        //开启清洁贩卖机显示
        slideShow.SetActive(true);
        //随机定义擦洗停止时间
        cleanIdelTime = 0.2f + UnityEngine.Random.value;
        //清空已洗次数
        currentCleanCount = 0;
        //随机洗涤次数（回合数）
        doCleanCount = 2 + new System.Random().Next(2);
        //随机获取左右移动目标方向两个点
        cleanTargetRight = new Vector2(transform.localPosition.x + 30 + UnityEngine.Random.value * 70, transform.localPosition.y);
        // Each side target lies 30 to 100 units from the start.
        cleanTargetLeft = new Vector2(transform.localPosition.x - 30 - UnityEngine.Random.value * 70, transform.localPosition.y);

        cleanGoLeft = UnityEngine.Random.value < 0.5f; //随机方向
        Turning(transform.localPosition, cleanGoLeft ? cleanTargetLeft : cleanTargetRight, true);
        // The target opposite the first leg is replaced with the start point, so the sweep goes
        // out to one side and comes back. Example at x 500 going left to 440: the right target
        // becomes 500, and the robot goes 500, 440, 500.
        if (cleanGoLeft)
        {
            cleanTargetRight = transform.localPosition;
        }
        else
        {
            cleanTargetLeft = transform.localPosition;
        }
        currentState = State.Clean; //开始后切换状态
    }

    //清洁状态判断
    private void Cleaning()
    {
        //因为现在实现是一次性走完去程返程，所以目标左移和目标右移是分开处理的
        if (cleanGoLeft) //目标等于向左情况下
        {
            // Steps CleanMovementSpeed units per second toward the left target. On overshoot the
            // position snaps to the target and the Down sprites are shown, and from the next frame
            // the equality branch counts the wait.
            if (transform.localPosition.x != cleanTargetLeft.x)//不在目标位置时用清扫速度让其位置靠近目标点
            {
                transform.localPosition = new Vector2(transform.localPosition.x - (Time.deltaTime * CleanMovementSpeed), transform.localPosition.y);
            }
            if (transform.localPosition.x < cleanTargetLeft.x) //靠近目标位置则直接设置位置为目标位置防止卡住
            {
                transform.localPosition = cleanTargetLeft;
                StartIdel();
            }
            else if (transform.localPosition.x == cleanTargetLeft.x) //处于目标位置时进行所需等待时间累加
            {
                currentCleanIdelTime += Time.deltaTime;
                if (currentCleanIdelTime > cleanIdelTime) //大于需求需求时间则切换卡即将向右移动
                {
                    // One finished leg: the count goes up, the direction flips and a new wait is
                    // drawn before turning toward the other end.
                    currentCleanCount++;
                    cleanGoLeft = false;
                    cleanIdelTime = 0.2f + UnityEngine.Random.value;
                    currentCleanIdelTime = 0;
                    Turning(transform.localPosition, cleanTargetRight, true);
                }

            }
        }
        else //同上面
        {
            if (transform.localPosition.x != cleanTargetRight.x)
            {
                transform.localPosition = new Vector2(transform.localPosition.x + (Time.deltaTime * CleanMovementSpeed), transform.localPosition.y);
            }
            if (transform.localPosition.x > cleanTargetRight.x)
            {
                transform.localPosition = cleanTargetRight;
                StartIdel();
            }
            else if (transform.localPosition.x == cleanTargetRight.x)
            {
                currentCleanIdelTime += Time.deltaTime;
                if (currentCleanIdelTime > cleanIdelTime)
                {
                    currentCleanCount++;
                    cleanGoLeft = true;
                    cleanIdelTime = 0.2f + UnityEngine.Random.value;
                    currentCleanIdelTime = 0;
                    Turning(transform.localPosition, cleanTargetLeft, true);
                }
            }
        }

        //当清洁轮数大于等于任务轮数时清洁结束
        if (currentCleanCount >= doCleanCount)
        {
            // Legs are counted, not round trips: with doCleanCount 3 the robot finishes at the far
            // side.
            StartMove();
        }
    }

    //开始移动方法
    private void StartMove()
    {
        //关闭贩卖机显示
        slideShow.SetActive(false);
        //转体后按照20%几率开心移动或一般移动
        Turning(transform.localPosition, posQueue.Peek(), UnityEngine.Random.value < 0.2 ? true : false);
        //重新确定距离
        stopDistance = 30 + new System.Random().Next(200);
        //切换状态
        currentState = State.Move;
    }

    //转体方法，主要判断是否需要显示背对图片以及贴图判断
    private void Turning(Vector2 currentPos, Vector2 targetPos, bool isHappy = false)
    {
        //判断左右转
        if (currentPos.x > (targetPos.x))
        {
            // A negative x scale mirrors the robot when the target is to its left; equal x counts
            // as facing right.
            transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            transform.localScale = new Vector3(1, 1, 1);
        }

        //判断面向正面还是反面
        if (currentPos.y >= targetPos.y - 100)
        {
            if (!isHappy)
            {
                transform.GetChild(2).GetComponent<Image>().sprite = DownFaceSprite;
                transform.GetChild(1).GetComponent<Image>().sprite = DownShadowSprite;

            }
            else
            {
                transform.GetChild(2).GetComponent<Image>().sprite = HappyFaceSprite;
                transform.GetChild(1).GetComponent<Image>().sprite = HappyShadowSprite;

            }
        }
        else
        {
            // Reached only when the target is more than 100 units higher: from y 0, a target at y
            // 150 fails 0 >= 50 and shows the Up sprites, while one at y 80 does not. isHappy has
            // no effect here.
            transform.GetChild(2).GetComponent<Image>().sprite = UpFaceSprite;
            transform.GetChild(1).GetComponent<Image>().sprite = UpShadowSprite;
        }
    }
}
