// Small replacement for the IceEngine framework: the driver object, timers, the object pool, the
// scene loader and time formatting.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace IceEngine.Core
{
    public class IceEngineCore : MonoBehaviour
    {
        private static IceEngineCore _instance;
        internal readonly List<IceEngine.Utils.IceTimer> timers = new List<IceEngine.Utils.IceTimer>();

        /// <summary>
        /// The one hidden driver, kept across scene loads.
        /// </summary>
        internal static IceEngineCore Instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject driver = new GameObject("IceEngine");
                    DontDestroyOnLoad(driver);
                    _instance = driver.AddComponent<IceEngineCore>();
                }
                return _instance;
            }
        }

        public static void InitBehaviour(MonoBehaviour behaviour)
        {
            Instance.enabled = true;
        }

        void Update()
        {
            foreach (IceEngine.Utils.IceTimer timer in timers.ToArray())
            {
                if (!timer.Tick(Time.deltaTime))
                {
                    timers.Remove(timer);
                }
            }
        }
    }
}

namespace IceEngine.Utils
{
    /// <summary>
    /// Calls onTick every interval of game time, times over, then onComplete.
    /// </summary>
    public class IceTimer
    {
        private float interval;
        private int times;
        private Action onTick;
        private Action onComplete;
        private float elapsed;

        public static IceTimer Start(float interval, int times, Action onTick, Action onComplete, bool flag)
        {
            IceTimer timer = new IceTimer { interval = interval, times = times, onTick = onTick, onComplete = onComplete };
            IceEngine.Core.IceEngineCore.Instance.timers.Add(timer);
            return timer;
        }

        internal bool Tick(float deltaTime)
        {
            elapsed += deltaTime;
            if (elapsed < interval)
            {
                return true;
            }
            elapsed -= interval;
            if (onTick != null)
            {
                onTick();
            }
            if (--times > 0)
            {
                return true;
            }
            if (onComplete != null)
            {
                onComplete();
            }
            return false;
        }
    }

    /// <summary>
    /// Objects kept under an int key; an object already pooled is not added twice.
    /// </summary>
    public static class SafeObjPool<T> where T : class
    {
        private static readonly Dictionary<int, List<T>> pool = new Dictionary<int, List<T>>();

        static SafeObjPool()
        {
            Host.Resetting += () => pool.Clear();
        }

        public static void Add(int key, T obj)
        {
            List<T> list;
            if (!pool.TryGetValue(key, out list))
            {
                pool[key] = list = new List<T>();
            }
            if (!list.Contains(obj))
            {
                list.Add(obj);
            }
        }

        /// <summary>
        /// Takes one out, or gives null when none is left.
        /// </summary>
        public static T Get(int key)
        {
            List<T> list;
            if (!pool.TryGetValue(key, out list) || list.Count == 0)
            {
                return null;
            }
            T obj = list[0];
            list.RemoveAt(0);
            return obj;
        }

        /// <summary>
        /// Drops the destroyed objects.
        /// </summary>
        public static void GC()
        {
            foreach (List<T> list in pool.Values)
            {
                list.RemoveAll(obj => obj is UnityEngine.Object && (UnityEngine.Object)(object)obj == null);
            }
        }
    }

    public static class AsyncUtil
    {
        public static AsyncOperation async;

        public static void AsyncLoadLevel(string level)
        {
            async = Application.LoadLevelAsync(level);
        }
    }

    public static class TimeUtil
    {
        /// <summary>
        /// 83450 with two decimals is "01:23.45"; showHour puts the hours in front.
        /// </summary>
        public static string FormatMilliSecondsToString(int milliSeconds, int decimals, bool showHour)
        {
            TimeSpan time = TimeSpan.FromMilliseconds(milliSeconds);
            string fraction = decimals > 0 ? "." + (time.Milliseconds / (int)Math.Pow(10, 3 - Math.Min(decimals, 3))).ToString("D" + Math.Min(decimals, 3)) : "";
            string minutes = showHour ? string.Format("{0:D2}:{1:D2}", (int)time.TotalHours, time.Minutes) : ((int)time.TotalMinutes).ToString("D2");
            return minutes + ":" + time.Seconds.ToString("D2") + fraction;
        }
    }
}
