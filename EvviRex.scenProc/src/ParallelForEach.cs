/*
 * Runs an action over every item on thread-pool threads and returns only once all calls have
 * finished, working in batches of 64.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Threading;
using System.Collections;

namespace EvviRex.scenProc
{
	public static class ParallelForEach
	{
		public static void EachParallel<T>(this IEnumerable<T> list, Action<T> action)
		{
			list = list.ToArray();
			int total = list.Count();
			if (total == 0)
				return;
			if (total == 1) {
				action(list.First());
				return;
			}

			// Batches of 64 keep each WaitHandle.WaitAll call within its limit on handles.
			for (int block = 0; block * 64 < total; block++) {
				IEnumerable<T> actualList = list.Skip(block * 64).Take(64);

				ManualResetEvent[] resetEvents = new ManualResetEvent[actualList.Count()];
				int i = 0;
				foreach (T item in actualList) {
					resetEvents[i] = new ManualResetEvent(false);
					// The index travels in the state array because the loop variable i changes
					// before the queued work runs.
					ThreadPool.QueueUserWorkItem(data => {
						int j = (int)((object[])data)[0];
						action((T)((object[])data)[1]);
						resetEvents[j].Set();
					}, new object[] { i, item });
					i++;
				}
				WaitHandle.WaitAll(resetEvents);
			}

		}
	}
}
