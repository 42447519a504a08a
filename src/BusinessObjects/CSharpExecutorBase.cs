/*
 * Base for generated command executors. ExecuteCommand runs the subclass's ExecuteCommandInternal
 * against a coupler a given number of times. It reports progress through LoopExecuted and reports
 * a failure either by rethrowing it or by raising MessageAvailable.
 */
using System;
using MPSDK;
using MPSDK.Protocol;
using LanraRa.Properties;

namespace LanraRa.BusinessObjects
{
	/// <summary>
	/// The implementation of type-safe C#-based command executor.
	/// </summary>
	public abstract class CSharpExecutorBase<T> : ICSharpCommandExecutor<T>
	{
		public event EventHandler<ExecutorMessageEventArgs> MessageAvailable;

		public event EventHandler<ExecutorLoopEventArgs> LoopExecuted;

		protected virtual void OnMessageAvailable(ExecutorMessageEventArgs e)
		{
			var handler = MessageAvailable;
			if (handler != null)
			{
				handler(this, e);
			}
		}
		
		protected virtual void OnLoopExecuted(ExecutorLoopEventArgs e)
		{
			var handler = LoopExecuted;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		protected void OnMessageAvailable(string message)
		{
			OnMessageAvailable(new ExecutorMessageEventArgs(message));
		}

		public T ExecuteCommand(ICoupler coupler, bool rethrowException, int loopCount)
		{
			var result = default(T);
			// With loopCount 0 or less the body never runs and default(T) is returned; otherwise
			// the result of the last iteration is kept.
			for (int i = 0; i < loopCount; i++)
			{
				try
				{
					result = ExecuteCommandInternal(coupler);

				}
				catch (Exception ex)
				{
					// When not rethrowing, the first failure skips the remaining iterations and
					// returns default(T), and no LoopExecuted is raised for it.
					if (rethrowException)
					{
						throw;
					}
					OnMessageAvailable(string.Format(@"ERR: {0}", ex.Message));
					return default(T);
				}
				// Raised only after a successful iteration, numbered from 1; for example,
				// loopCount 3 gives 1/3, 2/3 and 3/3.
				OnLoopExecuted(new ExecutorLoopEventArgs(i + 1, loopCount));
			}
			return result;
		}

		/// <summary>
		/// Execute the command implemented in subsequent classes.
		/// </summary>
		protected abstract T ExecuteCommandInternal(ICoupler coupler);
	}
}
