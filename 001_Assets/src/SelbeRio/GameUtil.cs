// The maker's runtime library, SelbeRio.GameUtil, written from its callers: random draws without repeats,
// travel times and the lives display.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SelbeRio.GameUtil
{
    /// <summary>How a Randomizer draws from min..max.</summary>
    public abstract class RandomizerRule
    {
        protected int min, max;

        internal void Init(int min, int max)
        {
            this.min = min;
            this.max = max;
            Reset();
        }

        public abstract bool hasNumbersLeft();
        public abstract void Reset();
        internal abstract int Next();
    }

    public static class RandomizerRules
    {
        /// <summary>Each number once, until Reset.</summary>
        public class NoRepeat : RandomizerRule
        {
            readonly List<int> left = new List<int>();

            public override bool hasNumbersLeft() => left.Count > 0;

            public override void Reset()
            {
                left.Clear();
                for (int i = min; i <= max; i++) left.Add(i);
            }

            internal override int Next()
            {
                if (left.Count == 0) throw new InvalidOperationException("No numbers left to draw");
                int index = UnityEngine.Random.Range(0, left.Count);
                int value = left[index];
                left.RemoveAt(index);
                return value;
            }
        }

        /// <summary>Never runs out and never gives the same number twice in a row.</summary>
        public class SemiRandom : RandomizerRule
        {
            int last;
            bool any;

            public override bool hasNumbersLeft() => max >= min;

            public override void Reset() => any = false;

            internal override int Next()
            {
                if (max < min) throw new InvalidOperationException("No numbers to draw");
                int value;
                do
                {
                    value = UnityEngine.Random.Range(min, max + 1);
                } while (any && value == last && max > min);
                last = value;
                any = true;
                return value;
            }
        }
    }

    /// <summary>Draws from min..max (both included), or from the indexes of a collection.</summary>
    public class Randomizer
    {
        public RandomizerRule randomRule;
        readonly bool autoReset;

        public Randomizer(int min, int max, bool autoReset = true) : this(new RandomizerRules.NoRepeat(), min, max, autoReset) { }

        public Randomizer(ICollection collection, bool autoReset = true) : this(0, collection.Count - 1, autoReset) { }

        Randomizer(RandomizerRule rule, int min, int max, bool autoReset)
        {
            randomRule = rule;
            this.autoReset = autoReset;
            rule.Init(min, max);
        }

        public static Randomizer CreateRandomizer<TRule>(ICollection collection) where TRule : RandomizerRule, new() =>
            new Randomizer(new TRule(), 0, collection.Count - 1, true);

        public int getRandom() => getRandom(autoReset);

        /// <summary>With autoReset the draw starts over when none are left; without, it throws.</summary>
        public int getRandom(bool autoReset)
        {
            if (!randomRule.hasNumbersLeft() && autoReset) randomRule.Reset();
            return randomRule.Next();
        }
    }

    public class TimeCalculator
    {
        readonly float distance, time;

        /// <summary>Moving "distance" takes "time".</summary>
        public TimeCalculator(float distance, float time)
        {
            this.distance = distance;
            this.time = time;
        }

        public float calcTime(Vector3 a, Vector3 b) => Vector3.Distance(a, b) / distance * time;
    }

    /// <summary>Its children are the life icons.</summary>
    public class LifeHUD : MonoBehaviour
    {
        /// <summary>Hides one life and returns how many remain.</summary>
        public int decreaseLifes()
        {
            int left = 0;
            GameObject last = null;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf) continue;
                left++;
                last = child.gameObject;
            }
            if (last == null) return 0;
            last.SetActive(false);
            return left - 1;
        }
    }
}
