using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace AlsaTec.Tools
{
    /// <summary>
    /// 会员卡重新提交缓存
    /// </summary>
    public class QueueActionManager
    {
        //待执行的会员卡操作
        Queue functionsQueue;

        /// <summary>
        /// 构造函数
        /// </summary>
        public QueueActionManager()
        {
            // This is a non-generic Queue with no locking.
            functionsQueue = new Queue();
        }
        /// <summary>
        /// 判断缓存中是否包含委托
        /// </summary>
        /// <param name="action">委托方法</param>
        /// <returns></returns>
        public bool Contains(Action action)
        {
            // Delegates compare equal when they have the same target and method, so a separate
            // lambda over the same method is also found.
            if (functionsQueue.Contains(action))
                return true;

            return false;
        }
        /// <summary>
        /// 弹出缓存会员卡操作
        /// </summary>
        /// <returns></returns>
        public Action Pop()
        {
            // Dequeue throws InvalidOperationException on an empty queue, so check IsEmpty first.
            return functionsQueue.Dequeue() as Action;
        }
        /// <summary>
        /// 加入队列
        /// </summary>
        /// <param name="function"></param>
        public void Add(Action function)
        {
            functionsQueue.Enqueue(function);
        }

        /// <summary>
        /// 队列是否为空
        /// </summary>
        /// <returns></returns>
        public bool IsEmpty
        {
            get
            {
                if (functionsQueue.Count == 0)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// 单例对象
        /// </summary>
        public static QueueActionManager Instance = new QueueActionManager();
    }
}
