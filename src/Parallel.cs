using System;
using System.Collections.Generic;
using System.Collections;
using System.Threading;

namespace OnlineInstaller
{
    /// <summary>
    /// A fixed number of workers each pull items from one shared enumerator under a lock until it
    /// runs out.
    /// </summary>
    public class Parallel
    {
        public static int NumberOfParallelTasks;

        static Parallel()
        {
            NumberOfParallelTasks = Environment.ProcessorCount;
        }

        /// <summary>
        /// Parallel loop using all processors
        /// </summary>
        public static void ForEach<T>(IEnumerable<T> enumerable, Action<T> action)
        {
            ForEach(enumerable, Environment.ProcessorCount, action);
        }

        /// <summary>
        /// Parallel loop using specified number of processors
        /// </summary>
        public static void ForEach<T>(IEnumerable<T> enumerable, int maxParallelismLevel, Action<T> action)
        {
            // This overwrites the static field, so it always holds the level from the most recent
            // call; the loop below keeps to its own level.
            NumberOfParallelTasks = maxParallelismLevel;
            object syncRoot = new object();
            // A null sequence returns without starting any work.
            if (enumerable == null) return;

            var enumerator = enumerable.GetEnumerator();
            InvokeAsync<T> iaCall = new InvokeAsync<T>(InvokeAction<T>);

            // To keep API For Each thread uses own item
            T[] items = new T[maxParallelismLevel];

            // Keep tracks of tasks
            List<IAsyncResult> results = new List<IAsyncResult>(maxParallelismLevel);
            for (int i = 0; i < maxParallelismLevel; i++)
            {
                bool res;
                // MoveNext and Current are read together under the lock so no two workers get the
                // same item, and Current only when there is one: past the end, an array's
                // enumerator throws. With fewer items than workers, only that many start, and an
                // empty sequence starts none.
                lock (syncRoot)
                {
                    // Get MoveNext and take a taks item while holding the lock.
                    res = enumerator.MoveNext();
                    if (res) items[i] = enumerator.Current;
                }
                if (res)
                {
                    // The delegate's BeginInvoke runs the worker on a thread-pool thread.
                    var result = iaCall.BeginInvoke(enumerator, action, items[i], syncRoot, i, null, null);

                    results.Add(result);
                }
            }

            // Wait for all tasks to be finished
            foreach (var result in results)
            {
                // EndInvoke blocks until that worker ends and rethrows any exception its action
                // threw.
                iaCall.EndInvoke(result);
                result.AsyncWaitHandle.Close();
            }
        }

        /// <summary>
        /// Delegate used for async invokes
        /// </summary>
        private delegate void InvokeAsync<T>(IEnumerator<T> enumerator, Action<T> action, T item, object syncRoot, int i);

        /// <summary>
        /// Action invoker
        /// </summary>
        private static void InvokeAction<T>(IEnumerator<T> enumerator, Action<T> action, T item, object syncRoot, int i)
        {
            //Set meningful thread name to simplify debugging
            if (string.IsNullOrEmpty(Thread.CurrentThread.Name))
            {
                // Pool threads are reused and a thread name can be set only once, hence the check.
                Thread.CurrentThread.Name = string.Format("Parallel.ForEach Worker Thread No:{0}", i);
            }

            bool cont = true;
            while (cont)
            {
                // The action runs outside the lock, so actions on different workers overlap.
                action(item);
                lock (syncRoot)
                {
                    // Get MoveNext and take a taks item while holding the lock.
                    cont = enumerator.MoveNext();
                    if (cont) item = enumerator.Current;
                }
            }
        }
    }
}
