/*
 * Pairs a getter that supplies a value to send with a setter that applies a received value along
 * with its timestamp.
 */
using System;

namespace Network.Interfaces
{
    public class SyncHandler
    {
        public SyncHandler(Func<object> getValue, Action<object, double> setValue)
        {
            GetValue = getValue;
            SetValue = setValue;
        }

        public Func<object> GetValue { get; }

        public Action<object, double> SetValue { get; }
    }
}
