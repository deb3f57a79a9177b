// Engine stand-in: runs await continuations on the frame loop, once per frame, as the engine's main thread does.
using System.Collections.Concurrent;
using System.Threading;

namespace UnityEngine
{
    internal class FrameSynchronizationContext : SynchronizationContext
    {
        private readonly ConcurrentQueue<(SendOrPostCallback callback, object state)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();

        public override void Post(SendOrPostCallback d, object state) => queue.Enqueue((d, state));

        public override void Send(SendOrPostCallback d, object state) => d(state);

        public override SynchronizationContext CreateCopy() => this;

        internal void Pump()
        {
            for (int count = queue.Count; count > 0 && queue.TryDequeue(out var item); count--)
            {
                try
                {
                    item.callback(item.state);
                }
                catch (System.Exception e)
                {
                    EngineHost.ReportException(e);
                }
            }
        }

        internal void Clear() => queue.Clear();
    }
}
