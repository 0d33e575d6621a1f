// Stand-in for Android's main (UI) thread and its Looper: one thread that runs posted work in
// order. It is the SynchronizationContext of that thread, so every await started there comes back
// to it.
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;

namespace StandIn
{
    public sealed class Loop : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new();
        readonly Thread thread;

        /// <summary>Work that throws on the loop (an async void handler, say) lands here.</summary>
        public event Action<Exception> Crashed;

        public Loop()
        {
            thread = new Thread(Run) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == thread;

        void Run()
        {
            SetSynchronizationContext(this);
            foreach (var work in queue.GetConsumingEnumerable())
            {
                try { work(); }
                catch (Exception e) { Crashed?.Invoke(e); }
            }
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            if (!queue.IsAddingCompleted)
                queue.Add(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state) => Call(() => { d(state); return 0; });

        public void Send(Action action) => Call(() => { action(); return 0; });

        /// <summary>Runs f on the loop, waits for it and hands back its result or its exception.</summary>
        public T Call<T>(Func<T> f)
        {
            if (IsCurrent)
                return f();
            T result = default;
            ExceptionDispatchInfo error = null;
            using var done = new ManualResetEventSlim();
            Post(_ =>
            {
                try { result = f(); }
                catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                finally { done.Set(); }
            }, null);
            done.Wait();
            error?.Throw();
            return result;
        }

        public override SynchronizationContext CreateCopy() => this;

        public void Stop() => queue.CompleteAdding();
    }
}
