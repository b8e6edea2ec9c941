/*
 * Picks one of a set of values for a level by splitting the range 1..MaxLevel into equal bands,
 * one per value, in array order. Get rejects an empty or unset array. Results past either end are
 * clamped to the first or last value.
 */
using System;
using UnityEngine;

public class ValuesByLevelPicker<T>
{
    int m_maxLevel = 20;

    public ValuesByLevelPicker()
    {
    }

    public T[] Values
    {
        get;
        set;
    }

    public int MaxLevel
    {
        get
        {
            return m_maxLevel;
        }

        set
        {
            m_maxLevel = value;
        }
    }

    public T Get(int level)
    {
        if(Values == null || Values.Length < 1)
            throw new NoValuesSet();

        return GetValue(level);
    }

    T GetValue(int level)
    {
        // Converts the 1-based level to 0-based so that level 1 falls at the start of the first
        // band.
        level--;

        // Example: with MaxLevel 20 and four values, the step is 5. Level 1 maps to index 0, level
        // 6 to index 1, and level 20 gives 19 / 5 = 3.8, truncated to 3.
        float step = (float)MaxLevel/Values.Length;
        int index = (int)(level/step);

        // Levels past MaxLevel, such as 25 giving index 4, clamp to the last value. Level 0 gives
        // -0.2, which truncates to 0.
        index = Clamp(index, 0, Values.Length - 1);

        return Values[index];
    }

    int Clamp(int index, int min, int max)
    {
        index = index < min ? min : index;
        index = index > max ? max : index;

        return index;
    }

    #region Nested Type: NoValuesSet

    public class NoValuesSet : Exception
    {
    }

    #endregion
}
