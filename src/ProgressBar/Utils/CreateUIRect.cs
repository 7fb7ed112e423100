/*
 * Holds small data types for a progress bar: a parameterless serializable UnityEvent, a pair of
 * minimum and maximum widths, and a value with its maximum that is read back as a float, an int, a
 * fraction or a percentage.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Events;

namespace ProgressBar.Utils
{
    [Serializable]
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
        private float m_Value;
        private float m_MaxValue;

        public ProgressValue(float value, float MaxValue)
        {
            m_Value = value;
            m_MaxValue = MaxValue;
        }

        /// <summary>
        /// Stores the new value as given, without clamping it to zero or the maximum.
        /// </summary>
        public void Set(float newValue)
        {
            m_Value = newValue;
        }

        public float AsFloat { get { return m_Value; } }

        public int AsInt { get { return (int)m_Value; } }

        public float Normalized { get { return m_Value / m_MaxValue; } }

        public float PercentAsFloat { get { return Normalized * 100; } }

        /// <summary>
        /// Truncates the percentage but returns it as a float, so value 1 of max 3 gives 33.33
        /// percent and then 33.
        /// </summary>
        public float PercentAsInt { get { return (int)PercentAsFloat; } }
    }
}
