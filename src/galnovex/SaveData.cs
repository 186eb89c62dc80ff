/*
 * Holds the player's saved settings and progress as a serializable object, including level states
 * kept in a serializable dictionary keyed by level number.
 */
using System;

namespace galnovex
{
    [Serializable]
    public class SaveData
    {
        [Serializable]
        public struct LevelStatus
        {
            public enum State
            {
                Closed,
                JustOpened,
                Opened
            }

            public State status;
        }

        public bool skipPuzzle;
        public bool smallPuzzle;
        public bool rateUsShow;
        public bool rateUsClicked;

        public int playCount;
        public int giftProgress;
        public int puzzleIndex;

        public bool useMagnet = true;
        public bool liteDrag = true;

        public int smallPuzzleIndex = -1;
        public int curLang = (int)Localization.Language.English;

        public Levels levelRectPosition;
        
        [Serializable]
        public class LevelStatusDictionary : SerializableDictionary<Int32, LevelStatus>
        {

        }

        public LevelStatusDictionary levelData = SerializableDictionary<Int32, LevelStatus>.New<LevelStatusDictionary>();

        /// <summary>
        /// Only adds levels that are missing, so passing an already recorded level again keeps its
        /// current state.
        /// </summary>
        public void SetLevelPassed(int level)
        {
            if (!levelData.dictionary.ContainsKey(level))
            {
                levelData.dictionary[level] = new LevelStatus() { status = LevelStatus.State.JustOpened };
            }
        }

        /// <summary>
        /// Reading changes the data: it returns the stored state and then marks the level Opened,
        /// so JustOpened is reported only once. After SetLevelPassed(4), the first call gives
        /// JustOpened and later calls give Opened; unknown levels give Closed.
        /// </summary>
        public LevelStatus.State GetLevelStatus(int level)
        {
            if (levelData.dictionary.ContainsKey(level))
            {
                LevelStatus.State st = levelData.dictionary[level].status;
                levelData.dictionary[level] = new LevelStatus() { status = LevelStatus.State.Opened };
                return st;
            }

            return LevelStatus.State.Closed;
        }
    }
}
