using System.Collections;
using System.Collections.Generic;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// Draws whole numbers from min to max, both included, or indices of a collection. Its rule
    /// keeps out the values already drawn (or, for SemiRandom, only the last one) and the blocked
    /// ones; once no value is left, the next draw refills the drawn values, the blocks stay.
    /// </summary>
    public class Randomizer
    {
        private readonly bool allowRepeats;

        public RandomizerRules randomRule { get; }

        /// <summary>
        /// With allowRepeats, getRandom() draws any value that is not blocked and leaves the rule
        /// as it is.
        /// </summary>
        public Randomizer(int min, int max, bool allowRepeats = false)
            : this(new RandomizerRules(), min, max, allowRepeats)
        {
        }

        /// <summary>
        /// Draws the indices 0 to Count - 1 of the collection.
        /// </summary>
        public Randomizer(ICollection collection, bool allowRepeats = false)
            : this(0, collection.Count - 1, allowRepeats)
        {
        }

        private Randomizer(RandomizerRules rule, int min, int max, bool allowRepeats)
        {
            rule.min = min;
            rule.max = max;
            randomRule = rule;
            this.allowRepeats = allowRepeats;
        }

        public static Randomizer CreateRandomizer<TRule>(ICollection collection) where TRule : RandomizerRules, new()
        {
            return new Randomizer(new TRule(), 0, collection.Count - 1, false);
        }

        public static Randomizer CreateRandomizer<TRule>(int min, int max, bool allowRepeats) where TRule : RandomizerRules, new()
        {
            return new Randomizer(new TRule(), min, max, allowRepeats);
        }

        public int getRandom()
        {
            return getRandom(allowRepeats);
        }

        /// <summary>
        /// With allowRepeat, any value that is not blocked, and the rule is left as it is;
        /// otherwise a value the rule allows, which it then keeps out.
        /// </summary>
        public int getRandom(bool allowRepeat)
        {
            List<int> values = randomRule.Candidates(allowRepeat);
            if (values.Count == 0)
            {
                randomRule.Refill();
                values = randomRule.Candidates(false);
            }

            int value = values[UnityEngine.Random.Range(0, values.Count)];
            if (!allowRepeat)
            {
                randomRule.Use(value);
            }
            return value;
        }
    }
}
