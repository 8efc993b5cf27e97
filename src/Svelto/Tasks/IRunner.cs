using System.Collections;

namespace Svelto.Tasks
{
    /// <summary>
    /// A scheduler: it steps each enumerator it is given once per tick until the enumerator ends.
    /// </summary>
    public interface IRunner
    {
        void StartCoroutine(IEnumerator task);
        void StopAllCoroutines();
    }
}
