/*
 * Small progress-bar helpers: a serializable parameterless UnityEvent for completion callbacks set
 * in the Inspector, a pair of minimum and maximum widths, and a value with a maximum that it
 * reports raw, truncated, normalized or as a percentage.
 */
using UnityEngine.Events;

namespace ProgressBar.Utils
{
    // Utility class - ProgressValue, Filler Property, OnCompleteEvent.
    [System.Serializable]
    public class OnCompleteEvent : UnityEvent { }

    public class FillerProperty
    {
        public float MaxWidth;

        public float MinWidth;

        public FillerProperty(float Min, float Max)
        {
            MinWidth = Min;
            MaxWidth = Max;
        }
    }

    public class ProgressValue
    {
        float m_Value;
        float m_MaxValue;

        public ProgressValue(float value, float MaxValue)
        {
            m_Value = value;
            m_MaxValue = MaxValue;
        }

        public void Set(float newValue)
        {
            m_Value = newValue;
        }

        public float AsFloat
        {
            get
            {
                return m_Value;
            }
        }

        public int AsInt
        {
            get
            {
                return (int)m_Value;
            }
        }

        public float Normalized
        {
            get
            {
                // For example, value 30 with maximum 120 gives 0.25; a maximum of 0 gives infinity
                // or NaN under float division.
                return m_Value / m_MaxValue;
            }
        }

        public float PercentAsFloat
        {
            get
            {
                return Normalized * 100f;
            }
        }

        public float PercentAsInt
        {
            get
            {
                // The cast truncates toward zero, so 33.9 gives 33, but the result is still
                // returned as a float.
                return (int)PercentAsFloat;
            }
        }
    }
}
