/*
 * A list that defers removals: items are first queued in Garbage, and Collect then removes each
 * queued item from this list and empties the queue, leaving the list unchanged until Collect runs.
 */
using System.Collections.ObjectModel;

namespace Aria
{
    internal sealed class CollectCollection<T> : Collection<T>
    {
        private World world;
        private Collection<T> garbage;

        public World World
        {
            get { return world; }
        }

        public Collection<T> Garbage
        {
            get { return garbage; }
            set { garbage = value; }
        }

        public CollectCollection(World world)
        {
            this.world = world;
            garbage = new Collection<T>();
        }

        public void Collect()
        {
            for (int i = 0; i < garbage.Count; ++i)
            {
                // Remove takes out only the first equal entry and ignores items that are not
                // present.
                Remove(garbage[i]);
            }
            garbage.Clear();
        }
    }
}
