/*
 * Runs a task service and, if it fails, offers retries through an error dialog. Enumeration first
 * yields a TaskWrapper around the service; when resumed, success ends the sequence. On failure it
 * calls onFailure, shows a dialog with retry and cancel actions, and yields null each step until
 * the user picks one. onDialogClosed then runs. Retry yields the same wrapper and checks again,
 * while Cancel runs the behaviour's Alternative and ends.
 */
using Svelto.Tasks;

internal sealed partial class TaskWaitSequence : System.Collections.IEnumerable
{
	private TaskService taskService;

	/// <summary>
	/// Optional callbacks; a null value is simply skipped.
	/// </summary>
	private System.Action onDialogClosed;

	private System.Action onFailure;

	public TaskWaitSequence(TaskService taskService, System.Action onDialogClosed, System.Action onFailure)
	{
		this.taskService = taskService;
		this.onDialogClosed = onDialogClosed;
		this.onFailure = onFailure;
	}

	[System.Diagnostics.DebuggerHidden]
	public System.Collections.IEnumerator GetEnumerator()
	{
		TaskWaitSequence.TaskWaitEnumerator enumerator = new TaskWaitSequence.TaskWaitEnumerator();
		enumerator.owner = this;
		return enumerator;
	}

	private sealed class TaskWaitEnumerator : System.Collections.IEnumerator, System.IDisposable, System.Collections.Generic.IEnumerator<object>
	{
		internal TaskWrapper taskWrapper;

		internal TaskWaitSequence owner;

		internal object current;

		internal bool disposed;

		internal int state;

		private TaskWaitSequence.TaskWaitEnumerator.ErrorDialogState errorDialog;

		[System.Diagnostics.DebuggerHidden]
		public TaskWaitEnumerator()
		{
		}

		/// <summary>
		/// States: 0 is the first run, 1 follows the first run, 2 waits on the dialog, and 3
		/// follows a retry. States 1 and 3 share the success check, so a retry that fails opens a
		/// fresh dialog whose outcome starts again at Pending.
		/// </summary>
		public bool MoveNext()
		{
			uint num = (uint)this.state;
			this.state = -1;
			switch (num)
			{
			case 0U:
				this.taskWrapper = new TaskWrapper((ITask)this.owner.taskService);
				this.current = this.taskWrapper;
				if (!this.disposed)
				{
					this.state = 1;
				}
				return true;
			case 1U:
			case 3U:
				if (this.owner.taskService.succeeded)
				{
					return false;
				}
				this.errorDialog = new TaskWaitSequence.TaskWaitEnumerator.ErrorDialogState();
				this.errorDialog.parent = this;
				this.errorDialog.behaviour = this.owner.taskService.behaviour;
				this.errorDialog.outcome = TaskWaitSequence.SequenceOutcome.Pending;
				if (this.owner.onFailure != null)
				{
					this.owner.onFailure();
				}
				// The dialog's buttons call back into errorDialog, and the button label is
				// localized from a looked-up key. The stack trace of the service's exception is
				// passed along.
				ErrorReporter.pdg(new DialogOptions(this.errorDialog.behaviour.errorTitle, this.errorDialog.behaviour.errorBody, Localization.Get(StringLookup.Lookup(1458751941), true), this.errorDialog.behaviour.alternativeText, new System.Action(this.errorDialog.MarkRetry), new System.Action(this.errorDialog.MarkCancelled)), this.errorDialog.behaviour.exceptionThrown.StackTrace, true);
				break;
			case 2U:
				break;
			default:
				return false;
			}
			// Reached after a new failure or a resumed wait; stays in state 2 until a dialog
			// button changes the outcome.
			if (this.errorDialog.outcome == TaskWaitSequence.SequenceOutcome.Pending)
			{
				this.current = null;
				if (!this.disposed)
				{
					this.state = 2;
				}
				return true;
			}
			// Runs for both retry and cancel, before any retry is started.
			if (this.owner.onDialogClosed != null)
			{
				this.owner.onDialogClosed();
			}
			if (this.errorDialog.outcome == TaskWaitSequence.SequenceOutcome.Retry)
			{
				this.current = this.taskWrapper;
				if (!this.disposed)
				{
					this.state = 3;
				}
				return true;
			}
			return false;
		}

		object System.Collections.Generic.IEnumerator<object>.Current
		{
			[System.Diagnostics.DebuggerHidden]
			get
			{
				return this.current;
			}
		}

		object System.Collections.IEnumerator.Current
		{
			[System.Diagnostics.DebuggerHidden]
			get
			{
				return this.current;
			}
		}

		[System.Diagnostics.DebuggerHidden]
		public void Dispose()
		{
			this.disposed = true;
			this.state = -1;
		}

		[System.Diagnostics.DebuggerHidden]
		public void Reset()
		{
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Records the dialog choice that the enumerator polls. Cancel runs the service behaviour's
		/// Alternative first, if it has one.
		/// </summary>
		private sealed class ErrorDialogState
		{
			internal TaskWaitSequence.SequenceOutcome outcome;

			internal Svelto.ServiceLayer.ServiceBehaviour behaviour;

			internal TaskWaitSequence.TaskWaitEnumerator parent;

			public ErrorDialogState()
			{
			}

			internal void MarkRetry()
			{
				this.outcome = TaskWaitSequence.SequenceOutcome.Retry;
			}

			internal void MarkCancelled()
			{
				if (this.behaviour.Alternative != null)
				{
					this.behaviour.Alternative();
				}
				this.outcome = TaskWaitSequence.SequenceOutcome.Cancelled;
			}
		}
	}
}
