/*
 * Plays interface sounds through the Fabric event manager. The click and confirm sounds post one
 * event at once on the given object. CreateSoundRoutine returns an iterator that first yields a
 * wait of the given number of seconds, then chooses a result sound from the success flag and a
 * count.
 */
using System.Collections.Generic;
using UnityEngine;
using Svelto.Tasks.Enumerators;

internal sealed class SoundEffectPlayer : SoundPlayerBase
{
    public SoundEffectPlayer()
    : base()
    {
    }

    /// <summary>
    /// Nothing happens until a task runner steps the returned iterator. The wait is yielded as a
    /// nested enumerator, so the runner must run it before the sound step.
    /// </summary>
    [System.Diagnostics.DebuggerHiddenAttribute]
    public System.Collections.IEnumerator CreateSoundRoutine(float a, bool b, int c, UnityEngine.GameObject g)
    {
        return new DelayedSoundRoutine
        {
            delaySeconds = a,
            isSuccess = b,
            target = g,
            count = c,
        };
    }

    public void PlayClickSound(UnityEngine.GameObject a)
    {
        Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458701636), Fabric.EventAction.PlaySound, null, a);
    }

    public void PlayConfirmSound(UnityEngine.GameObject a)
    {
        Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458701460), Fabric.EventAction.PlaySound, null, a);
    }

    [System.Runtime.CompilerServices.CompilerGenerated]
    private sealed class DelayedSoundRoutine : System.Collections.Generic.IEnumerator<object>, System.Collections.IEnumerator, System.IDisposable
    {
        internal float delaySeconds;

        internal bool isSuccess;

        internal UnityEngine.GameObject target;

        internal int count;

        internal object current;

        internal bool disposed;

        internal int state;

        object System.Collections.Generic.IEnumerator<object>.Current
        {
            [System.Diagnostics.DebuggerHiddenAttribute]
            get
            {
                return current;
            }
        }

        object System.Collections.IEnumerator.Current
        {
            [System.Diagnostics.DebuggerHiddenAttribute]
            get
            {
                return current;
            }
        }

        [System.Diagnostics.DebuggerHiddenAttribute]
        public DelayedSoundRoutine()
            : base()
        {
        }

        /// <summary>
        /// Step 0 yields the delay; step 1 plays at most one sound and ends. Disposing between the
        /// two steps leaves the state at -1, so the sound is never played.
        /// </summary>
        public bool MoveNext()
        {
            uint currentState = (uint)this.state;
            this.state = -1;
            switch (currentState)
            {
            case 0u:
                current = new Svelto.Tasks.Enumerators.WaitForSecondsEnumerator(delaySeconds);
                if (!disposed)
                {
                    this.state = 1;
                }

                return true;
            case 1u:
                // Success always plays its own sound, whatever the count. On failure, a count of
                // exactly 1 plays nothing, counts up to 10 (including zero and negatives) play one
                // sound, and counts above 10 play another. Example: count 5 gives the first
                // failure sound and count 12 the second.
                if (isSuccess)
                {
                    Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458701768), Fabric.EventAction.PlaySound, null, target);
                }
                else if (count != 1)
                {
                    if (count <= 10)
                    {
                        Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458701604), Fabric.EventAction.PlaySound, null, target);
                    }
                    else
                    {
                        Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458701684), Fabric.EventAction.PlaySound, null, target);
                    }
                }

                this.state = -1;
                break;
            }
            return false;
        }

        [System.Diagnostics.DebuggerHiddenAttribute]
        public void Dispose()
        {
            disposed = true;
            state = -1;
        }

        [System.Diagnostics.DebuggerHiddenAttribute]
        public void Reset()
        {
            throw new System.NotSupportedException();
        }
    }
}
