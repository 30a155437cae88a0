/*
 * Hands out process-wide uint ids that start at 1 after each Reset. Increment and read happen
 * under the same lock Reset uses, so concurrent callers each get their own increment.
 */
using System;

namespace Keysight.SA.Data
{
    [System.CLSCompliant(false)]
    public class IdGenerator
    {
        private static object _sync = new object();
        private static uint _idValue = 0;

        public static uint Generate()
        {
            uint id;
            lock (_sync)
            {
                _idValue++;
                id = _idValue;
            }
            return id;
        }

        public static void Reset()
        {
            lock (_sync)
            {
                _idValue = 0;
            }
        }
    }
}
