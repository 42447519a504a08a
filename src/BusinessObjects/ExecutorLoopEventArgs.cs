/*
 * Progress of one loop iteration. ProgressPercent scales LoopNumber/LoopCount to 0–100 (1 of 3
 * gives 33.33...) and is 0 when LoopCount is 0.
 */
using System;

namespace LanraRa.BusinessObjects
{
	public class ExecutorLoopEventArgs : EventArgs
	{
		public int LoopNumber { get; private set; }
		public int LoopCount { get; private set; }
		// < 0 ... 100 >
		public decimal ProgressPercent { get { return (LoopCount != 0) ? (decimal)LoopNumber * 100 / LoopCount : 0; } }
		
		public ExecutorLoopEventArgs(int loopNumber, int loopCount)
		{
			LoopNumber = loopNumber;
			LoopCount = loopCount;
		}
	}

}
