using System.Collections.Generic;

namespace Assets.Content.Scripts.Utils
{
    /// <summary>
    /// Hands out the indexes 0..count-1 in random order, none twice until all have been given,
    /// then starts a new round.
    /// </summary>
    public class UniqueRandomStack
    {
        private readonly int _count;
        private readonly Stack<int> _indexes = new Stack<int>();

        public UniqueRandomStack(int count)
        {
            _count = count;
        }

        public int GetIndex()
        {
            if (_indexes.Count == 0)
            {
                Refill();
            }
            return _indexes.Pop();
        }

        private void Refill()
        {
            var order = new List<int>();
            for (int i = 0; i < _count; i++)
            {
                order.Insert(UnityEngine.Random.Range(0, order.Count + 1), i);
            }
            order.ForEach(_indexes.Push);
        }
    }
}
