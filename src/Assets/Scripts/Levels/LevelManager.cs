/*
 * Tracks which level the player is in from the height climbed, using a fixed table of level sizes
 * turned into cumulative thresholds. It raises an event when a higher level is reached and, only
 * once, when the top of the last level is passed. Start must run before UpdateCurrentLevelIdx,
 * because it builds the thresholds.
 */
using Assets.Scripts.Common;
using System;

namespace Assets.Scripts.Levels
{
    [Serializable]
    public class LevelManager
    {
        /// <summary>
        /// Height of each level in order. The cumulative table built from these is 100, 200, 225,
        /// 325, 375, 475, 575, 675, 775, 825.
        /// </summary>
        private int[] levelSizes = new[] { 100 /* 1 */, 100 /* 2 */, 25 /* 3 */, 100 /* 4*/, 50 /* ball */, 100 /* x1 */, 100 /* movable x2 */, 100 /* movable x3 */, 100 /* x4 */, 50 /* ball back */ };
        private int startingLevelIdx;
        private bool finalLevelPassedEventFired;

        /// <summary>
        /// The empty delegates let both events be raised even with no subscribers.
        /// </summary>
        public event EventHandler<EventArgs<int>> OnLevelChanged = delegate { };
        public event EventHandler OnFinalLevelPassed = delegate { };

        private int currentLevelIdx;
        private int[] levelHeights;
        private int startingLevelHeight;

        public int CurrentLevelIdx
        {
            get
            {
                return currentLevelIdx;
            }
            private set
            {
                currentLevelIdx = value;
            }
        }

        public void Start()
        {
            CurrentLevelIdx = startingLevelIdx;

            InitLevelHeights();
        }

        private void InitLevelHeights()
        {
            if (levelSizes == null || levelSizes.Length == 0)
            {
                levelSizes = new int[0];
                return;
            }

            levelHeights = new int[levelSizes.Length];

            levelHeights[0] = levelSizes[0];
            for (int i = 1; i < levelSizes.Length; i++)
            {
                levelHeights[i] = levelHeights[i - 1] + levelSizes[i];
            }

            // Starting at a later level shifts every reported height by the total of the skipped
            // levels; for example, index 2 adds 200.
            if (startingLevelIdx > 0)
            {
                startingLevelHeight = levelHeights[startingLevelIdx - 1];
            }
        }

        /// <summary>
        /// The new index is the number of thresholds strictly passed: 210 passes 100 and 200 but
        /// not 225, giving 2, while exactly 100 stays at 0. The index only rises. Passing 825 fires
        /// the final event once and does not change the index.
        /// </summary>
        public void UpdateCurrentLevelIdx(int height)
        {
            int actualHeight = height + startingLevelHeight;

            int newCurrentLevelIdx = 0;
            for (int i = 0; i < levelHeights.Length; i++)
            {
                if (actualHeight > levelHeights[i])
                {
                    newCurrentLevelIdx = i + 1;
                }
                else
                {
                    break;
                }
            }

            if (newCurrentLevelIdx > CurrentLevelIdx && newCurrentLevelIdx < levelHeights.Length)
            {
                CurrentLevelIdx = newCurrentLevelIdx;
                OnLevelChanged(this, new EventArgs<int>(CurrentLevelIdx));
            }
            

            if (newCurrentLevelIdx == levelHeights.Length && !finalLevelPassedEventFired)
            {
                finalLevelPassedEventFired = true;
                OnFinalLevelPassed(this, EventArgs.Empty);
            }
        }
    }
}
