/*
 * Lock-free stack of Path objects linked through their next field: Push retries a CompareExchange
 * until its node becomes head, and PopAll detaches the whole chain in one atomic swap.
 */
using System.Threading;

namespace Pathfinding.Util
{
    public class LockFreeStack
    {
        public Path head;

        public LockFreeStack()
        {

        }

        public void Push(Path p)
        {
            while (true)
            {
                p.next = head;
                Path a = Interlocked.CompareExchange(ref head, p, p.next);

                // A mismatch means another thread changed head first; relink and retry.
                if (a == p.next)
                {
                    break;
                }
            }
        }

        public Path PopAll()
        {
            return Interlocked.Exchange(ref head, null);
        }
    }
}
