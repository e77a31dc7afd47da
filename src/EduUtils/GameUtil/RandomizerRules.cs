using System.Collections.Generic;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// The rule of a Randomizer: a value is not drawn again until every value allowed has been
    /// drawn, and a blocked value is never drawn.
    /// </summary>
    public class RandomizerRules
    {
        internal int min, max;
        private readonly HashSet<int> used = new HashSet<int>();
        private readonly HashSet<int> blocked = new HashSet<int>();

        /// <summary>
        /// Keeps out only the value drawn last, so no value comes twice in a row.
        /// </summary>
        public class SemiRandom : RandomizerRules
        {
            internal override void Use(int value)
            {
                used.Clear();
                base.Use(value);
            }
        }

        public bool hasNumbersLeft()
        {
            return Candidates(false).Count > 0;
        }

        /// <summary>
        /// Starts over: every value may be drawn again and the blocks are lifted.
        /// </summary>
        public void Reset()
        {
            used.Clear();
            blocked.Clear();
        }

        /// <summary>
        /// Keeps the value out of every draw until Reset.
        /// </summary>
        public void addBlock(int value)
        {
            blocked.Add(value);
        }

        internal List<int> Candidates(bool allowRepeat)
        {
            List<int> values = new List<int>();
            for (int value = min; value <= max; value++)
            {
                if (!blocked.Contains(value) && (allowRepeat || !used.Contains(value)))
                {
                    values.Add(value);
                }
            }
            return values;
        }

        internal virtual void Use(int value)
        {
            used.Add(value);
        }

        internal void Refill()
        {
            used.Clear();
        }
    }
}
