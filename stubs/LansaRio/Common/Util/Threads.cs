// Stand-in for the maker's LansaRio threads library (LansaRio.Common.Util.Threads): background
// activities run on a queue's own thread.
using System;
using System.Collections.Generic;
using System.Threading;
using LansaRio.Common.Util.Error;
using LansaRio.Common.Util.Generic;
using LansaRio.Common.Util.Logging;

namespace LansaRio.Common.Util.Threads
{
    /// <summary>
    /// Priority of a queued activity; a higher value runs first.
    /// </summary>
    public enum ActivityPriority
    {
        DataRetrieval = 0
    }

    /// <summary>
    /// Something whose data is loaded in the background and waited for on demand.
    /// </summary>
    public interface IDemandLoadable
    {
        /// <summary>
        /// Returns once the data is loaded.
        /// </summary>
        void Demand();
    }

    /// <summary>
    /// A piece of work that runs once on a BackgroundActivityQueue.
    /// </summary>
    public class BackgroundActivity
    {
        private enum State { Idle, Queued, Running, Done }

        private static readonly ISSLog log = new SSLog(typeof(BackgroundActivity));

        private readonly VoidDelegate _work;
        private readonly ManualResetEvent _done = new ManualResetEvent(false);
        private State _state = State.Idle;
        private BackgroundActivityQueue _queue;
        private Exception _failure;

        public BackgroundActivity(VoidDelegate work)
        {
            ArgumentHelper.CheckNotNull("work", work);
            _work = work;
        }

        /// <summary>
        /// Queues the work; does nothing while it is already queued or running.
        /// </summary>
        public void Enqueue(BackgroundActivityQueue queue, ActivityPriority priority)
        {
            lock (this)
            {
                if (_state == State.Queued || _state == State.Running)
                {
                    return;
                }
                _state = State.Queued;
                _queue = queue;
                _failure = null;
                _done.Reset();
            }
            queue.Add(this, priority);
        }

        /// <summary>
        /// Waits until the work has run. Work not yet taken from the queue (or never queued) is
        /// run at once on the calling thread, so a demand never waits behind the queue.
        /// Throws TimeoutException when running work does not end within timeout milliseconds,
        /// and SSException when the work failed.
        /// </summary>
        public void Complete(int timeout)
        {
            bool runHere = false;
            lock (this)
            {
                if (_state == State.Idle || (_state == State.Queued && _queue.Remove(this)))
                {
                    _state = State.Running;
                    runHere = true;
                }
            }
            if (runHere)
            {
                Run();
            }
            else if (!_done.WaitOne(timeout))
            {
                throw new TimeoutException("The background activity did not complete within " + timeout + " ms.");
            }
            if (_failure != null)
            {
                throw new SSException(_failure, "The background activity failed: " + _failure.Message);
            }
        }

        /// <summary>
        /// Called by the queue thread when the activity comes to the front.
        /// </summary>
        internal void RunFromQueue()
        {
            lock (this)
            {
                if (_state != State.Queued)
                {
                    return;
                }
                _state = State.Running;
            }
            Run();
        }

        /// <summary>
        /// Called by a stopping queue for work it drops; a later Complete runs it.
        /// </summary>
        internal void Dequeued()
        {
            lock (this)
            {
                if (_state == State.Queued)
                {
                    _state = State.Idle;
                }
            }
        }

        private void Run()
        {
            try
            {
                _work();
            }
            catch (Exception e)
            {
                log.Error(e);
                _failure = e;
            }
            lock (this)
            {
                _state = State.Done;
                _done.Set();
            }
        }
    }

    /// <summary>
    /// Runs queued activities one after another, highest priority first, on its own thread.
    /// </summary>
    public class BackgroundActivityQueue
    {
        private static readonly ISSLog log = new SSLog(typeof(BackgroundActivityQueue));

        private readonly ApartmentState _apartmentState;
        private readonly List<KeyValuePair<ActivityPriority, BackgroundActivity>> _pending =
            new List<KeyValuePair<ActivityPriority, BackgroundActivity>>();
        private Thread _thread;
        private bool _stopping;

        public BackgroundActivityQueue(ApartmentState apartmentState)
        {
            _apartmentState = apartmentState;
        }

        public void Start()
        {
            lock (_pending)
            {
                if (_thread != null)
                {
                    return;
                }
                _stopping = false;
                _thread = new Thread(Run);
                _thread.Name = "BackgroundActivityQueue";
                _thread.IsBackground = true;
                _thread.SetApartmentState(_apartmentState);
                _thread.Start();
            }
        }

        /// <summary>
        /// Lets the running activity finish (waiting at most timeout milliseconds) and drops the
        /// queued ones.
        /// </summary>
        public void Stop(int timeout)
        {
            Thread thread;
            List<KeyValuePair<ActivityPriority, BackgroundActivity>> dropped;
            lock (_pending)
            {
                _stopping = true;
                dropped = new List<KeyValuePair<ActivityPriority, BackgroundActivity>>(_pending);
                _pending.Clear();
                Monitor.PulseAll(_pending);
                thread = _thread;
                _thread = null;
            }
            foreach (KeyValuePair<ActivityPriority, BackgroundActivity> entry in dropped)
            {
                entry.Value.Dequeued();
            }
            if (thread != null && thread != Thread.CurrentThread && !thread.Join(timeout))
            {
                log.Warn("The background activity queue did not stop within {0} ms.", timeout);
            }
        }

        internal void Add(BackgroundActivity activity, ActivityPriority priority)
        {
            lock (_pending)
            {
                int index = _pending.Count;
                while (index > 0 && _pending[index - 1].Key < priority)
                {
                    index--;
                }
                _pending.Insert(index, new KeyValuePair<ActivityPriority, BackgroundActivity>(priority, activity));
                Monitor.PulseAll(_pending);
            }
        }

        internal bool Remove(BackgroundActivity activity)
        {
            lock (_pending)
            {
                int index = _pending.FindIndex(entry => entry.Value == activity);
                if (index < 0)
                {
                    return false;
                }
                _pending.RemoveAt(index);
                return true;
            }
        }

        private void Run()
        {
            while (true)
            {
                BackgroundActivity next;
                lock (_pending)
                {
                    while (_pending.Count == 0 && !_stopping)
                    {
                        Monitor.Wait(_pending);
                    }
                    if (_stopping)
                    {
                        return;
                    }
                    next = _pending[0].Value;
                    _pending.RemoveAt(0);
                }
                next.RunFromQueue();
            }
        }
    }
}
